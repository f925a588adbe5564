/*
 * A DataSet holding one empty table shaped like T_E_Sys_Rolelimit, which FenbevoAuthorizeHandle
 * writes, keyed on RoleFunctionID.
 */
using System;
using System.Data;

namespace SYVIZA.Permission
{
	public class Role_Limit_Data:DataSet
	{
		public const string ROLE_LIMIT_TABLENAME	= "T_E_Sys_Rolelimit";
		//公共权限表的列定义
		public const String	ROLEFUNCTIONID		= "RoleFunctionID";
		public const String	FUNNO				= "FunNo";
		public const String	ROLEID				= "RoleID";
		public const String	FUNLIMIT			= "FunLimit";
		public const String	DEPTLIMIT			= "DeptLimit";
		public const String	ISDEALOWEN			= "IsDealOwen";
	
		public Role_Limit_Data()
		{
			BuildTables();
		}
		
		private void BuildTables() 
		{
			DataTable roleLimitTable=new DataTable(ROLE_LIMIT_TABLENAME);
			DataColumnCollection roleLimitColumns=roleLimitTable.Columns;
			// Columns are added in this order, so by index DeptLimit is column 0 and IsDealOwen is
			// column 5. Both are Int16, narrower than the int values the SQL writers take.
			roleLimitColumns.Add(DEPTLIMIT, typeof(System.Int16));
			roleLimitColumns.Add(FUNLIMIT, typeof(System.String));
			roleLimitColumns.Add(FUNNO, typeof(System.String));
			roleLimitColumns.Add(ROLEFUNCTIONID, typeof(System.String));
			roleLimitColumns.Add(ROLEID, typeof(System.String));
			roleLimitColumns.Add(ISDEALOWEN, typeof(System.Int16));
			// The key is RoleFunctionID alone, unlike the FunNo, RoleID and DeptLimit triple that
			// the SQL methods use to find rows.
			DataColumn[] pkRoleLimit=new DataColumn[1];
			pkRoleLimit[0]=roleLimitColumns[ROLEFUNCTIONID];
			roleLimitTable.PrimaryKey=pkRoleLimit;
			//将表格插入到表格集合中
			Tables.Add(roleLimitTable);
		}
	}
}
