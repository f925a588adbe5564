/*
 * Reads and writes function-tree nodes in T_E_Sys_FunNode and their role links in
 * T_E_Sys_Rolelimit by building SQL text and running it through DAC with Utility.ConnectString.
 * The DataRow and FunNode overloads unpack their input into the full value list and call the
 * overload that takes individual values, which concatenates them into a statement after EscapeSql
 * doubles single quotes. Every public method catches all exceptions and returns false or null, so
 * callers never see the cause of a failure. The class keeps no state between calls.
 */
using System;
using System.Data;
using SYVIZA.DB;

namespace SYVIZA.Permission
{
	/// <summary>
	/// FunctionNodeHandle 的摘要说明。
	/// 
	/// 功能树信息数据处理基础类
	/// </summary>
	/// 
	internal class FunctionNodeHandle
	{
		/// <summary>
		/// Doubles each single quote so a value can sit inside a quoted SQL literal: a'b becomes
		/// a''b. Null passes through as null, and concatenating null gives an empty literal ''.
		/// </summary>
		private static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Adds the node held in a FunNodeData row through the overload that takes its columns.
		/// </summary>
		public bool AddFunctionNodeItem(DataRow dr)
		{
			bool ret = false;

			try
			{
				// Convert.ToInt32 throws on DBNull or non-numeric text, and a missing column
				// throws as well; either case is caught below and gives false without any insert
				// being tried.
				ret = AddFunctionNodeItem(dr[FunNodeData.FUNNO].ToString(), dr[FunNodeData.FUNNAME].ToString(), Convert.ToInt32(dr[FunNodeData.LINKSTATE]),
					dr[FunNodeData.LINKFILE].ToString(), Convert.ToInt32(dr[FunNodeData.DISPSTATE]), Convert.ToInt32(dr[FunNodeData.DISPSTYLE]),
					dr[FunNodeData.TREEFONT].ToString(), Convert.ToInt32(dr[FunNodeData.TREEFONTSIZE]), dr[FunNodeData.TREESTATICCOLOR].ToString(),
					dr[FunNodeData.TREEDYNAMICCOLOR].ToString(), dr[FunNodeData.WS_WEBID].ToString(), Convert.ToInt32(dr[FunNodeData.ORDERID]),
					Convert.ToInt32(dr[FunNodeData.ISNAVMENU]), dr[FunNodeData.TREENO_PWBS].ToString(), dr[FunNodeData.TREENO_WBS].ToString(),
					Convert.ToInt32(dr[FunNodeData.FUNTYPE]), dr[FunNodeData.PARAMCOLLECTION].ToString());
			}
			catch 
			{
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// Adds the node with what a FunNode carries; the rest is left empty or zero. Its parent WBS
		/// is its own WBS less the last three characters.
		/// </summary>
		public bool AddFunctionNodeItem(FunNode funNode)
		{
			bool ret = false;

			try
			{
				// Example: NodeWBS "001002" gives parent "001", and a three-character NodeWBS
				// gives an empty parent, which GetFullFunctionNode(string) selects with
				// TreeNo_PWBS=''. A NodeWBS shorter than three characters makes Substring throw,
				// which gives false.
				ret = AddFunctionNodeItem(funNode.FunNo, funNode.FunName, Convert.ToInt32(funNode.LinkState), funNode.LinkFile,
					Convert.ToInt32(funNode.DispState), 0, "", 0, "", "", funNode.Ws_WebID, funNode.OrderId, Convert.ToInt32(funNode.IsNavMenu),
					funNode.NodeWBS.Substring(0, funNode.NodeWBS.Length - 3), funNode.NodeWBS, funNode.FunType, funNode.ParamCollection);
			}
			catch 
			{
				ret = false;
			}

			return ret;
		}

		public bool AddFunctionNodeItem(string FunNo,
			string FunName,
			int LinkState,
			string LinkFile,
			int DispState,
			int DispStyle,
			string TreeFont,
			int TreeFontSize,
			string TreeStaticColor,
			string TreeDynamicColor,
			string Ws_WebID,
			int OrderId,
            int IsNavMenu,
            string TreeNo_PWBS,
            string TreeNo_WBS,
            int FunType,
			string ParamCollection)
		{
			try
			{
				string sqlCmd;

				// The value list built below must follow this column order one for one; string
				// values are quoted and escaped, and integers are written without quotes.
				sqlCmd = "INSERT INTO T_E_Sys_FunNode(FunNo,FunName,LinkState,LinkFile,DispState,DispStyle,TreeFont,TreeFontSize,TreeStaticColor,TreeDynamicColor,Ws_WebID,OrderId,IsNavMenu,TreeNo_PWBS,TreeNo_WBS,FunType,ParamCollection) VALUES (";
				sqlCmd += "'" + EscapeSql(FunNo) + "',";
				sqlCmd += "'" + EscapeSql(FunName) + "',";
				sqlCmd += LinkState + ",";
				sqlCmd += "'" + EscapeSql(LinkFile) + "',";
				sqlCmd += DispState + ",";
				sqlCmd += DispStyle + ",";
				sqlCmd += "'" + EscapeSql(TreeFont) + "',";
				sqlCmd += TreeFontSize + ",";
				sqlCmd += "'" + EscapeSql(TreeStaticColor) + "',";
				sqlCmd += "'" + EscapeSql(TreeDynamicColor) + "',";
				sqlCmd += "'" + EscapeSql(Ws_WebID) + "',";
				sqlCmd += OrderId + ",";
                sqlCmd += IsNavMenu + ",";
                sqlCmd += "'" + EscapeSql(TreeNo_PWBS) + "',";
                sqlCmd += "'" + EscapeSql(TreeNo_WBS) + "',";
                sqlCmd += FunType + ",";
				sqlCmd += "'" + EscapeSql(ParamCollection) + "')";

				// The result of ExecuteNonQuery is not read, so true means only that no exception
				// was thrown.
				DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, sqlCmd);

				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Updates the node held in a FunNodeData row through the overload that takes its columns.
		/// </summary>
		public bool UpdateFunctionNodeItem(DataRow dr)
		{
			bool ret = false;

			try
			{
				// The row's tree numbers are not read, so this path leaves TreeNo_WBS and
				// TreeNo_PWBS as they are; only BatchUpdateFunctionNode writes them.
				ret = UpdateFunctionNodeItem(dr[FunNodeData.FUNNO].ToString(), dr[FunNodeData.FUNNAME].ToString(), Convert.ToInt32(dr[FunNodeData.LINKSTATE]),
					dr[FunNodeData.LINKFILE].ToString(), Convert.ToInt32(dr[FunNodeData.DISPSTATE]), Convert.ToInt32(dr[FunNodeData.DISPSTYLE]),
					dr[FunNodeData.TREEFONT].ToString(), Convert.ToInt32(dr[FunNodeData.TREEFONTSIZE]), dr[FunNodeData.TREESTATICCOLOR].ToString(),
					dr[FunNodeData.TREEDYNAMICCOLOR].ToString(), dr[FunNodeData.WS_WEBID].ToString(), Convert.ToInt32(dr[FunNodeData.ORDERID]),
					Convert.ToInt32(dr[FunNodeData.ISNAVMENU]), Convert.ToInt32(dr[FunNodeData.FUNTYPE]), dr[FunNodeData.PARAMCOLLECTION].ToString());
			}
			catch 
			{
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// Updates the node with what a FunNode carries; the rest is left empty or zero.
		/// </summary>
		public bool UpdateFunctionNodeItem(FunNode funNode)
		{
			bool ret = false;

			try
			{
				// The full update sets every column it lists, so DispStyle, TreeFont, TreeFontSize
				// and both colors are overwritten with 0 or empty text.
				ret = UpdateFunctionNodeItem(funNode.FunNo, funNode.FunName, Convert.ToInt32(funNode.LinkState), funNode.LinkFile,
					Convert.ToInt32(funNode.DispState), 0, "", 0, "", "", funNode.Ws_WebID, funNode.OrderId, Convert.ToInt32(funNode.IsNavMenu),
					funNode.FunType, funNode.ParamCollection);
			}
			catch 
			{
				ret = false;
			}

			return ret;
		}

		public bool UpdateFunctionNodeItem(string FunNo,
			string FunName,
			int LinkState,
			string LinkFile,
			int DispState,
			int DispStyle,
			string TreeFont,
			int TreeFontSize,
			string TreeStaticColor,
			string TreeDynamicColor,
			string Ws_WebID,
			int OrderId,
            int IsNavMenu,
            int FunType,
			string ParamCollection)
		{
			try
			{
				string sqlCmd;

				// FunNo appears only in the WHERE clause, so a node's number cannot change through
				// this method.
				sqlCmd = "UPDATE T_E_Sys_FunNode SET FunName = '"  + EscapeSql(FunName) + "',LinkState = " + LinkState + ",LinkFile = '" + 
					EscapeSql(LinkFile) + "',DispState = " + DispState + ",DispStyle = " + DispStyle + ",TreeFont = '" + EscapeSql(TreeFont) + "',TreeFontSize = " +
					TreeFontSize + ",TreeStaticColor = '" + EscapeSql(TreeStaticColor) + "',TreeDynamicColor = '" + EscapeSql(TreeDynamicColor) + "',Ws_WebID = '" + 
					EscapeSql(Ws_WebID) + "',OrderId = " + OrderId + ",IsNavMenu = " + IsNavMenu + ",FunType = " + FunType + ",ParamCollection = '" +
					EscapeSql(ParamCollection) + "' WHERE FunNo = " + "'" + EscapeSql(FunNo) + "'";

				// A FunNo that matches no row updates nothing and still returns true.
				DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, sqlCmd);

				return true;
			}
			catch
			{
				return false;
			}
		}

        public bool BatchUpdateFunctionNode(DataTable dt)
        {
            bool ret = false;

            try
            {
                // Each row runs as its own statement with no transaction around the loop, so an
                // exception midway leaves earlier rows updated while the method returns false; an
                // empty table runs nothing and returns true.
                foreach (DataRow row in dt.Rows)
                {
                    string sqlCmd = "update T_E_Sys_FunNode set TreeNo_WBS = '" + EscapeSql(row["TreeNo_WBS"].ToString()) +
                                           "',TreeNo_PWBS = '" + EscapeSql(row["TreeNo_PWBS"].ToString()) + "' "
                                           + "where FunNo='" + EscapeSql(row["FunNo"].ToString()) + "'";
                    DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, sqlCmd);

                }
                ret = true;
            }
            catch
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Sends a single batch that reads the node's WBS number first, then deletes its role
        /// links, the node itself, and the rows whose parent WBS equals that number with their
        /// role links.
        /// </summary>
        public bool DeleteFunctionNodeItem(string funID)
        {
            bool ret = false;

            try
            {
                string sqlCmd = "";

                // Each statement ends with a carriage return (char 13) so the batch reaches the
                // server as separate lines.
                sqlCmd = sqlCmd + "DECLARE @DT_WBS as varchar(128)" + Convert.ToChar(13);
                sqlCmd = sqlCmd + "DECLARE @DT_PWBS as varchar(128)" + Convert.ToChar(13);
                sqlCmd = sqlCmd + "DECLARE @DT_ID as varchar(50)" + Convert.ToChar(13);
                sqlCmd = sqlCmd + "SET @DT_ID = '" + EscapeSql(funID) + "'" + Convert.ToChar(13);
                // The WBS must be read before the node row is deleted, or the child deletes below
                // would have no number to match.
                sqlCmd = sqlCmd + "SELECT @DT_WBS=TreeNo_WBS  FROM T_E_Sys_FunNode WHERE FunNo=@DT_ID" + Convert.ToChar(13);
                sqlCmd = sqlCmd + "DELETE FROM T_E_Sys_Rolelimit WHERE FunNo=@DT_ID" + Convert.ToChar(13);
                sqlCmd = sqlCmd + "DELETE FROM T_E_Sys_FunNode WHERE FunNo=@DT_ID" + Convert.ToChar(13);
                // Removes direct children only, with their role links; grandchildren keep a parent
                // WBS that no longer exists.
                sqlCmd = sqlCmd + "DELETE FROM T_E_Sys_Rolelimit WHERE FunNo IN (SELECT FunNo FROM T_E_Sys_FunNode WHERE TreeNo_PWBS=@DT_WBS)" + Convert.ToChar(13);
                sqlCmd = sqlCmd + "DELETE FROM T_E_Sys_FunNode WHERE TreeNo_PWBS=@DT_WBS" + Convert.ToChar(13);
                DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, sqlCmd);
                ret = true;
            }
            catch
            {
                ret = false;
            }

            return ret;
        }

		public DataSet GetFullFunctionNode()
		{
			try
			{
				string sqlCmd;
                // Text sorting on TreeNo_WBS puts a parent ahead of children whose numbers extend
                // its prefix, such as 001 before 001002.
                sqlCmd = "SELECT * FROM T_E_Sys_FunNode ORDER BY TreeNo_WBS ";

				DataSet ds = new DataSet();
				// The result is loaded into a table named tb1, which callers read from the
				// returned DataSet.
				string[] tableNames = {"tb1" };

				DAC.FillDataSet(Utility.ConnectString, CommandType.Text, sqlCmd, ds, tableNames);

				return ds;
			}
			catch
			{
				return null;
			}
		}

        public DataSet GetFullFunctionNode(string WedID)
        {
            try
            {
                string sqlCmd;
                // Returns every row with an empty parent WBS, whatever its Ws_WebID, plus every
                // row for the given WedID.
                sqlCmd = "SELECT * FROM T_E_Sys_FunNode WHERE TreeNo_PWBS='' OR Ws_WebID='" + EscapeSql(WedID) + "' ORDER BY TreeNo_WBS";

                DataSet ds = new DataSet();
                string[] tableNames = { "tb1" };

                DAC.FillDataSet(Utility.ConnectString, CommandType.Text, sqlCmd, ds, tableNames);

                return ds;
            }
            catch
            {
                return null;
            }
        }

		public DataTable GetRolesOfFunctionNodeByID(string FunctionNodeID)
		{
			DataTable dt = new DataTable();

			try
			{
				string sqlCmd;
				// The nested subqueries keep only roles that already link to this node, the join
				// adds each role's columns to its link row, and only links with DeptLimit 0 are
				// returned.
				sqlCmd = "SELECT A.*,B.* FROM T_E_Sys_Rolelimit A,T_E_Sys_Role B WHERE A.RoleID=B.RoleID AND A.RoleID IN (SELECT RoleID FROM T_E_Sys_Role WHERE RoleID IN (SELECT RoleID FROM T_E_Sys_Rolelimit WHERE FunNo=" +
					"'" + EscapeSql(FunctionNodeID) + "')) AND A.FunNo=" + "'" + EscapeSql(FunctionNodeID) + "' AND A.DeptLimit=0";

				DataSet ds = new DataSet();
				string[] tableNames = {"tb1" };

				DAC.FillDataSet(Utility.ConnectString, CommandType.Text, sqlCmd, ds, tableNames);

				// Tables[0] is tb1; any failure before this point returns null instead of a table.
				dt = ds.Tables[0];

				return dt;
			}
			catch
			{
				return null;
			}
		}

	}
}
