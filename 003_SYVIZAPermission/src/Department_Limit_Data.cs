/*
 * A DataSet whose constructor builds one empty department limit table with three string columns,
 * keyed on TreeNo and DeptID, for callers to fill and read through the column-name constants.
 */
using System;
using System.Data;

namespace SYVIZA.Permission
{
	public class Department_Limit_Data:DataSet
	{
		public const string DEPARTMENT_LIMIT_TABLENAME	= "T_E_Sys_DeptLimit";
		//公共部门表的列定义
		public const String	DEPTID		= "DeptID";
		public const String	LIMIT			= "Limit";
		public const String	TREENO		= "TreeNo";
	
		public Department_Limit_Data()
		{
			BuildTables();
		}
		
		private void BuildTables() 
		{
			DataTable departmentLimitTable=new DataTable(DEPARTMENT_LIMIT_TABLENAME);
			DataColumnCollection departmentLimitColumns=departmentLimitTable.Columns;
			departmentLimitColumns.Add(DEPTID, typeof(System.String));
			departmentLimitColumns.Add(LIMIT, typeof(System.String));
			departmentLimitColumns.Add(TREENO, typeof(System.String));
			// The key has two parts, so each TreeNo and DeptID pair may appear only once; adding a
			// second row with the same pair throws, and neither column may be null.
			DataColumn[] pkDepartment=new DataColumn[2];
			pkDepartment[0]=departmentLimitColumns[TREENO];
			pkDepartment[1]=departmentLimitColumns[DEPTID];
			departmentLimitTable.PrimaryKey=pkDepartment;
			//将表格插入到表格集合中
			Tables.Add(departmentLimitTable);
		}
	}
}
