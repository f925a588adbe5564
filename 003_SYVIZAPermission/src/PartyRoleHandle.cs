/*
 * Wraps PartyRoleDao's delete of a role by RoleID, creating a new DAO for each call and turning
 * any exception into false.
 */
namespace SYVIZA.Permission
{
	/// <summary>
	/// PartyRoleHandle的摘要说明。
	/// </summary>
	internal class PartyRoleHandle
	{
		/// <summary>
		/// 删除角色记录(物理删除)
		/// </summary>
		/// <param name="RoleID">角色ID</param>
		/// <returns>判断是否删除成功,true为成功,false为失败</returns>
		public bool DeletePartyRoleItem(string RoleID)
		{
			bool bFlag = false;
			try
			{
				PartyRoleDao partyRoleDao = new PartyRoleDao();
				bFlag = partyRoleDao.DeletePartyRoleItem(RoleID);
			}
			catch
			{
				bFlag = false;
			}
			return bFlag;
		}
	}
}
