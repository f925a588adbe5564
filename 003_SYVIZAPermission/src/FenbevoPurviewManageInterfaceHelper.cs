/*
 * Gives public callers the purview and user management interfaces while the implementing classes
 * stay internal, and holds the internal class that forwards purview operations to
 * FenbevoAuthorizeHandle. Each factory call returns a new helper instance, so no state is shared
 * between the objects handed out. FenbevoAuthorizeManage likewise builds a fresh
 * FenbevoAuthorizeHandle on every call and returns its result unchanged, with no exception
 * handling of its own.
 */
using SYVIZA.DB;

namespace SYVIZA.Permission
{
	public class FenbevoPurviewManageInterfaceHelper
	{
		/// <summary>
		/// Callers receive only the interface type, because FenbevoPurviewManageHelper is internal
		/// and cannot be named outside this assembly.
		/// </summary>
		public static IpkpmPurviewManage GetFenbevoPurviewManageInterface()
		{
			return new FenbevoPurviewManageHelper();
		}

        /// <summary>
        /// Like the purview factory, returns a new instance on every call.
        /// </summary>
        public static IpkpmUserManage GetFenbevoUserManageInterface()
        {
            return new FenbevoUserManageHelper();
        }
	}
	/// <summary>
	/// FenbevoAuthorizeManage 的摘要说明。
	/// </summary>
	internal class FenbevoAuthorizeManage
	{
		public bool AddPurviewItem(string funNo, string roleID, string funLimit, int deptLimit, int isDealOwen)
		{
			FenbevoAuthorizeHandle pHandle = new FenbevoAuthorizeHandle();
			return pHandle.AddPurviewItem(funNo, roleID, funLimit, deptLimit, isDealOwen);
		}

		public bool AddPurviewItem(FenbevoRoleFunctionNodeLink roleFunctionNodeLink)
		{
			FenbevoAuthorizeHandle pHandle = new FenbevoAuthorizeHandle();
			return pHandle.AddPurviewItem(roleFunctionNodeLink);
		}

		public bool UpdatePurviewItem(string funNo, string roleID, string funLimit, int deptLimit, int isDealOwen)
		{
			FenbevoAuthorizeHandle pHandle = new FenbevoAuthorizeHandle();
			return pHandle.UpdatePurviewItem(funNo, roleID, funLimit, deptLimit, isDealOwen);
		}

		public bool UpdatePurviewItem(FenbevoRoleFunctionNodeLink roleFunctionNodeLink)
		{
			FenbevoAuthorizeHandle pHandle = new FenbevoAuthorizeHandle();
			return pHandle.UpdatePurviewItem(roleFunctionNodeLink);
		}

		public bool DeletePurviewItem(FenbevoRoleFunctionNodeLink roleFunctionNodeLink)
		{
			FenbevoAuthorizeHandle pHandle = new FenbevoAuthorizeHandle();
			return pHandle.DeletePurviewItem(roleFunctionNodeLink);
		}

		public bool DeletePurviewItem(string funNo, string roleID, int deptLimit)
		{
			FenbevoAuthorizeHandle pHandle = new FenbevoAuthorizeHandle();
			return pHandle.DeletePurviewItem(funNo, roleID, deptLimit);
		}

		public bool GetPurviewItem(string funNo, string roleID, int deptLimit, ref string funLimit, ref string isDealOwen)
		{
			FenbevoAuthorizeHandle pHandle = new FenbevoAuthorizeHandle();
			return pHandle.GetPurviewItem(funNo, roleID, deptLimit, ref funLimit, ref isDealOwen);
		}
	}
}
