/*
 * Typed DataSet that, once constructed, holds one empty T_E_SYS_TemplateLimit table with five
 * string columns keyed on TempFunctionID; the constants name that table and its columns.
 */
using System.Data;

namespace SYVIZA.Permission
{
	/// <summary>
	/// Summary description for Template_Limit_Data.
	/// </summary>
	public class Template_Limit_Data : DataSet
	{
		// 临时功能树ID
		public const string TEMPFUNCTIONID  = "TempFunctionID";

		// 功能树节点ID
		public const string FUNNO    = "FunNo";

		// 模块ID
		public const string TEMPLATEID  = "TemplateID";

		// 功能树权限等级
		public const string FUNLIMIT     = "FunLimit";

		// 数据权限
		public const string ISDEALOWEN   = "IsDealOwen";

		// 表名
		public const string TEMPLATE_LIMIT_TABLENAME = "T_E_SYS_TemplateLimit";

		public Template_Limit_Data()
		{
			BuildTables();
		}

		private void BuildTables()
		{
			DataTable table = new DataTable(TEMPLATE_LIMIT_TABLENAME);

			DataColumnCollection columns = table.Columns;
			columns.Add(TEMPFUNCTIONID, typeof(string));
			columns.Add(FUNNO, typeof(string));
			columns.Add(TEMPLATEID, typeof(string));
			columns.Add(FUNLIMIT, typeof(string));
			// IsDealOwen is a string column here, while FenbevoRoleFunctionNodeLink holds the same
			// value as an int.
			columns.Add(ISDEALOWEN, typeof(string));

			DataColumn[] keys = new DataColumn[1];
			// With this key, adding two rows with the same TempFunctionID throws a
			// ConstraintException, and the column no longer accepts null.
			keys[0] = columns[TEMPFUNCTIONID];
			table.PrimaryKey = keys;

			Tables.Add(table);
		}
	}
}
