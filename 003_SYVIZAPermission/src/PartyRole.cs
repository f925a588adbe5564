/*
 * Carries one role's fields as plain get and set properties, with no validation or database
 * access.
 */
namespace SYVIZA.Permission
{
	using System;
	public class PartyRole
	{
	    #region 内部字段
		private string id;
		private string name;
		private string code;
		private string description;
		/// <summary>
		/// State is an int, so it reads 0 until it is set.
		/// </summary>
		private int state;
		private string duty;
		/// <summary>
		/// The three DateTime fields are value types, so an unset date reads as DateTime.MinValue
		/// rather than null.
		/// </summary>
		private DateTime startingDate;
		private DateTime expirationDate;
		private DateTime createDate;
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
		public int State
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
		public DateTime StartingDate
		{
			get
			{
				return this.startingDate;
			}
			set
			{
				this.startingDate = value;
			}
		}
		public DateTime ExpirationDate
		{
			get
			{
				return this.expirationDate;
			}
			set
			{
				this.expirationDate = value;
			}
		}
		public DateTime CreateDate
		{
			get
			{
				return this.createDate;
			}
			set
			{
				this.createDate = value;
			}
		}
		#endregion
		/// <summary>
		/// Leaves the strings null, State at 0 and every date at DateTime.MinValue.
		/// </summary>
		public PartyRole()
		{
		}
	}
}
