/*
 * Forwards group add, update, delete and read requests to PartyGroupDao, creating a new DAO for
 * each call. Most methods wrap the call in a catch-all: bool methods report any exception as false
 * and most readers return null, so false covers both a DAO refusal and an exception.
 * DeletePartyGroupItem removes the group's roles through PartyRoleHandle before it removes the
 * group row. The user and role readers turn the first table of the DAO's DataSet into PartyUser or
 * PartyRole objects in an ArrayList.
 */
using System.Data;
using System.Collections;
using SYVIZA.DB;
namespace SYVIZA.Permission
{
	/// <summary>
	/// PartyGroupHandle
	/// </summary>
	class PartyGroupHandle
	{
		/// <summary>
		/// AddPartyGroupItem
		/// </summary>
		public bool AddPartyGroupItem(DataRow dr)
		{
			bool result = false;
			try
			{
				PartyGroupDao partyGroupDao = new PartyGroupDao();
				result = partyGroupDao.AddPartyGroupItem(dr);
			}
			catch
			{
				result = false;
			}
			return result;
		}
		/// <summary>
		/// AddPartyGroupItem
		/// </summary>
		public bool AddPartyGroupItem(DataSet ds)
		{
			bool result = false;
			try
			{
				PartyGroupDao partyGroupDao = new PartyGroupDao();
				result = partyGroupDao.AddPartyGroupItem(ds);
			}
			catch
			{
				result = false;
			}
			return result;
		}
		public bool AddPartyGroupItem(PartyGroup partyGroup)
		{
			bool result = false;
			try
			{
				PartyGroupDao partyGroupDao = new PartyGroupDao();
				result = partyGroupDao.AddPartyGroupItem(partyGroup);
			}
			catch
			{
				result = false;
			}
			return result;
		}
		/// <summary>
		/// AddPartyGroupItem
		/// </summary>
		public bool AddPartyGroupItem(string name,string code,int type,int flag,string duty,int state,string remark,string pwbs,string wbs,int isDel,string description)
		{
			bool result = false;
			try
			{
				PartyGroupDao partyGroupDao = new PartyGroupDao();
				// Arguments pass through unchanged and in the same order. This overload takes
				// remark and isDel, which the field-list update overload lacks.
				result = partyGroupDao.AddPartyGroupItem(name,code,type,flag,duty,state,remark,pwbs,wbs,isDel,description);
			}
			catch
			{
				result = false;
			}
			return result;
		}
		/// <summary>
		/// UpdatePartyGroupItem
		/// </summary>
		public bool UpdatePartyGroupItem(DataRow dr)
		{
			bool result = false;
			try
			{
				PartyGroupDao partyGroupDao = new PartyGroupDao();
				result = partyGroupDao.UpdatePartyGroupItem(dr);
			}
			catch
			{
				result = false;
			}
			return result;
		}
		/// <summary>
		/// UpdatePartyGroupItem
		/// </summary>
		public bool UpdatePartyGroupItem(DataSet ds)
		{
			bool result = false;
			try
			{
				PartyGroupDao partyGroupDao = new PartyGroupDao();
				result = partyGroupDao.UpdatePartyGroupItem(ds);
			}
			catch
			{
				result = false;
			}
			return result;
		}
		public bool UpdatePartyGroupItem(PartyGroup partyGroup)
		{
			bool result = false;
			try
			{
				PartyGroupDao partyGroupDao = new PartyGroupDao();
				result = partyGroupDao.UpdatePartyGroupItem(partyGroup);
			}
			catch
			{
				result = false;
			}
			return result;
		}
		/// <summary>
		/// UpdatePartyGroupItem
		/// </summary>
		public bool UpdatePartyGroupItem(string id,string name,string code,int type,int flag,string duty,int state,string pwbs,string wbs,string description)
		{
			bool result = false;
			try
			{
				PartyGroupDao partyGroupDao = new PartyGroupDao();
				// The update names the row by id and carries no remark or isDel, so this overload
				// never sends those values to the DAO.
				result = partyGroupDao.UpdatePartyGroupItem(id,name,code,type,flag,duty,state,pwbs,wbs,description);
			}
			catch
			{
				result = false;
			}
			return result;
		}
		/// <summary>
		/// DeletePartyGroupItem
		/// </summary>
		public bool DeletePartyGroupItem(string groupID)
		{
			bool result = false;
			try
			{
				PartyGroupDao partyGroupDao = new PartyGroupDao();
				// If the role lookup fails it returns null, and partyRoles.Count then throws. The
				// catch below turns that into false, and nothing has been deleted at that point.
				ArrayList partyRoles = this.GetFullPartyRoleByGroupID(groupID);
				for(int i=0;i<partyRoles.Count;i++)
				{
					PartyRole partyRole = (PartyRole)partyRoles[i];
					PartyRoleHandle partyRoleHandle = new PartyRoleHandle();
					// A failed role delete stops the group delete.
					if(!partyRoleHandle.DeletePartyRoleItem(partyRole.ID))
						return false;
				}
				// Reached only after every role delete returned true. Roles deleted before a
				// failing one are not restored when the method returns false.
				result = partyGroupDao.DeletePartyGroupItem(groupID);
			}
			catch
			{
				result = false;
			}
			return result;
		}
		/// <summary>
		/// DeleteDepartmentBusinessObject
		/// </summary>
		public bool DeleteDepartmentBusinessObject(string DeptID)
		{
			bool result = false;
			try
			{
				PartyGroupDao partyGroupDao = new PartyGroupDao();
				result = partyGroupDao.DeleteDepartmentBusinessObject(DeptID);
			}
			catch
			{
				result = false;
			}
			return result;
		}
		/// <summary>
		/// GetFullPartyGroupData
		/// </summary>
		public DataSet GetFullPartyGroupData()
		{
			try
			{
				PartyGroupDao partyGroupDao = new PartyGroupDao();
				return partyGroupDao.GetFullPartyGroupData();
			}
			catch
			{
				// Any exception, including one from creating the DAO, becomes null, so callers
				// must check for null before using the set.
				return null;
			}
		}
		/// <summary>
		/// GetFullPartyGroups
		/// </summary>
		public ArrayList GetFullPartyGroups()
		{
			try
			{
				PartyGroupDao partyGroupDao = new PartyGroupDao();
				return partyGroupDao.GetFullPartyGroups();
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// GetFullPartyUserByGroupID
		/// </summary>
		public ArrayList GetFullPartyUserByGroupID(string GroupID)
		{
			// A group with no users yields this empty list, while an exception yields null.
			ArrayList partyUsers = new ArrayList();
			try
			{
				PartyGroupDao partyGroupDao = new PartyGroupDao();
				DataSet ds = partyGroupDao.GetFullPartyUserByGroupID(GroupID);
				// Only the first table of the returned set is read. If the DAO returns null, the
				// resulting exception also ends in null.
				foreach(DataRow dr in ds.Tables[0].Rows)
				{
					PartyUser partyUser = new PartyUser();
					partyUser.Name = dr["UserName"].ToString();
					partyUser.EmployeeID = dr["EmployeeID"].ToString();
					partyUser.PassWord = dr["LoginPass"].ToString();
					partyUsers.Add(partyUser);
				}
				return partyUsers;
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// GetFullPartyRoleByGroupID
		/// </summary>
		public ArrayList GetFullPartyRoleByGroupID(string GroupID)
		{
			ArrayList partyRoles = new ArrayList();
			try
			{
				PartyGroupDao partyGroupDao = new PartyGroupDao();
				DataSet ds = partyGroupDao.GetFullPartyRoleByGroupID(GroupID);
				foreach(DataRow dr in ds.Tables[0].Rows)
				{
					PartyRole partyRole = new PartyRole();
					partyRole.ID = dr["RoleID"].ToString();
					partyRole.Name = dr["RoleName"].ToString();
					// int.Parse throws on an empty or non-numeric RoleState, including a DBNull
					// that ToString turns into an empty string. The catch then drops every role
					// already built and returns null.
					partyRole.State = int.Parse(dr["RoleState"].ToString());
					partyRole.Description = dr["RoleNotes"].ToString();
					// The HeadshipID column goes into Duty. If the DAO's result lacks that column,
					// the indexer throws and the method returns null.
					partyRole.Duty = dr["HeadshipID"].ToString();
					partyRoles.Add(partyRole);
				}
				return partyRoles;
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// GetFullDepartmentTypeData
		/// </summary>
		public DataSet GetFullDepartmentTypeData()
		{
			// There is no try/catch here, so an exception from the DAO reaches the caller, unlike
			// the readers above.
			PartyGroupDao partyGroupDao = new PartyGroupDao();
			return partyGroupDao.GetFullDepartmentTypeData();
		}
		/// <summary>
		/// GetFullHeadshipData
		/// </summary>
		public DataSet GetFullHeadshipData()
		{
			PartyGroupDao partyGroupDao = new PartyGroupDao();
			return partyGroupDao.GetFullHeadshipData();
		}
	}
}
