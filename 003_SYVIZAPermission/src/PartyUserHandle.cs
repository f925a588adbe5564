/*
 * Sits between callers and PartyUserDao, creating a new PartyUserDao on every call and turning any
 * exception into false or null. The add and update overloads pass a DataRow, DataSet, PartyUser or
 * individual values straight through and return the DAO's result. The two ByUserID methods read
 * the first table of the DAO's DataSet and map each row into a PartyUser or PartyRole in an
 * ArrayList. An empty result therefore gives an empty list, while any failure gives null.
 */
using System.Collections;
using System.Data;

namespace SYVIZA.Permission
{
	/// <summary>
	/// PartyUserHandle 的摘要说明。
	/// </summary>
	/// 
	internal class PartyUserHandle
	{
		public bool AddPartyUserItem(DataRow dr)
		{
			bool ret = false;
			
			try
			{
				PartyUserDao partyUserDriver = new PartyUserDao();
				ret = partyUserDriver.AddPartyUserItem(dr);
			}
			catch 
			{
				ret = false;
			}

			return ret;
		}

		public bool AddPartyUserItem(DataSet ds)
		{
			bool ret = false;
			
			try
			{
				PartyUserDao partyUserDriver = new PartyUserDao();
				ret = partyUserDriver.AddPartyUserItem(ds);
			}
			catch 
			{
				ret = false;
			}

			return ret;
		}

		public bool AddPartyUserItem(PartyUser partyUser)
		{
			bool ret = false;
			
			try
			{
				PartyUserDao partyUserDriver = new PartyUserDao();
				ret = partyUserDriver.AddPartyUserItem(partyUser);
			}
			catch 
			{
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// Flags arrive as a mix of int and string, and dates arrive as strings; all are forwarded
		/// unchanged in the same order, with no conversion here.
		/// </summary>
		public bool AddPartyUserItem(string name,
			string passWord,
			int employeeID,
			int isOnline, 
			string isLock, 
			int rePass,
			string isDefault, 
			string lastDate, 
			string lockReason, 
			int loginType,
			int signPassword, 
			string loginIP, 
			string canMultiLogin,
			string description)
		{
			bool ret = false;
			
			try
			{
				PartyUserDao partyUserDriver = new PartyUserDao();
				ret = partyUserDriver.AddPartyUserItem(name, passWord,employeeID,isOnline, 
					isLock,rePass, isDefault, lastDate, lockReason, loginType,
					signPassword, loginIP, canMultiLogin,description);
			}
			catch 
			{
				ret = false;
			}

			return ret;
		}

		public bool UpdatePartyUserItem(DataRow dr)
		{
			bool ret = false;
			
			try
			{
				PartyUserDao partyUserDriver = new PartyUserDao();
				ret = partyUserDriver.UpdatePartyUserItem(dr);
			}
			catch 
			{
				ret = false;
			}

			return ret;
		}

		public bool UpdatePartyUserItem(DataSet ds)
		{
			bool ret = false;
			
			try
			{
				PartyUserDao partyUserDriver = new PartyUserDao();
				ret = partyUserDriver.UpdatePartyUserItem(ds);
			}
			catch 
			{
				ret = false;
			}

			return ret;
		}

		public bool UpdatePartyUserItem(PartyUser partyUser)
		{
			bool ret = false;
			
			try
			{
				PartyUserDao partyUserDriver = new PartyUserDao();
				ret = partyUserDriver.UpdatePartyUserItem(partyUser);
			}
			catch 
			{
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// Takes no user ID; the values go to PartyUserDao exactly as in the add overload.
		/// </summary>
		public bool UpdatePartyUserItem(string name,
			string passWord,
			int employeeID,
			int isOnline, 
			string isLock, 
			int rePass,
			string isDefault, 
			string lastDate, 
			string lockReason, 
			int loginType,
			int signPassword, 
			string loginIP, 
			string canMultiLogin,
			string description)
		{
			bool ret = false;
			
			try
			{
				PartyUserDao partyUserDriver = new PartyUserDao();
				ret = partyUserDriver.UpdatePartyUserItem(name,passWord,employeeID,isOnline,
					isLock,rePass, isDefault, lastDate, lockReason, loginType,
					signPassword, loginIP, canMultiLogin, description);
			}
			catch 
			{
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// false covers both a failed delete reported by the DAO and any exception it throws.
		/// </summary>
		public bool DeletePartyUserItem(string userID)
		{
			bool ret = false;
			
			try
			{
				PartyUserDao partyUserDriver = new PartyUserDao();
				ret = partyUserDriver.DeletePartyUserItem(userID);
			}
			catch 
			{
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// Returns null on failure rather than an empty DataSet.
		/// </summary>
		public DataSet GetFullPartyUserData()
		{
			try
			{
				PartyUserDao partyUserDriver = new PartyUserDao();
				return partyUserDriver.GetFullPartyUserData();
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// As with the DataSet read, a failure gives null, so callers must tell that apart from an
		/// empty list.
		/// </summary>
		public ArrayList GetFullPartyUsers()
		{
			try
			{
				PartyUserDao partyUserDriver = new PartyUserDao();
				return partyUserDriver.GetFullPartyUsers();
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Reads the user's row from GetFullPartyUserByUserID. Only the UserName, EmployeeID and
		/// LoginPass fields are filled.
		/// </summary>
		public ArrayList GetFullPartyUserByUserID(string UserID)
		{
			ArrayList ret = new ArrayList();
            
			try
			{
				PartyUserDao partyUserDriver = new PartyUserDao();
				DataSet ds = partyUserDriver.GetFullPartyUserByUserID(UserID);

				// Only the first table is read; a null DataSet or one with no tables throws, which
				// is caught, and null is returned.
				foreach(DataRow dr in ds.Tables[0].Rows)
				{
					PartyUser pu = new PartyUser();
				    // A DBNull value becomes empty text through ToString, while a missing column
				    // throws and makes the whole call return null.
				    pu.Name = dr["UserName"].ToString();
					pu.EmployeeID = dr["EmployeeID"].ToString();
					pu.PassWord = dr["LoginPass"].ToString();

					ret.Add(pu);
				}
				
				return ret;
			}
			catch
			{
				return null;
			}
		}

		public ArrayList GetFullPartyRoleByUserID(string UserID)
		{
			ArrayList ret = new ArrayList();
            
			try
			{
				PartyUserDao partyUserDriver = new PartyUserDao();
				DataSet ds = partyUserDriver.GetFullPartyRoleByUserID(UserID);

				foreach(DataRow dr in ds.Tables[0].Rows)
				{
					PartyRole pr = new PartyRole();
				    
					pr.ID = dr["RoleID"].ToString();
					pr.Name = dr["RoleName"].ToString();
					// int.Parse throws on empty or non-numeric text, and DBNull becomes "", so one
					// bad RoleState makes the whole call return null instead of skipping that row.
					pr.State = int.Parse(dr["RoleState"].ToString());
					pr.Description = dr["RoleNotes"].ToString();

					ret.Add(pr);
				}
				
				return ret;
			}
			catch
			{
				return null;
			}
		}
	}
}
