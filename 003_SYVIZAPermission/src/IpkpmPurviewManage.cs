using System.Data;
using System.Web;

namespace SYVIZA.Permission
{
    public interface IpkpmPurviewManage
    {
        #region 功能节点管理领域

        #region 新增功能节点
        /// <summary>
        /// 新增功能节点
        /// </summary>
        bool AddFunctionNodeItem(DataRow dr);

        /// <summary>
        /// 新增功能节点
        /// </summary>
        /// <param name="funNode">功能节点</param>
        bool AddFunctionNodeItem(FunNode funNode);

        
        /// <summary>
        /// 新增功能节点
        /// </summary>
        bool AddFunctionNodeItem(string FunNo, string FunName, int LinkState, string LinkFile, int DispState, int DispStyle, string TreeFont, int TreeFontSize, string TreeStaticColor, string TreeDynamicColor, string Ws_WebID, int OrderId, int IsNavMenu, string TreeNo_PWBS, string TreeNo_WBS, int FunType, string ParamCollection);

        #endregion

        #region 更新功能节点

        #region 根据DataRow更新功能节点

        /// <summary>
        /// 根据DataRow更新功能节点
        /// </summary>
        bool UpdateFunctionNodeItem(DataRow dr);

        /// <summary>
        /// 根据功能节点更新功能节点
        /// </summary>
        /// <param name="funNode">功能节点</param>
        bool UpdateFunctionNodeItem(FunNode funNode);

        /// <summary>
        /// 根据功能节点更新功能节点
        /// </summary>
        bool UpdateFunctionNodeItem(string FunNo, string FunName, int LinkState, string LinkFile, int DispState, int DispStyle, string TreeFont, int TreeFontSize, string TreeStaticColor, string TreeDynamicColor, string Ws_WebID, int OrderId, int IsNavMenu, int FunType, string ParamCollection);

        /// <summary>
        /// 批量更新功能节点
        /// </summary>
        /// <param name="dt">功能节点数据</param>
        bool BatchUpdateFunctionNode(DataTable dt);
        #endregion

        #endregion

        #region 根据ID删除功能节点

        /// <summary>
        /// 根据ID删除功能节点
        /// </summary>
        /// <param name="funID">功能节点ID</param>
        bool DeleteFunctionNodeItem(string funID);

        #endregion

        #region 获得功能节点数据

        /// <summary>
        /// 获得全部功能节点数据
        /// </summary>
        DataSet GetFullFunctionNode();

        /// <summary>
        /// 根据WebID获取功能节点
        /// </summary>
        /// <param name="WedID">WedID</param>
        DataSet GetFullFunctionNode(string WedID);

        /// <summary>
        /// 根据功能节点ID获取RoleName数据
        /// </summary>
        DataTable GetRolesOfFunctionNodeByID(string FunctionNodeID);

        #endregion

        #endregion

        #region 权限功能

        /// <summary>
        /// 增加权限数据
        /// </summary>
        /// <param name="funNo">功能节点</param>
        /// <param name="roleID">角色ID</param>
        /// <param name="funLimit">权限吗</param>
        /// <param name="deptLimit">部门权限</param>
        /// <param name="isDealOwen">是否自己处理</param>
        bool AddPurviewItem(string funNo, string roleID, string funLimit, int deptLimit, int isDealOwen);

        /// <summary>
        /// 增加权限数据
        /// </summary>
        /// <param name="roleFunctionNodeLink">角色功能关联类</param>
        bool AddPurviewItem(FenbevoRoleFunctionNodeLink roleFunctionNodeLink);

        /// <summary>
        /// 更新权限数据
        /// </summary>
        /// <param name="funNo">功能节点</param>
        /// <param name="roleID">角色ID</param>
        /// <param name="funLimit">权限吗</param>
        /// <param name="deptLimit">部门权限</param>
        /// <param name="isDealOwen">是否自己处理</param>
        bool UpdatePurviewItem(string funNo, string roleID, string funLimit, int deptLimit, int isDealOwen);

        /// <summary>
        /// 更新权限数据
        /// </summary>
        /// <param name="roleFunctionNodeLink">角色功能关联类</param>
        bool UpdatePurviewItem(FenbevoRoleFunctionNodeLink roleFunctionNodeLink);

        /// <summary>
        /// 删除一条权限
        /// </summary>
        /// <param name="roleFunctionNodeLink">角色功能关联类</param>
        bool DeletePurviewItem(FenbevoRoleFunctionNodeLink roleFunctionNodeLink);

        /// <summary>
        /// 删除一条权限
        /// </summary>
        /// <param name="funNo">功能节点</param>
        /// <param name="roleID">角色ID</param>
        /// <param name="deptLimit">部门权限</param>
        bool DeletePurviewItem(string funNo, string roleID, int deptLimit);

        /// <summary>
        /// 获得权限并返回处理情况
        /// </summary>
        /// <param name="funNo">功能节点</param>
        /// <param name="roleID">角色ID</param>
        /// <param name="deptLimit">部门权限</param>
        /// <param name="funLimit">权限吗</param>
        /// <param name="isDealOwen">是否自己处理</param>
        bool GetPurviewItem(string funNo, string roleID, int deptLimit, ref string funLimit, ref string isDealOwen);
        #endregion

    }
}
