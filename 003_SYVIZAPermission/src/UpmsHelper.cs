/*
 * Static SQL helpers: a duplicate-row counter and a quote escaper.
 */
using System;
using System.Data;

namespace SYVIZA.Permission
{
	public class UpmsHelper
	{
		public static int GetRepeatFieldCountInTable(string fieldName, string tableName)
		{
			int repeatedCount = -1;
			try
			{
				// Counts every row whose value repeats; for example, the values A, A, B give 2.
				// The names are inserted unquoted, and any failure gives -1.
				string commandText = "SELECT count(*) FROM " + tableName + " WHERE " + fieldName + " IN (SELECT " + fieldName + " FROM " + tableName + " GROUP BY " + fieldName +" having count(" + fieldName + ") > 1)";
				repeatedCount = Convert.ToInt32(DB.DAC.ExecuteScalar(Utility.ConnectString, CommandType.Text, commandText));
			}
			catch
			{
				repeatedCount = -1;
			}
			return repeatedCount;
		}

		//转义SQL字符串常量中的单引号
		internal static string SqlText(object value)
		{
			// Doubling the quote turns it's into it''s; a null value becomes an empty string.
			return Convert.ToString(value).Replace("'", "''");
		}
	}
}
