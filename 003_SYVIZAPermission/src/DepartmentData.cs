/*
 * Builds an in-memory DataSet holding one empty department table, named after the database table
 * and keyed on DeptID. Each column name is exposed as a public constant, so callers can index rows
 * by constant instead of literal strings. The table is built once, in the constructor, so every
 * new instance starts empty and ready to be filled.
 */
using System;
using System.Data;
using SYVIZA.DB;

namespace SYVIZA.Permission
{
	/// <summary>
	/// Summary description for DepartmentData.
	/// </summary>
	public class DepartmentData:DataSet
	{
		#region 名称集
		public const string DEPTCODE="DeptCode";
		public const string DEPTDUTY="DeptDuty";
		public const string DEPTFLAG="DeptFlag";
		public const string DEPTID="DeptID";
		public const string DEPTNAME="DeptName";
		public const string DEPTSTATE="DeptState";
		public const string DEPTTYPE="DeptType";
		public const string DT_PWBS="DT_PWBS";
		public const string DT_WBS="DT_WBS";
		public const string REMARK="Remark";
        public const String ISDEL = "IsDel";
		/// <summary>
		/// Role fills department data by the literal "T_E_Sys_Department", so this value and that
		/// literal must stay equal for rows to land in the typed table.
		/// </summary>
		public const string DEPARTMENT_TABLENAME="T_E_Sys_Department";
		#endregion


		public DepartmentData()
		{
			BuildTables();
		}
		/// <summary>
		/// BuildTables.
		/// </summary>
		private void BuildTables()
		{
			DataTable t_sys= new DataTable(DEPARTMENT_TABLENAME);
			DataColumnCollection cols=t_sys.Columns;
			DataColumn[] pk=new DataColumn[1];
			cols.Add(DEPTCODE,typeof(string));
			// Typed as object, so this column accepts whatever value type a fill supplies.
			cols.Add(DEPTDUTY,typeof(object));
			cols.Add(DEPTFLAG,typeof(int));
			cols.Add(DEPTID,typeof(string));
			cols.Add(DEPTNAME,typeof(string));
			cols.Add(DEPTSTATE,typeof(int));
			cols.Add(DEPTTYPE,typeof(int));
			cols.Add(DT_PWBS,typeof(string));
			cols.Add(DT_WBS,typeof(string));
			cols.Add(REMARK,typeof(string));
			cols.Add(ISDEL,typeof(int));
			// A single-column key on DeptID lets Rows.Find(deptId) locate a row, and adding a
			// second row with an existing DeptID throws a ConstraintException.
			pk[0] =cols[DEPTID];
			t_sys.PrimaryKey =pk;
            this.Tables.Add(t_sys);
		}


	}
}
