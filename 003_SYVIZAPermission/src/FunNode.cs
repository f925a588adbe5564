/*
 * Holds one function node's settings as read-only properties, filled either from the database or
 * from values the caller passes in. The one-argument constructor runs a parameterised select on
 * T_E_Sys_FunNode by FunNo through DAC, using the connection string from Utility, and copies the
 * first row it gets. The nine-argument constructor only stores what it is given. No member changes
 * a FunNode after construction.
 */
namespace SYVIZA.Permission
{
	using System;
	using System.Data;
    using SYVIZA.DB;
    using System.Data.SqlClient;
	public class FunNode
	{
        string FunNodeSelectStr = "select * from T_E_Sys_FunNode where FunNo = (@FunNo)";

        private bool dispState;
		private string funName;
		private string funNo;
		private int funType;
		private bool isNavMenu;
		private string linkFile;
		private string linkState;
		private int orderId;
		private string nodeWBS;
		private string paramCollection;
        private string webID;

        string ConStr = Utility.ConnectString;

        public bool DispState
        {
            get
            {
                return this.dispState;
            }
        }
		public string FunName
		{
			get
			{
				return this.funName;
			}
		}
		public string FunNo
		{
			get
			{
				return this.funNo;
			}
		}
		public int FunType
		{
			get
			{
				return this.funType;
			}
		}
		public bool IsNavMenu
		{
			get
			{
				return this.isNavMenu;
			}
		}
		public string LinkFile
		{
			get
			{
				return this.linkFile;
			}
		}
		public string LinkState
		{
			get
			{
				return this.linkState;
			}
		}
		public string NodeWBS
		{
			get
			{
				return this.nodeWBS;
			}
		}
		public int OrderId
		{
			get
			{
				return this.orderId;
			}
		}
		public string ParamCollection
		{
			get
			{
				return this.paramCollection;
			}
		}
        public string Ws_WebID
        {
            get
            {
                return this.webID;
            }

        }
        
		public FunNode(string funNode)
		{
            IDbConnection tcon = DAC.CreateConnection(ConStr);
            IDataParameter para1;
            para1 = DAC.CreateParameter();
            para1.ParameterName = "@FunNo";
            para1.Value = funNode;
            IDataParameter[] para = DAC.CreateParameterArray(1);
            para[0] = para1;

            String[] tableNames = new string[] {"T_E_Sys_FunNode"};
            DataSet ds1 = new DataSet("ds1");

            DAC.FillDataSet(tcon,CommandType.Text,FunNodeSelectStr, ds1, tableNames,para);
   
            // When no row matches, every field keeps its default: strings null, numbers 0 and
            // flags false, so the caller gets an empty node rather than an exception.
            if (ds1.Tables["T_E_Sys_FunNode"].Rows.Count>0)
            {
                // Only the first matching row is read, and text columns go through ToString, so a
                // database NULL becomes an empty string.
                this.funNo = ds1.Tables["T_E_Sys_FunNode"].Rows[0]["funNo"].ToString();
                this.nodeWBS = ds1.Tables["T_E_Sys_FunNode"].Rows[0]["TreeNo_WBS"].ToString();
                this.linkState = ds1.Tables["T_E_Sys_FunNode"].Rows[0]["linkState"].ToString();
                this.linkFile = ds1.Tables["T_E_Sys_FunNode"].Rows[0]["linkFile"].ToString();
                this.funName = ds1.Tables["T_E_Sys_FunNode"].Rows[0]["funName"].ToString();
                // Convert.ToBoolean and Convert.ToInt32 throw on DBNull, so a NULL in isNavMenu,
                // orderId, funType or dispState makes the constructor fail.
                this.isNavMenu = Convert.ToBoolean(ds1.Tables["T_E_Sys_FunNode"].Rows[0]["isNavMenu"]);
                this.orderId = Convert.ToInt32(ds1.Tables["T_E_Sys_FunNode"].Rows[0]["orderId"]);
                this.funType = Convert.ToInt32(ds1.Tables["T_E_Sys_FunNode"].Rows[0]["funType"]);
                this.paramCollection = ds1.Tables["T_E_Sys_FunNode"].Rows[0]["paramCollection"].ToString();
                this.dispState = Convert.ToBoolean(ds1.Tables["T_E_Sys_FunNode"].Rows[0]["dispState"]);
                this.webID = ds1.Tables["T_E_Sys_FunNode"].Rows[0]["Ws_WebID"].ToString();                
            }

		}
		/// <summary>
		/// Builds a node without touching the database; DispState and Ws_WebID are not parameters
		/// here, so they stay false and null.
		/// </summary>
		public FunNode(string funNode, string nodeWBS, string linkState, string linkFile, string funName, bool isNavMenu, int orderId, int funType, string paramCollection)
		{
			this.funNo = funNode;
			this.nodeWBS = nodeWBS;
			this.linkState = linkState;
			this.linkFile = linkFile;
			this.funName = funName;
			this.isNavMenu = isNavMenu;
			this.orderId = orderId;
			this.funType = funType;
			this.paramCollection = paramCollection;
		}
	}
}
