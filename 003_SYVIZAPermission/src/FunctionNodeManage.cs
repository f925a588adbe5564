/*
 * Forwards function node operations to FunctionNodeHandle, creating a new handle for each call and
 * passing its result back. The wrappers treat exceptions in different ways. The add and delete
 * methods let them propagate, the update and batch update methods turn them into false, and the
 * read methods turn them into null. A caller therefore cannot tell a failed update from one the
 * handle reported as unsuccessful.
 */
namespace SYVIZA.Permission
{
	using System.Data;
    using SYVIZA.DB;
	internal class FunctionNodeManage
	{
        /// <summary>
        /// The three add overloads take the node as a DataRow, a FunNode or separate values; none
        /// of them catches exceptions, so a database error reaches the caller.
        /// </summary>
        public bool AddFunctionNodeItem(DataRow dr)
        {
            FunctionNodeHandle funHandle = new FunctionNodeHandle();
            return funHandle.AddFunctionNodeItem(dr);

        }
        public bool AddFunctionNodeItem(FunNode funNode)
        {
            FunctionNodeHandle funHandle = new FunctionNodeHandle();
            return funHandle.AddFunctionNodeItem(funNode);
        }

        /// <summary>
        /// Flags such as LinkState, DispState and IsNavMenu are ints here rather than bools, and
        /// both tree numbers, TreeNo_PWBS and TreeNo_WBS, are passed on to the handle.
        /// </summary>
        public bool AddFunctionNodeItem(string FunNo, string FunName, int LinkState, string LinkFile,
            int DispState, int DispStyle, string TreeFont, int TreeFontSize, string TreeStaticColor, 
            string TreeDynamicColor, string Ws_WebID, int OrderId, int IsNavMenu, string TreeNo_PWBS, 
            string TreeNo_WBS,int FunType, string ParamCollection)
        {
            FunctionNodeHandle funHandle = new FunctionNodeHandle();
            return funHandle.AddFunctionNodeItem(FunNo, FunName, LinkState, LinkFile,
            DispState, DispStyle, TreeFont, TreeFontSize, TreeStaticColor,
            TreeDynamicColor, Ws_WebID, OrderId, IsNavMenu, TreeNo_PWBS,
            TreeNo_WBS,FunType, ParamCollection);
            
        }

        /// <summary>
        /// Any exception from the handle is swallowed and reported as false, the same value as an
        /// update the handle rejects.
        /// </summary>
        public bool UpdateFunctionNodeItem(DataRow dr)
        {
            bool bFlag = false;
            try
            {
                FunctionNodeHandle funHandle = new FunctionNodeHandle();
                bFlag = funHandle.UpdateFunctionNodeItem(dr);
            }
            catch
            {
                bFlag = false;
            }
            return bFlag;
        }
        public bool UpdateFunctionNodeItem(FunNode funNode)
        {
            bool bFlag = false;
            try
            {
                FunctionNodeHandle funHandle = new FunctionNodeHandle();
                bFlag = funHandle.UpdateFunctionNodeItem(funNode);
            }
            catch
            {
                bFlag = false;
            }
            return bFlag;
        }
        /// <summary>
        /// Unlike the add overload with separate values, this one takes no TreeNo_PWBS or
        /// TreeNo_WBS parameter.
        /// </summary>
        public bool UpdateFunctionNodeItem(string FunNo, string FunName, int LinkState, string LinkFile,
            int DispState, int DispStyle, string TreeFont, int TreeFontSize, string TreeStaticColor,
            string TreeDynamicColor, string Ws_WebID, int OrderId, int IsNavMenu, int FunType, string ParamCollection)
        {
            try
            {
                FunctionNodeHandle funHandle = new FunctionNodeHandle();
                return funHandle.UpdateFunctionNodeItem(FunNo, FunName, LinkState, LinkFile,
                DispState, DispStyle, TreeFont, TreeFontSize, TreeStaticColor,
                TreeDynamicColor, Ws_WebID, OrderId, IsNavMenu,FunType, ParamCollection);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// The whole DataTable goes to the handle in one call, so an exception gives one false for
        /// the batch as a whole.
        /// </summary>
        public bool BatchUpdateFunctionNode(DataTable dt)
        {
            bool bFlag = false;
            try
            {
                FunctionNodeHandle funHandle = new FunctionNodeHandle();
                bFlag = funHandle.BatchUpdateFunctionNode(dt);
            }
            catch
            {
                bFlag = false;
            }
            return bFlag;
        }
        public bool DeleteFunctionNodeItem(string funID)
        {
            FunctionNodeHandle funHandle = new FunctionNodeHandle();
            return funHandle.DeleteFunctionNodeItem(funID);
        }
		/// <summary>
		/// Returns null on any exception, so callers must check for null before reading tables.
		/// </summary>
		public DataSet GetFullFunctionNode()
		{
            try
            {
                FunctionNodeHandle funHandle = new FunctionNodeHandle();
                return funHandle.GetFullFunctionNode();
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Same as the parameterless overload, with the web id handed through to the handle.
        /// </summary>
        public DataSet GetFullFunctionNode(string WedID)
        {
            try
            {
                FunctionNodeHandle funHandle = new FunctionNodeHandle();
                return funHandle.GetFullFunctionNode(WedID);
            }
            catch
            {
                return null;
            }
        }
        public DataTable GetRolesOfFunctionNodeByID(string FunctionNodeID)
        {
            // The empty table created here is replaced by the handle's result, or by null if the
            // handle throws.
            DataTable dtRoles =new DataTable();
            try
            {
                 FunctionNodeHandle funHandle = new FunctionNodeHandle();
                 dtRoles = funHandle.GetRolesOfFunctionNodeByID(FunctionNodeID);
            }
            catch
            {
                dtRoles = null;
            }
            return dtRoles;

        }

    }
}
