/*
 * Builds an empty DataSet with one function-node table, named after the database table and keyed
 * on FunNo. The 17 name constants cover the same fields that the long AddFunctionNodeItem overload
 * in FenbevoPurviewFacade takes as separate arguments, under the same names. The table is built
 * once in the constructor, so each new instance starts empty.
 */
using System.Data;
using SYVIZA.DB;

namespace SYVIZA.Permission
{
	/// <summary>
	/// summary of FunNodeData
	/// </summary>
	public class FunNodeData:DataSet
	{
		#region Const
		public const string DISPSTATE = "DispState";
		public const string DISPSTYLE = "DispStyle";
		public const string FUNNAME = "FunName";
		public const string FUNNO = "FunNo";
		public const string FUNNODE_TABLENAME = "T_E_Sys_FunNode";
		public const string FUNTYPE = "FunType";
		public const string ISNAVMENU = "IsNavMenu";
		public const string LINKFILE = "LinkFile";
		public const string LINKSTATE = "LinkState";
		public const string ORDERID = "OrderId";
		public const string PARAMCOLLECTION = "ParamCollection";
		public const string TREENO_WBS = "TreeNo_WBS";
        public const string TREENO_PWBS = "TreeNo_PWBS";
        public const string WS_WEBID = "Ws_WebID";
		public const string TREEFONT="TreeFont";
		public const string TREEFONTSIZE="TreeFontSize";
		public const string TREESTATICCOLOR="TreeStaticColor";
		public const string TREEDYNAMICCOLOR="TreeDynamicColor";
		#endregion

        
		public FunNodeData()
		{
			BuildTables();
		}
		#region BuildTables
		/// <summary>
		/// BuildTables.
		/// </summary>
		private void BuildTables()
		{
			DataTable dt= new DataTable(FUNNODE_TABLENAME);
			DataColumnCollection cols =dt.Columns;
			// Seven columns are ints: DispState, DispStyle, FunType, IsNavMenu, LinkState, OrderId
			// and TreeFontSize. All the others are strings.
			cols.Add(DISPSTATE,typeof(int));
			cols.Add(DISPSTYLE,typeof(int));
			cols.Add(FUNNAME,typeof(string));
			cols.Add(FUNNO,typeof(string));
			cols.Add(FUNTYPE,typeof(int));
			cols.Add(ISNAVMENU,typeof(int));
			cols.Add(LINKFILE,typeof(string));
			cols.Add(LINKSTATE,typeof(int));
			// Because OrderId is an int column, a DataView sorted on it puts 10 after 9, not
			// between 1 and 2 as a string sort would.
			cols.Add(ORDERID,typeof(int));
			cols.Add(PARAMCOLLECTION,typeof(string));
			cols.Add(TREENO_WBS,typeof(string));
            cols.Add(TREENO_PWBS, typeof(string));
            cols.Add(WS_WEBID, typeof(string));

			cols.Add(TREEFONT,typeof(string));
			cols.Add(TREEFONTSIZE,typeof(int));
			cols.Add(TREESTATICCOLOR,typeof(string));
			cols.Add(TREEDYNAMICCOLOR,typeof(string));
			// The key is FunNo alone, so Rows.Find(funNo) finds a node and a duplicate FunNo
			// throws a ConstraintException. FunNo is also the first argument of the facade's add
			// and update overloads.
			DataColumn[] PrimaryKeyColumns = new DataColumn[1];
			PrimaryKeyColumns[0]= cols[FUNNO];
			dt.PrimaryKey =PrimaryKeyColumns;
			Tables.Add(dt);
		}

		#endregion
	}
}
