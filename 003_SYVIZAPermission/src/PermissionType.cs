/*
 * Lists permission kinds with explicit integer codes from 1 through 10, so each value stays fixed.
 */
using System.Web;

namespace SYVIZA.Permission
{
    /// <summary>
    ///权限类型
    ///</summary>
    public enum PermissionType
    {
        CanSee = 1,
        CanUse = 2,
        CanRead = 3,
        CanWrite = 4,
        CanEdit = 5,
        CanDelete = 6,
        CanPigeonhole = 7,
        CanControl = 8,
        Leave1 = 9,
        Leave2 = 10,
    }
}
