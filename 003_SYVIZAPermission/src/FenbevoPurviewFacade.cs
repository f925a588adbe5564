/*
 * Provides static entry points for function-node maintenance and role-to-department lookups. Each
 * method creates a fresh FunctionNodeManage or RoleHandle, forwards its arguments unchanged and
 * returns the result, so no state is kept between calls. The update, batch, read and lookup
 * methods catch every exception and return false or null. The three add overloads and
 * DeleteFunctionNodeItem have no catch, so exceptions from them propagate. For the wrapped
 * methods, a false or null result may mean either a negative answer from the manager or a
 * swallowed exception.
 */
using System.Data;
using System.Collections;
using SYVIZA.DB;

namespace SYVIZA.Permission
{
	/// <summary>
	/// FenbevoPurviewFacade 的摘要说明。
	/// </summary>
	public class FenbevoPurviewFacade
	{
		#region 公共方法
		/// <summary>
		/// 向功能节点表中插入节点
		/// </summary>
		/// <param name="dr">功能节点数据行</param>
		/// <returns>成功返回true失败返回false</returns>
		public static bool AddFunctionNodeItem(DataRow dr)
		{
			// There is no try/catch, so an exception from FunctionNodeManage reaches the caller,
			// unlike the update methods below.
			FunctionNodeManage fun=new FunctionNodeManage();
			return fun.AddFunctionNodeItem(dr);
		}
		/// <summary>
		/// 向功能节点表中插入节点
		/// </summary>
		/// <param name="funNode">功能节点</param>
		/// <returns>成功返回true失败返回false</returns>
		public static bool AddFunctionNodeItem(FunNode funNode)
		{
			FunctionNodeManage fun=new FunctionNodeManage();
			return fun.AddFunctionNodeItem(funNode);
		}
		/// <summary>
		/// 向功能节点表中插入节点
		/// </summary>
		/// <param name="FunNo">节点标识</param>
		/// <param name="FunName">节点名称</param>
		/// <param name="OrderId">在同层节点次序</param>
		public static bool AddFunctionNodeItem(string FunNo,string FunName,
			int LinkState,string LinkFile,int DispState,int DispStyle,
			string TreeFont,int TreeFontSize,string TreeStaticColor,string TreeDynamicColor,
			string Ws_WebID,int OrderId,int IsNavMenu,string TreeNo_PWBS,string TreeNo_WBS,int FunType,string ParamCollection)
		{
			FunctionNodeManage fun=new FunctionNodeManage();
			// The arguments are passed positionally. Swapping two parameters of the same type here
			// or in FunctionNodeManage still compiles but stores values in the wrong fields, so
			// the order must match exactly.
			return fun.AddFunctionNodeItem(FunNo,FunName,LinkState,LinkFile,
				DispState,DispStyle,TreeFont,TreeFontSize,TreeStaticColor,TreeDynamicColor,Ws_WebID,OrderId,IsNavMenu,TreeNo_PWBS,TreeNo_WBS,FunType,ParamCollection);
		}
		/// <summary>
		/// 更新指定功能节点表节点
		/// </summary>
		/// <param name="dr">功能节点数据行</param>
		/// <returns>成功true失败false</returns>
		public static bool UpdateFunctionNodeItem(DataRow dr)
		{
		
			bool isSuccess=false;
			try
			{
				FunctionNodeManage fun=new FunctionNodeManage();
				// Any exception, including one thrown while constructing FunctionNodeManage, is
				// caught below and reported as false.
				isSuccess=fun.UpdateFunctionNodeItem(dr);
			}
			catch
			{
				isSuccess=false;
			}
			return isSuccess;
		}
		/// <summary>
		/// 更新指定功能节点表节点
		/// </summary>
		/// <param name="funNode">功能节点</param>
		/// <returns>成功true失败false</returns>
		public static bool UpdateFunctionNodeItem(FunNode funNode)
		{
			bool isSuccess=false;
			try
			{
				FunctionNodeManage fun=new FunctionNodeManage();
				isSuccess=fun.UpdateFunctionNodeItem(funNode);
			}
			catch
			{
				isSuccess=false;
			}
			return isSuccess;
		}
		/// <summary>
		/// 更新指定功能节点表节点
		/// </summary>
		/// <param name="FunNo">节点标识</param>
		/// <param name="FunName">节点名称</param>
		///<param name="LinkFile">关联文件</param>
		/// <param name="OrderId">在同层节点次序</param>
		public static bool UpdateFunctionNodeItem(string FunNo,string FunName,
			int LinkState,string LinkFile,int DispState,int DispStyle,
			string TreeFont,int TreeFontSize,string TreeStaticColor,string TreeDynamicColor,
			string Ws_WebID,int OrderId,int IsNavMenu,int FunType,string ParamCollection)
		{
			try
			{
				FunctionNodeManage fun=new FunctionNodeManage();
				// Unlike the add overload, this one takes no TreeNo_PWBS or TreeNo_WBS, so those
				// two fields are never passed on an update through this path.
				return fun.UpdateFunctionNodeItem(FunNo,FunName,LinkState,LinkFile,
					DispState,DispStyle,TreeFont,TreeFontSize,TreeStaticColor,TreeDynamicColor,Ws_WebID,OrderId,IsNavMenu,FunType,ParamCollection);
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// 同时更新功能节点表多个节点
		/// </summary>
		/// <param name="dt">功能节点表</param>
		/// <returns>成功返回true失败返回false</returns>
		public static bool BatchUpdateFunctionNode(DataTable dt)
		{
			bool isSuccess=false;
			try
			{
				FunctionNodeManage fun=new FunctionNodeManage();
				// The whole table is handed over in one call; this facade does not look at its
				// rows.
				isSuccess=fun.BatchUpdateFunctionNode(dt);
			}
			catch
			{
				isSuccess=false;
			}
			return isSuccess;
		}
		/// <summary>
		/// 删除指定功能节点表中的节点
		/// </summary>
		/// <param name="funID">节点标识</param>
		/// <returns>成功返回true失败返回false</returns>
		public static bool DeleteFunctionNodeItem(string funID)
		{
			FunctionNodeManage fun=new FunctionNodeManage();
			// There is no catch here, so a failure surfaces as an exception rather than as false.
			return fun.DeleteFunctionNodeItem(funID);
		}
		/// <summary>
		/// 从功能节点表中获得完整的功能节点表的数据集
		/// </summary>
		/// <returns>功能节点表的数据集</returns>
		public static DataSet GetFullFunctionNode()
		{	
			try
			{
				FunctionNodeManage fun=new FunctionNodeManage();
				// Returns null on any exception, so callers must check for null before reading
				// Tables.
				return fun.GetFullFunctionNode();
			}
			catch
			{
				return null;
			}

		}
		/// <summary>
		/// 从功能节点表中获得完整的功能节点表的数据集
		/// </summary>
		/// <returns>功能节点表的数据集</returns>
		public static DataSet GetFullFunctionNode(string WedID)
		{	
			try
			{
				FunctionNodeManage fun=new FunctionNodeManage();
				// Same as the parameterless overload but forwards WedID; null on any exception.
				return fun.GetFullFunctionNode(WedID);
			}
			catch
			{
				return null;
			}

		}
		/// <summary>
		///  获得能访问指定节点的角色。
		/// </summary>
		/// <param name="FunctionNodeID">功能节点ID</param>
		/// <returns>成功返回能访问的DataTable，失败返回null</returns>
		public static DataTable GetRolesOfFunctionNodeByID(string FunctionNodeID)
		{
			DataTable dt=new DataTable();
			try
			{
				FunctionNodeManage fun=new FunctionNodeManage();
				// On success dt becomes whatever the manager returns; on an exception the catch
				// sets it to null.
				dt=fun.GetRolesOfFunctionNodeByID(FunctionNodeID);
			}
			catch
			{
				dt=null;
			}
			return dt;
		}
		/// <summary>
		/// 根据RoleID 获得 DepartmentID
		/// </summary>
		/// <param name="roleID">角色ID</param>
		/// <returns>成功返回部门，失败返回null</returns>
		public static PartyGroup GetDepartmentByRoleID(string roleID)
		{	
			try
			{
				RoleHandle roleHandle=new RoleHandle();
				// A null result can come from an exception caught here; otherwise RoleHandle's
				// result is passed through unchanged.
				return roleHandle.GetDepartmentByRoleID(roleID);
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// 根据RoleID 获得 DepartmentID
		/// </summary>
		/// <param name="strRoleIDs">角色ID列表</param>
		/// <returns>成功返回DataTable，失败返回null</returns>
		public static DataTable GetDepartmentByRoleID(ArrayList strRoleIDs)
		{	
			try
			{
				RoleHandle roleHandle=new RoleHandle();
				// Takes a list of role IDs and returns a DataTable instead of a single PartyGroup,
				// so one call covers several roles.
				return roleHandle.GetDepartmentByRoleID(strRoleIDs);
			}
			catch
			{
				return null;
			}
		}
		#endregion
	}
}
