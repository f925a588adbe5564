/*
 * Deletes a role and every row tied to it, using one SQL batch sent as a single command.
 */
using System;
using System.Data;

namespace SYVIZA.Permission
{
	internal class PartyRoleDao
	{
		public PartyRoleDao()
		{
		}

		public bool DeletePartyRoleItem(string RoleID)
		{
			bool isSuccess=false;		
			try
			{
				string commandText = "";
				// The role ID is stored once in a batch variable that all three deletes use.
				// Permission rows and role-employee rows are removed before the role row itself.
				commandText += "DECLARE @DT_ID as varchar(50)" + Convert.ToChar(13);
				commandText += "SET @DT_ID = '" + UpmsHelper.SqlText(RoleID) + "'" + Convert.ToChar(13);
				commandText += "DELETE FROM T_E_Sys_Rolelimit WHERE RoleID=@DT_ID" + Convert.ToChar(13);
				commandText += "DELETE FROM T_E_Sys_Role_Employee WHERE RoleID=@DT_ID" + Convert.ToChar(13);
				commandText += "DELETE FROM T_E_Sys_Role WHERE RoleID=@DT_ID" + Convert.ToChar(13);
				DB.DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text,commandText);
				isSuccess=true;
			}
			catch
			{
				isSuccess=false;
			}
			return isSuccess;
		}

	}
}
