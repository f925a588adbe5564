/*
 * Builds an in-memory DataSet with one empty table, T_E_Sys_Dept_Role, whose five string columns
 * link a department to a role and a headship; the constructor sets up the schema, so a new
 * instance is ready for rows.
 */
namespace SYVIZA.Permission
{
	using System.Data;
	using System.Xml.Serialization;	

	public class Department_Role_Data : DataSet
	{
		public const string DEPARTMENT_ROLE_TABLENAME = "T_E_Sys_Dept_Role";
		public const string DEPTID = "DeptID";
		public const string DEPTROLEID = "DeptRoleID";
		public const string REMARK = "Remark";
		public const string ROLEID = "RoleID";
		public const string HEADSHIPID = "HeadshipID";

		public Department_Role_Data()
		{
			// Build DataTables
			BuildTables();
		}
		/// <summary>
		/// Method defines schema of the department role table
		/// </summary>
		private void BuildTables()
		{
			DataTable table = new DataTable(DEPARTMENT_ROLE_TABLENAME);
			DataColumnCollection columns = table.Columns;
			// Build the department role table
			columns.Add(DEPTID, typeof(string));
			columns.Add(DEPTROLEID, typeof(string));
			columns.Add(REMARK, typeof(string));
			columns.Add(ROLEID, typeof(string));
			columns.Add(HEADSHIPID, typeof(string));
			// With DeptRoleID as the key, a second row with the same DeptRoleID throws a
			// ConstraintException, and the column no longer accepts null.
			table.PrimaryKey = new DataColumn[] {columns[DEPTROLEID]};
			Tables.Add(table);
		}
	}
}
