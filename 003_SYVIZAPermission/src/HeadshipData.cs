/*
 * A DataSet holding one empty headship table of two string columns, ID and name, keyed on the ID.
 */
using System;
using System.Data;

namespace SYVIZA.Permission
{
	public class HeadshipData:DataSet
	{
		public const string HEADSHIP_TABLENAME	= "T_E_Sys_Headship";

		public const String	HEADSHIPID			= "HeadshipID";
		public const String	HEADSHIPNAME		= "HeadshipName";
	
		public HeadshipData()
		{
			BuildTables();
		}
		
		private void BuildTables() 
		{
			DataTable headshipTable=new DataTable(HEADSHIP_TABLENAME);
			DataColumnCollection headColumns=headshipTable.Columns;
			headColumns.Add(HEADSHIPID, typeof(System.String));
			headColumns.Add(HEADSHIPNAME, typeof(System.String));
			// New rows take the ID "new" by default; because the ID is the key, a second row added
			// without its own ID collides and throws.
			headColumns[HEADSHIPID].DefaultValue="new";
			DataColumn[] pkHead=new DataColumn[1];
			pkHead[0]=headColumns[HEADSHIPID];
			headshipTable.PrimaryKey=pkHead;
			//将表格插入到表格集合中
			Tables.Add(headshipTable);
		}
	}
}
