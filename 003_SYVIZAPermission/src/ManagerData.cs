using System.Data;
using SYVIZA.DB;

namespace SYVIZA.Permission
{
	/// <summary>
	/// summary of ManagerData.
	/// </summary>
	public class ManagerData:UserData
	{
		#region 名称集
		/// <summary>
		/// table name.
		/// </summary>
		public const string MANAGER_TABLENAME = "T_E_Sys_Manager";
		/// <summary>
		/// 可否创建部门
		/// </summary>
		public const string CANCREATEDEPT = "CanCreateDept";
		/// <summary>
		/// 可否创建组
		/// </summary>
		public const string CANCREATEGROUP = "CanCreateGroup";
		/// <summary>
		/// 可否管理下级部门
		/// </summary>
		public const string CANDEALSONDEPT = "CanDealSonDept";
		/// <summary>
		/// 可否创建管理员
		/// </summary>
		public const string CANCREATEMANAGER = "CanCreateManager";
		/// <summary>
		/// 可否创建用户
		/// </summary>
		public const string CANCREATEUSER = "CanCreateUser";
		/// <summary>
		/// 授予组权限
		/// </summary>
		public const string IMPOWER_ROLE = "Impower_Group";
		/// <summary>
		/// 授予用户权限
		/// </summary>
		public const string IMPOWER_USER = "ImPower_User";
        /// <summary>
        /// DeptID
        /// </summary>
        public const string DEPTID = "DeptID";

        
		#endregion
		/// <summary>
		/// 管理员用户表
		/// </summary>
		public const string MANAGERUSER_TABLENAME = "ManagerUser";

		public ManagerData()
		{
			BuildTables();
		}
		#region BuildTables
		/// <summary>
		/// BuildTables.
		/// </summary>
		private void BuildTables()
		{
			// In-memory shape of the manager table; it sits in the DataSet alongside the tables
			// built by UserData.
			DataTable t_user = new DataTable(MANAGER_TABLENAME);
			DataColumnCollection cols =t_user.Columns;
			cols.Add(CANCREATEDEPT,typeof(int));
			cols.Add(CANDEALSONDEPT,typeof(int));
			cols.Add(CANCREATEGROUP,typeof(int));
			cols.Add(CANCREATEMANAGER,typeof(int));
			cols.Add(CANCREATEUSER,typeof(int));
			cols.Add(IMPOWER_ROLE,typeof(string));
			cols.Add(IMPOWER_USER,typeof(string));
			cols.Add(USERNAME,typeof(string));
            cols.Add(DEPTID, typeof(string));
			// The key is the pair of user name and department, so one user can hold one manager
			// row per department. A second row with the same pair is rejected when it is added.
			DataColumn[] pk  = new DataColumn[2];
			pk[0]=cols[USERNAME];
            pk[1] = cols[DEPTID];
			t_user.PrimaryKey=pk;
			Tables.Add(t_user);
		}
		#endregion
	}
}
