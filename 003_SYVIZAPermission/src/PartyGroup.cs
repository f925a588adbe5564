namespace SYVIZA.Permission
{
	using System;
	/// <summary>
	/// 描述部门、工程团队、项目部等项目参与方的组织机构对象类
	/// </summary>
	public class PartyGroup
	{
		#region 内部字段
		private string id;
		private string name;
		private string code;
		private string pwbs;
		private string wbs;
		/// <summary>
		/// Type is a PartyGroupType, whose ID the DAO stores as DeptType, while Flag, State and
		/// IsDel are strings that the DAO passes to parameters as they are.
		/// </summary>
		private PartyGroupType type;
		private string description;
		private string state;
		private string duty;
		private string flag;
		private string isdel;
		#endregion
		#region 公共属性
		public string ID
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
		public string Code
		{
			get
			{
				return this.code;
			}
			set
			{
				this.code = value;
			}
		}
		public string PWBS
		{
			get
			{
				return this.pwbs;
			}
			set
			{
				this.pwbs = value;
			}
		}
		public string WBS
		{
			get
			{
				return this.wbs;
			}
			set
			{
				this.wbs = value;
			}
		}
		public PartyGroupType Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}
		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.description = value;
			}
		}
		public string State
		{
			get
			{
				return this.state;
			}
			set
			{
				this.state = value;
			}
		}
		public string Duty
		{
			get
			{
				return this.duty;
			}
			set
			{
				this.duty = value;
			}
		}
		public string Flag
		{
			get
			{
				return this.flag;
			}
			set
			{
				this.flag = value;
			}
		}
		public string IsDel
		{
			get
			{
				return this.isdel;
			}
			set
			{
				this.isdel = value;
			}
		}
		#endregion
		/// <summary>
		/// All fields start out null.
		/// </summary>
		public PartyGroup()
		{
		}
	}
}
