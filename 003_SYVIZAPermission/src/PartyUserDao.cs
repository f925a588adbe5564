/*
 * Manages user accounts in T_E_Sys_User and reads user and role data for them. The insert and
 * update statements share one parameter builder, UserParameters, which fills named parameters from
 * fourteen values and sets the creation date itself. The SQL text decides which of those
 * parameters are used. Users are identified by UserName throughout. Write methods return a bool
 * and read methods return null on failure; every exception is caught rather than passed on.
 */
using System;
using System.Data;
using System.Collections;

namespace SYVIZA.Permission
{
	internal class PartyUserDao
	{
		// The values go in as parameters, named after the columns they fill.
		private const string USER_VALUES = "@UserName,@LoginPass,@EmployeeID,@isOnline,@ISLock,@RePass,@ISDefault,@CreateDate,@RecentDate,@LockReason,@LoginType,@SignPWD,@LoginIP,@CanMultiLogin,@Remark)";
		/// <summary>
		/// The UserName parameter both sets the column and selects the row, so an update can never
		/// rename a user. CreateDate is absent, so an update keeps the stored creation date.
		/// </summary>
		private const string USER_SET = "UserName = @UserName,LoginPass = @LoginPass,EmployeeID = @EmployeeID,isOnline = @isOnline,ISLock = @ISLock,RePass = @RePass,ISDefault = @ISDefault,RecentDate = @RecentDate," +
			"LockReason = @LockReason,LoginType = @LoginType,SignPWD = @SignPWD,LoginIP = @LoginIP,CanMultiLogin = @CanMultiLogin,Remark = @Remark WHERE UserName = @UserName";

		public PartyUserDao()
		{
		}

		/// <summary>
		/// Parameters are bound by name, so their order here need not match the column lists. The
		/// arguments are typed object so that both the PartyUser properties and the int and string
		/// overload arguments fit.
		/// </summary>
		private static IDataParameter[] UserParameters(object name, object passWord, object employeeID, object isOnline, object isLock, object rePass, object isDefault, object lastDate, object lockReason, object loginType, object signPassword, object loginIP, object canMultiLogin, object description)
		{
			// @CreateDate is always DateTime.Today, a date at midnight, whatever the caller
			// passes. The update text has no @CreateDate placeholder, so there it goes unused.
			return new IDataParameter[]
			{
				PartyGroupDao.CreateParameter("@UserName", name),
				PartyGroupDao.CreateParameter("@LoginPass", passWord),
				PartyGroupDao.CreateParameter("@EmployeeID", employeeID),
				PartyGroupDao.CreateParameter("@isOnline", isOnline),
				PartyGroupDao.CreateParameter("@ISLock", isLock),
				PartyGroupDao.CreateParameter("@RePass", rePass),
				PartyGroupDao.CreateParameter("@ISDefault", isDefault),
				PartyGroupDao.CreateParameter("@CreateDate", System.DateTime.Today),
				PartyGroupDao.CreateParameter("@RecentDate", lastDate),
				PartyGroupDao.CreateParameter("@LockReason", lockReason),
				PartyGroupDao.CreateParameter("@LoginType", loginType),
				PartyGroupDao.CreateParameter("@SignPWD", signPassword),
				PartyGroupDao.CreateParameter("@LoginIP", loginIP),
				PartyGroupDao.CreateParameter("@CanMultiLogin", canMultiLogin),
				PartyGroupDao.CreateParameter("@Remark", description)
			};
		}
		public bool AddPartyUserItem(DataRow dr)
		{
			bool isSuccess=false;
			try
			{
				
				isSuccess=true;
			}
			catch
			{
				isSuccess=false;
			}
			return isSuccess;
		}

		public bool AddPartyUserItem(DataSet ds)
		{
			bool isSuccess=false;
			try
			{
				
				isSuccess=true;
			}
			catch
			{
				isSuccess=false;
			}
			return isSuccess;
		}


