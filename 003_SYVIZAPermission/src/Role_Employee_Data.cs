/*
 * A DataSet holding one empty role-to-employee link table: three string columns and one integer
 * type column, keyed on RoleEmployeeID alone.
 */
using System;
using System.Data;

namespace SYVIZA.Permission
{
	public class Role_Employee_Data:DataSet
	{
		public const string ROLE_EMPLOYEE_TABLENAME	= "T_E_Sys_Role_Employee";


		public const String	EMPLOYEEID		= "EmployeeID";
		public const String	ROLEEMPLOYEEID	= "RoleEmployeeID";
		public const String	ROLEID			= "RoleID";
		public const String	ROLEEMPLOYEETYPE= "RoleEmployeeType";

		public Role_Employee_Data()
		{
			BuildTables();
		}
		
		private void BuildTables() 
		{
			DataTable roleEmployeeTable=new DataTable(ROLE_EMPLOYEE_TABLENAME);
			DataColumnCollection roleEmployeeColumns=roleEmployeeTable.Columns;
			roleEmployeeColumns.Add(EMPLOYEEID, typeof(System.String));
			roleEmployeeColumns.Add(ROLEEMPLOYEEID, typeof(System.String));
			roleEmployeeColumns.Add(ROLEID, typeof(System.String));
			// RoleEmployeeType is the only Int32 column, so assigning a non-numeric value to it
			// throws.
			roleEmployeeColumns.Add(ROLEEMPLOYEETYPE, typeof(System.Int32));
			// Only the link ID is the key, so nothing here stops the same EmployeeID and RoleID
			// pair appearing in several rows.
			DataColumn[] pkRoleEmployee=new DataColumn[1];
			pkRoleEmployee[0]=roleEmployeeColumns[ROLEEMPLOYEEID];
			roleEmployeeTable.PrimaryKey=pkRoleEmployee;
			//将表格插入到表格集合中
			Tables.Add(roleEmployeeTable);
		}
	}
}
