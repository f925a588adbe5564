/*
 * Carries one role-to-function-node permission link between callers and the purview add, update
 * and delete methods. Every field starts as an empty string or zero rather than null, so an unset
 * link can be read without null checks.
 */
using SYVIZA.DB;

namespace SYVIZA.Permission
{
	/// <summary>
	/// RoleFunctionNodeLink 的摘要说明。
	/// </summary>
	public class FenbevoRoleFunctionNodeLink
	{
		private string roleFunctionID = "";

		private string funNo = "";
		private string roleID = "";
		private string funLimit = "";
		/// <summary>
		/// No range check is made; the separate DeletePurviewItem and GetPurviewItem overloads take
		/// this value alongside funNo and roleID.
		/// </summary>
		private int deptLimit = 0;
		private int isDealOwen = 0;

		public string RoleFunctionID
		{
			get
			{
				return roleFunctionID;
			}

			set
			{
				roleFunctionID = value;
			}
		}

		public string FunNo
		{
			get
			{
				return funNo;
			}

			set
			{
				funNo = value;
			}
		}

		public string RoleID
		{
			get
			{
				return roleID;
			}

			set
			{
				roleID = value;
			}
		}

		public string FunLimit
		{
			get
			{
				return funLimit;
			}

			set
			{
				funLimit = value;
			}
		}

		public int DeptLimit
		{
			get
			{
				return deptLimit;
			}

			set
			{
				deptLimit = value;
			}
		}

		public int IsDealOwen
		{
			get
			{
				return isDealOwen;
			}

			set
			{
				isDealOwen = value;
			}
		}
	}
}
