using System;
using System.Data;
using System.Collections;

namespace SYVIZA.Permission
{
	internal class PartyUserDao
	{
		public PartyUserDao()
		{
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
				commandText += "'" + UpmsHelper.SqlText(partyUser.Name) + "',";
				commandText += "'" + UpmsHelper.SqlText(partyUser.PassWord) + "',";
				commandText += "'" + UpmsHelper.SqlText(partyUser.EmployeeID) + "',";
				commandText += partyUser.IsOnline + ",";
				commandText += partyUser.IsLock + ",";
				commandText += partyUser.RePass + ",";
				commandText += partyUser.IsDefault + ",";
				commandText += "'" + System.DateTime.Today + "',";
				commandText += partyUser.LastDate + ",";
				commandText += "'" + UpmsHelper.SqlText(partyUser.LockReason) + "',";
				commandText += partyUser.LoginType + ",";
				commandText += " '" + UpmsHelper.SqlText(partyUser.SignPassword) + "',";
				commandText += "'" + UpmsHelper.SqlText(partyUser.LoginIP) + "',";
				commandText += "'" + UpmsHelper.SqlText(partyUser.CanMultiLogin) + "',";
				commandText += "'" + UpmsHelper.SqlText(partyUser.Description) + "')";
				DB.DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text,commandText);
				isSuccess=true;
			}
			catch
			{
				isSuccess=false;
			}
			return isSuccess;

		}

		public bool AddPartyUserItem(string name, string passWord, int employeeID, int isOnline, string isLock, int rePass, string isDefault, string lastDate, string lockReason, int loginType ,int signPassword, string loginIP , string canMultiLogin, string description)
		{
			try
			{
				string commandText = "INSERT INTO T_E_Sys_User(UserName,LoginPass,EmployeeID,isOnline,ISLock,RePass,ISDefault,CreateDate,RecentDate,LockReason,LoginType,SignPWD,LoginIP,CanMultiLogin,Remark) VALUES (";
				commandText += "'" + UpmsHelper.SqlText(name) + "',";
				commandText += "'" + UpmsHelper.SqlText(passWord) + "',";
				commandText += "'" + employeeID + "',";
				commandText += isOnline + ",";
				commandText += isLock + ",";
				commandText += rePass + ",";
				commandText += isDefault + ",";
				commandText += "'" + System.DateTime.Today + "',";
				commandText += lastDate + ",";
				commandText += "'" + UpmsHelper.SqlText(lockReason) + "',";
				commandText += loginType + ",";
				commandText += " '" + signPassword + "',";
				commandText += "'" + UpmsHelper.SqlText(loginIP) + "',";
				commandText += "'" + UpmsHelper.SqlText(canMultiLogin) + "',";
				commandText += "'" + UpmsHelper.SqlText(description) + "')";
				DB.DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text,commandText);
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


		public bool UpdatePartyUserItem(PartyUser partyUser)
		{
			try
			{
				String commandText = "UPDATE T_E_Sys_User SET UserName = '" + UpmsHelper.SqlText(partyUser.Name) + "',LoginPass = '" + UpmsHelper.SqlText(partyUser.PassWord) + "',EmployeeID = '" + UpmsHelper.SqlText(partyUser.EmployeeID) + "',";
				commandText += "isOnline = " + partyUser.IsOnline + ",ISLock = " + partyUser.IsLock + ",RePass = " + partyUser.RePass + ",ISDefault = " + partyUser.IsDefault + ",RecentDate = " + partyUser.LastDate + ",";
				commandText += "LockReason = '" + UpmsHelper.SqlText(partyUser.LockReason) + "',LoginType = '" + UpmsHelper.SqlText(partyUser.LoginType) + "',SignPWD = '" + UpmsHelper.SqlText(partyUser.SignPassword) + "',LoginIP = '" + UpmsHelper.SqlText(partyUser.LoginIP) + "',CanMultiLogin = '" + UpmsHelper.SqlText(partyUser.CanMultiLogin) + "',Remark = '" + UpmsHelper.SqlText(partyUser.Description) + "'";
				commandText += " WHERE UserName = '" + UpmsHelper.SqlText(partyUser.Name) + "'";
				DB.DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, commandText);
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
				String commandText = "UPDATE T_E_Sys_User SET UserName = '" + UpmsHelper.SqlText(name) + "',LoginPass = '" + UpmsHelper.SqlText(passWord) + "',EmployeeID = '" + employeeID + "',";
				commandText += "isOnline = " + isOnline + ",ISLock = " + isLock + ",RePass = " + rePass + ",ISDefault = " + isDefault + ",RecentDate = " + lastDate + ",";
				commandText += "LockReason = '" + UpmsHelper.SqlText(lockReason) + "',LoginType = '" + loginType + "',SignPWD = '" + signPassword + "',LoginIP = '" + UpmsHelper.SqlText(loginIP) + "',CanMultiLogin = '" + UpmsHelper.SqlText(canMultiLogin) + "',Remark = '" + UpmsHelper.SqlText(description) + "'";
				commandText += " WHERE UserName = '" + UpmsHelper.SqlText(name) + "'";
				DB.DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, commandText);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public bool DeletePartyUserItem(string groupID)
		{
			bool isSuccess=false;		
			try
			{
				string commandText = "UPDATE T_E_Sys_User SET IsDel=0 WHERE DeptID='" + UpmsHelper.SqlText(groupID) + "'";
				DB.DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text,commandText);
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

		public DataSet GetFullPartyRoleByUserID(string UserID)
		{
			try
			{
				String commandText = "SELECT * FROM T_E_Sys_Role WHERE RoleID IN (SELECT RoleID FROM T_E_Sys_Dept_Role WHERE DeptID='" + UpmsHelper.SqlText(UserID) + "')" ;
				DataSet partyRoleDataSet=new DataSet();
				String [] tableNames={"tb1"};
				DB.DAC.FillDataSet(Utility.ConnectString, CommandType.Text,commandText,partyRoleDataSet,tableNames);
				return partyRoleDataSet;
			}
			catch
			{
				return null;
			}

		}

	}
}
