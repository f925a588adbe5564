namespace SYVIZA.Permission
{
	using System.Data;
	using System.Xml.Serialization;	
	/// <summary>
	/// 角色表。
	/// </summary>
	public class RoleData : DataSet
	{
		/// <summary>
		/// REMARK maps to the RoleNotes column, not to one named Remark.
		/// </summary>
		public const string REMARK = "RoleNotes";
		public const string ROLE_TABLENAME = "T_E_Sys_Role";
		public const string ROLEID = "RoleID";
		public const string ROLENAME = "RoleName";
		public const string ROLESTATE = "RoleState";
		public RoleData()
		{
			// Build DataTables
			BuildTables();
		}
		/// <summary>
		/// Method defines schema of the role table
		/// </summary>
		private void BuildTables()
		{
			DataTable table = new DataTable(ROLE_TABLENAME);
			DataColumnCollection columns = table.Columns;
			// Build the role table
			columns.Add(REMARK, typeof(string));
			columns.Add(ROLEID, typeof(string));
			columns.Add(ROLENAME, typeof(string));
			columns.Add(ROLESTATE, typeof(int));
			// RoleID is the key, so adding a second row with the same RoleID throws
			// ConstraintException.
			table.PrimaryKey = new DataColumn[]{columns[ROLEID]};
			Tables.Add(table);
		}
	}
}
