/*
 * Declares two lookups by user name, each returning a DataSet.
 */
using System.Data;
using System.Web;

namespace SYVIZA.Permission
{
    public interface IpkpmUserManage
    {
        DataSet GetDeptRoleDataByUserName(string userName);

        DataSet GeteEmployeeDataByUserName(string userName);
    }
}
