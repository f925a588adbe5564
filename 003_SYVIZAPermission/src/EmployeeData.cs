/*
 * Builds an empty employee DataSet whose single table is named after the database table, has one
 * column per public name constant and is keyed on EmployeeID. Role creates instances of it and
 * fills them through its employee queries. Those queries select these same column names, so values
 * land in the typed columns built here. Renaming a constant's value without changing the queries
 * breaks that match.
 */
using System;
using System.Data;
using SYVIZA.DB;

namespace SYVIZA.Permission
{
	/// <summary>
	/// Summary description for EmployeeData.
	/// </summary>
	public class EmployeeData:DataSet
	{
		#region 名称
		/// <summary>
		/// table name.
		/// </summary>
		public const string EMPLOYEE_TABLENAME="T_E_Sys_Employee";
		public const string ADDRESS="Address";
		public const string BIRTHDAY="Birthday";
		public const string CELLPHONE="Cellphone";
		public const string CITY="City";
		public const string DEGREE="Degree";
		public const string EMPLOYEEID="EmployeeID";
		public const string EMPLOYEENAME="EmployeeName";
		public const string ENLISHLEVEL="EnglishLevel";
		public const string FOLK="Folk";
		public const string GRADUATESCHOOL="GraduateSchool";
		public const string HEADSHIP="HeadShip";
		public const string HOMEPHONE="Homephone";
		public const string IDCARD="IDcard";
		public const string MAJOR="Major";
		public const string MARRIAGE="Marriage";
		public const string OFFICEPHONE1="Officephone1";
		public const string OFFICEPHONE2="Officephone2";
		public const string PICTURE="Picture";
		public const string POLITICAL="Political";
		public const string REMARK="Remark";
		public const string SEX="Sex";
		public const string SPECIALITY="Speciality";
		public const string TECHTITLE="TechTitle";
		public const string ZIPCODE="ZipCode";
        public const String ISDEL = "IsDel";

		#endregion

		public EmployeeData()
		{
			BuildTables();
		}

		#region BuildTables
		private void BuildTables()
		{
			DataTable t_sys = new DataTable(EMPLOYEE_TABLENAME);
			DataColumnCollection cols=t_sys.Columns;
			cols.Add(ADDRESS,typeof(string));
			// Birthday is the only DateTime column. IsDel is the only int column, and every other
			// column is a string.
			cols.Add(BIRTHDAY,typeof(DateTime));
			cols.Add(CELLPHONE,typeof(string));
			cols.Add(CITY,typeof(string));
			cols.Add(DEGREE,typeof(string));
			cols.Add(EMPLOYEEID,typeof(string));
			cols.Add(EMPLOYEENAME,typeof(string));
			cols.Add(ENLISHLEVEL,typeof(string));
			cols.Add(FOLK,typeof(string));
			cols.Add(GRADUATESCHOOL,typeof(string));
			cols.Add(HEADSHIP,typeof(string));
			cols.Add(HOMEPHONE,typeof(string));
			cols.Add(IDCARD,typeof(string));
			cols.Add(MAJOR,typeof(string));
			cols.Add(MARRIAGE,typeof(string));
			cols.Add(OFFICEPHONE1,typeof(string));
			cols.Add(OFFICEPHONE2,typeof(string));
			cols.Add(PICTURE,typeof(string));
			cols.Add(POLITICAL,typeof(string));
			cols.Add(REMARK,typeof(string));
			cols.Add(SEX,typeof(string));
			cols.Add(SPECIALITY,typeof(string));
			cols.Add(TECHTITLE,typeof(string));
			cols.Add(ZIPCODE,typeof(string));
			// IsDel is kept as an int column because Role's employee queries split rows on IsDel=0
			// and IsDel=1, and the unfiltered query returns both kinds.
			cols.Add(ISDEL,typeof(int));
			// A single-column key on EmployeeID lets Rows.Find(id) locate an employee. A second
			// row with an existing EmployeeID raises a ConstraintException.
			DataColumn[] pk = new DataColumn[1];
			pk[0]=cols[EMPLOYEEID];
			t_sys.PrimaryKey=pk;
            this.Tables.Add(t_sys);
		}	
		#endregion
	}
}
