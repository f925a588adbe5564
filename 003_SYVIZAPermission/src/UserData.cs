/*
 * Typed DataSet whose constructor builds one empty T_E_Sys_User table. The constants give the
 * table and column names so callers can index rows without literal strings. Flag-like columns are
 * typed int, and both date columns hold strings.
 */
using System.Data;

namespace SYVIZA.Permission
{
	/// <summary>
	/// Summary description for UserData.
	/// </summary>
	public class UserData: DataSet
	{
		// 表名
		public const string USER_TABLENAME 		= "T_E_Sys_User";


		// 列名
		public const string CREATEDATE 			= "CreateDate";
		public const string EMPLOYEEID			= "EmployeeID";
		public const string ISDEFAULT    		= "ISDefault";
		public const string ISLOCK  			= "ISLock";
		public const string ISONLINE 			= "isOnline";
		public const string LOCKREASON			= "LockReason";
		public const string LOGINPASS 			= "LoginPass";
		public const string LOGINTYPE     		= "LoginType";
		public const string REMARK    			= "Remark";
		public const string REPASS    			= "RePass";
		public const string SIGNPWD    			= "SignPWD";
		public const string USERNAME   			= "UserName";
		public const string RECENTDATE   		= "RecentDate";
		public const string LOGINIP   			= "LoginIP";
		public const string CANMULTILOGIN  		= "CanMultiLogin";

		public UserData()
		{
			// Build the user table
			BuildTables();
		}

		private void BuildTables()
		{
			DataTable table = new DataTable(USER_TABLENAME);

			DataColumnCollection columns = table.Columns;
			// CreateDate and RecentDate are string columns, so dates keep whatever text form the
			// filler uses and sort as text, not by date.
			columns.Add(CREATEDATE, typeof(string));
			columns.Add(EMPLOYEEID, typeof(string));
			columns.Add(ISDEFAULT, typeof(int));
			columns.Add(ISLOCK, typeof(int));
			columns.Add(ISONLINE, typeof(int));
			columns.Add(LOCKREASON, typeof(string));
			columns.Add(LOGINPASS, typeof(string));
			columns.Add(LOGINTYPE, typeof(int));
			columns.Add(REMARK, typeof(string));
			columns.Add(REPASS, typeof(int));
			columns.Add(SIGNPWD, typeof(string));
			columns.Add(USERNAME, typeof(string));
			columns.Add(RECENTDATE, typeof(string));
			columns.Add(LOGINIP, typeof(string));
			columns.Add(CANMULTILOGIN, typeof(int));

			DataColumn[] keys = new DataColumn[1];
			// UserName is the key, so two rows with the same user name cannot both be added, and
			// UserName cannot be null.
			keys[0] = columns[USERNAME];
			table.PrimaryKey = keys;

			Tables.Add(table);
		}
	}
}