		public bool AddPartyUserItem(PartyUser partyUser)
		{
			bool isSuccess=false;
			try
			{
				String commandText = "INSERT INTO T_E_Sys_User(UserName,LoginPass,EmployeeID,isOnline,ISLock,RePass,ISDefault,CreateDate,RecentDate,LockReason,LoginType,SignPWD,LoginIP,CanMultiLogin,Remark) VALUES (";
				// USER_VALUES supplies the placeholders and the closing parenthesis, which
				// complete the fifteen-column VALUES list.
				commandText += USER_VALUES;
				DB.DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text,commandText,UserParameters(partyUser.Name, partyUser.PassWord, partyUser.EmployeeID, partyUser.IsOnline,
					partyUser.IsLock, partyUser.RePass, partyUser.IsDefault, partyUser.LastDate, partyUser.LockReason, partyUser.LoginType,
					partyUser.SignPassword, partyUser.LoginIP, partyUser.CanMultiLogin, partyUser.Description));
				isSuccess=true;
			}
			catch
			{
				isSuccess=false;
			}
			return isSuccess;

		}

		/// <summary>
		/// Performs the same insert as the PartyUser overload but takes each field separately;
		/// employeeID, isOnline, rePass, loginType and signPassword arrive as ints.
		/// </summary>
		public bool AddPartyUserItem(string name, string passWord, int employeeID, int isOnline, string isLock, int rePass, string isDefault, string lastDate, string lockReason, int loginType ,int signPassword, string loginIP , string canMultiLogin, string description)
		{
			try
			{
				string commandText = "INSERT INTO T_E_Sys_User(UserName,LoginPass,EmployeeID,isOnline,ISLock,RePass,ISDefault,CreateDate,RecentDate,LockReason,LoginType,SignPWD,LoginIP,CanMultiLogin,Remark) VALUES (";
				commandText += USER_VALUES;
				DB.DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text,commandText,UserParameters(name, passWord, employeeID, isOnline,
					isLock, rePass, isDefault, lastDate, lockReason, loginType,
					signPassword, loginIP, canMultiLogin, description));
				return true;
			}
			catch
			{
				return false;
			}

		}

		public bool UpdatePartyUserItem(DataRow dr)
		{
			bool isSuccess=false;
			try
			{
				
				isSuccess=true;
			}
			catch
			{
				isSuccess=false;
			}
			return isSuccess;
		}

		public bool UpdatePartyUserItem(DataSet ds)
		{
			bool isSuccess=false;
			try
			{
				
				isSuccess=true;
			}
			catch
			{
				isSuccess=false;
			}
			return isSuccess;
		}


		/// <summary>
		/// Finds the row by partyUser.Name. Returns true even if no user has that name, because the
		/// count of affected rows is not checked.
		/// </summary>
		public bool UpdatePartyUserItem(PartyUser partyUser)
		{
			try
			{
				String commandText = "UPDATE T_E_Sys_User SET " + USER_SET;
				DB.DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, commandText, UserParameters(partyUser.Name, partyUser.PassWord, partyUser.EmployeeID, partyUser.IsOnline,
					partyUser.IsLock, partyUser.RePass, partyUser.IsDefault, partyUser.LastDate, partyUser.LockReason, partyUser.LoginType,
					partyUser.SignPassword, partyUser.LoginIP, partyUser.CanMultiLogin, partyUser.Description));
				return true;
			}
			catch
			{
				return false;
			}
		}
		public bool UpdatePartyUserItem(string name, string passWord, int employeeID, int isOnline, string isLock, int rePass, string isDefault, string lastDate, string lockReason, int loginType ,int signPassword, string loginIP , string canMultiLogin, string description)
		{
			try
			{
				String commandText = "UPDATE T_E_Sys_User SET " + USER_SET;
				DB.DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, commandText, UserParameters(name, passWord, employeeID, isOnline,
					isLock, rePass, isDefault, lastDate, lockReason, loginType,
					signPassword, loginIP, canMultiLogin, description));
				return true;
			}
			catch
			{
				return false;
			}
		}

		public bool DeletePartyUserItem(string userID)
		{
			bool isSuccess=false;		
			try
			{
				// The userID argument is matched against UserName, the same key the update uses.
				string commandText = "DELETE FROM T_E_Sys_User WHERE UserName=@UserName";
				DB.DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text,commandText,new IDataParameter[] { PartyGroupDao.CreateParameter("@UserName", userID) });
				isSuccess=true;
			}
			catch
			{
				isSuccess=false;
			}
			return isSuccess;
		}

		//返回所有用户数据
		public DataSet GetFullPartyUserData()
		{
			try
			{
				// All columns of all users land in a table named tb1. A null return means failure;
				// an empty table means there are no users.
				String commandText = "SELECT * FROM T_E_Sys_User";
				DataSet partyUserDataSet=new DataSet();
				String [] tableNames={"tb1"};
				DB.DAC.FillDataSet(Utility.ConnectString, CommandType.Text,commandText,partyUserDataSet,tableNames);
				return partyUserDataSet;
			}
			catch
			{
				return null;
			}

		}

		public ArrayList GetFullPartyUsers()
		{
			ArrayList partyUsers=new ArrayList();
			try
			{
				String commandText = "SELECT * FROM T_E_Sys_User";
				DataSet partyUserDataSet=new DataSet();
				String [] tableNames={"tb1"};
				DB.DAC.FillDataSet(Utility.ConnectString, CommandType.Text, commandText, partyUserDataSet, tableNames);
				// Only UserName, EmployeeID and LoginPass are copied into each PartyUser, so the
				// other properties keep their defaults. A failure at any point returns null rather
				// than the partly filled list.
				foreach(DataRow dr in partyUserDataSet.Tables[0].Rows)
				{
					PartyUser pu = new PartyUser();
					pu.Name = dr["UserName"].ToString();
					pu.EmployeeID = dr["EmployeeID"].ToString();
					pu.PassWord = dr["LoginPass"].ToString();
					partyUsers.Add(pu);
				}
				return partyUsers;
			}
			catch
			{
				return null;
			}
		}

		public DataSet GetFullPartyUserByUserID(string UserID)
		{
			try
			{
				// The query text comes from Utility.SELECT_USERDATA_COMMAND; the value is bound to
				// @username, which is lowercase, unlike the other methods.
				String commandText = Utility.SELECT_USERDATA_COMMAND;
				DataSet partyUserDataSet=new DataSet();
				String [] tableNames={"tb1"};
				DB.DAC.FillDataSet(Utility.ConnectString, CommandType.Text,commandText,partyUserDataSet,tableNames,PartyGroupDao.CreateParameter("@username", UserID));
				return partyUserDataSet;
			}
			catch
			{
				return null;
			}

		}

		public DataSet GetFullPartyRoleByUserID(string UserID)
		{
			try
			{
				// Goes from UserName to EmployeeID, then to the role IDs linked in
				// T_E_Sys_Role_Employee, then to the role rows. An unknown user, or one with no
				// roles, yields an empty tb1 table.
				String commandText = "SELECT * FROM T_E_Sys_Role WHERE RoleID IN (SELECT RoleID FROM T_E_Sys_Role_Employee WHERE EmployeeID IN (SELECT EmployeeID FROM T_E_Sys_User WHERE UserName=@UserName))" ;
				DataSet partyRoleDataSet=new DataSet();
				String [] tableNames={"tb1"};
				DB.DAC.FillDataSet(Utility.ConnectString, CommandType.Text,commandText,partyRoleDataSet,tableNames,PartyGroupDao.CreateParameter("@UserName", UserID));
				return partyRoleDataSet;
			}
			catch
			{
				return null;
			}

		}

	}
}
