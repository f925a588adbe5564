/*
 * Implements IpkpmPurviewManage by forwarding every call to one of two private objects created
 * with the helper: function-node calls go to a FunctionNodeManage and purview calls go to a
 * FenbevoAuthorizeManage. The forwarding methods add only error handling, and only some of them do
 * that. The update, batch update, full-tree read and role read methods catch every exception and
 * return false or null, while the add, delete and purview methods let exceptions reach the caller.
 * Both objects live as long as the helper, so any state they hold is shared by all calls on one
 * instance.
 */
using System.Data;

namespace SYVIZA.Permission
{
	/// <summary>
	/// FenbevoPurviewManageHelper 的摘要说明。
	/// </summary>
	internal class FenbevoPurviewManageHelper:IpkpmPurviewManage
	{
		#region 功能结点类
		/// <summary>
		/// Created once for each helper instance and reused by every function-node method below.
		/// </summary>
		private FunctionNodeManage fun=new FunctionNodeManage();

		public bool AddFunctionNodeItem(DataRow dr)
		{	
			return fun.AddFunctionNodeItem(dr);
		}

		public bool AddFunctionNodeItem(FunNode funNode)
		{
			return fun.AddFunctionNodeItem(funNode);
		}

		/// <summary>
		/// Passes all seventeen values through in the same order; many share a type, so a
		/// reordering would still compile and store values in the wrong columns.
		/// </summary>
		public bool AddFunctionNodeItem(string FunNo,string FunName,
			int LinkState,string LinkFile,int DispState,int DispStyle,
			string TreeFont,int TreeFontSize,string TreeStaticColor,string TreeDynamicColor,
			string Ws_WebID,int OrderId,int IsNavMenu,string TreeNo_PWBS,string TreeNo_WBS,int FunType, string ParamCollection)
		{
			return fun.AddFunctionNodeItem(FunNo,FunName,LinkState,LinkFile,
				DispState,DispStyle,TreeFont,TreeFontSize,TreeStaticColor,TreeDynamicColor,Ws_WebID,OrderId,IsNavMenu,TreeNo_PWBS,TreeNo_WBS,FunType,ParamCollection);
		}

		/// <summary>
		/// Any exception from the update becomes false, so callers get the same result for a thrown
		/// error as for a reported failure.
		/// </summary>
		public bool UpdateFunctionNodeItem(DataRow dr)
		{	
			bool isSuccess=false;
			try
			{
				isSuccess= fun.UpdateFunctionNodeItem(dr);
			}
			catch
			{
				isSuccess=false;
			}
			return isSuccess;
		}

		public bool UpdateFunctionNodeItem(FunNode funNode)
		{
	
			bool isSuccess=false;
			try
			{
				isSuccess=fun.UpdateFunctionNodeItem(funNode);
			}
			catch
			{
				isSuccess=false;
			}
			return isSuccess; 
		}

		/// <summary>
		/// Unlike the add overload, takes no tree numbers and passes fifteen values, so this path
		/// cannot move a node in the tree.
		/// </summary>
		public bool UpdateFunctionNodeItem(string FunNo,string FunName,
			int LinkState,string LinkFile,int DispState,int DispStyle,
			string TreeFont,int TreeFontSize,string TreeStaticColor,string TreeDynamicColor,
			string Ws_WebID,int OrderId,int IsNavMenu,int FunType,string ParamCollection)
		{
			try
			{		
				return fun.UpdateFunctionNodeItem(FunNo,FunName,LinkState,LinkFile,
					DispState,DispStyle,TreeFont,TreeFontSize,TreeStaticColor,TreeDynamicColor,Ws_WebID,OrderId,IsNavMenu,FunType,ParamCollection);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// An exception partway through gives false, and the caller cannot tell how many rows were
		/// already handled.
		/// </summary>
		public bool BatchUpdateFunctionNode(DataTable dt)
		{
			bool isSuccess=false;
			try
			{
				isSuccess=fun.BatchUpdateFunctionNode(dt);
			}
			catch
			{
				isSuccess=false;
			}
			return isSuccess;
		}

		public bool DeleteFunctionNodeItem(string funID)
		{
			return fun.DeleteFunctionNodeItem(funID);
		}

		/// <summary>
		/// Returns null rather than throwing when the read fails, so callers must check for null
		/// before reading Tables.
		/// </summary>
		public DataSet GetFullFunctionNode()
		{	
			try
			{
				return fun.GetFullFunctionNode();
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
				return fun.GetFullFunctionNode(WedID);
			}
			catch
			{
				return null;
			}

		}
		/// <summary>
		/// The empty table made here is always replaced, by fun's result or by null on an
		/// exception.
		/// </summary>
		public DataTable GetRolesOfFunctionNodeByID(string FunctionNodeID)
		{
			DataTable dt=new DataTable();
			try
			{
				dt=fun.GetRolesOfFunctionNodeByID(FunctionNodeID);
			}
			catch
			{
				dt=null;
			}
			return dt;
		}

		#endregion

		#region 权限管理类
		/// <summary>
		/// Created with the helper; none of the purview methods below catch exceptions, so failures
		/// from it reach the caller.
		/// </summary>
		private FenbevoAuthorizeManage authorize=new FenbevoAuthorizeManage();
		public bool AddPurviewItem(string funNo,string roleID,string funLimit,int deptLimit,int isDealOwen)
		{
			return authorize.AddPurviewItem(funNo,roleID,funLimit,deptLimit,isDealOwen);
		}

		public bool AddPurviewItem(FenbevoRoleFunctionNodeLink roleFunctionNodeLink)
		{	
			return authorize.AddPurviewItem(roleFunctionNodeLink);
		}

        public bool UpdatePurviewItem(string funNo, string roleID, string funLimit, int deptLimit, int isDealOwen)
		{
			return authorize.UpdatePurviewItem(funNo,roleID,funLimit,deptLimit,isDealOwen);
		}

		public bool UpdatePurviewItem(FenbevoRoleFunctionNodeLink roleFunctionNodeLink)
		{
			return authorize.UpdatePurviewItem(roleFunctionNodeLink);
		}

		public bool DeletePurviewItem(FenbevoRoleFunctionNodeLink roleFunctionNodeLink)
		{
			return authorize.DeletePurviewItem(roleFunctionNodeLink);
		}

		public bool DeletePurviewItem(string funNo,string roleID,int deptLimit)
		{
			return authorize.DeletePurviewItem(funNo,roleID,deptLimit);
		}

		/// <summary>
		/// funLimit and isDealOwen are forwarded by ref, so whatever the lookup writes into them
		/// lands in the caller's variables, and the bool is returned as the lookup result.
		/// </summary>
		public bool GetPurviewItem(string funNo, string roleID, int deptLimit, ref string funLimit, ref string isDealOwen)
		{
			return authorize.GetPurviewItem(funNo, roleID, deptLimit, ref funLimit, ref isDealOwen);
		}
		#endregion
	}
}
