/*
 * Serves the two user lookups of IpkpmUserManage by creating a new DataManager for each call and
 * returning its DataSet unchanged, with no caching or error handling here.
 */
namespace SYVIZA.Permission
{
	using System.Data;
    using SYVIZA.DB;
    using System.Data.SqlClient;
	/// <summary>
	/// 服务端用户管理实现
	/// </summary>
	internal class FenbevoUserManageHelper : IpkpmUserManage
	{
        public DataSet GetDeptRoleDataByUserName(string userName)
        {
            DataManager uManger = new DataManager();
            return uManger.GetDeptRoleDataByUserName(userName);
        }

        public DataSet GeteEmployeeDataByUserName(string userName)
        {
            DataManager uManger = new DataManager();
            return uManger.GeteEmployeeDataByUserName(userName);
        }
	}
}
