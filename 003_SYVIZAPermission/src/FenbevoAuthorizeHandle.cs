/*
 * Reads and writes role permission rows in T_E_Sys_Rolelimit by building SQL text and running it
 * against Utility.ConnectString. Inserts carry a RoleFunctionID, while updates, deletes and reads
 * find rows by FunNo, RoleID and DeptLimit together. String values go through UpmsHelper.SqlText
 * and are then quoted; integer values are written as bare numbers. Every method catches all
 * exceptions and reports them only as a false return.
 */
using System;
using System.Data;

namespace SYVIZA.Permission
{
	internal class FenbevoAuthorizeHandle
	{
		public bool AddPurviewItem(string funNo,string roleID,string funLimit,int deptLimit,int isDealOwen)
		{
			try
			{
				// A new GUID becomes the row ID, so two calls with the same arguments insert two
				// rows with different RoleFunctionIDs.
				string roleFunctionID = Guid.NewGuid().ToString();
				string commandText = "INSERT INTO T_E_Sys_Rolelimit (RoleFunctionID,FunNo,RoleID,FunLimit,DeptLimit,IsDealOwen) VALUES ('";				
				commandText += roleFunctionID + "','" + UpmsHelper.SqlText(funNo) + "','" + UpmsHelper.SqlText(roleID) + "','";
				// The numeric values go in without quotes; for example, funLimit "1", deptLimit 2
				// and isDealOwen 0 end the statement with '1',2,0).
				commandText += UpmsHelper.SqlText(funLimit) + "'," + deptLimit + "," + isDealOwen + ")";
				DB.DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, commandText);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public bool AddPurviewItem(FenbevoRoleFunctionNodeLink roleFunctionNodeLink)
		{
			try
			{
				// Unlike the other insert, the ID comes from the link object as given, so the
				// caller must supply a unique RoleFunctionID.
				string commandText = "INSERT INTO T_E_Sys_Rolelimit (RoleFunctionID,FunNo,RoleID,FunLimit,DeptLimit,IsDealOwen) VALUES ('";				
				commandText += UpmsHelper.SqlText(roleFunctionNodeLink.RoleFunctionID) + "','" + UpmsHelper.SqlText(roleFunctionNodeLink.FunNo) + "','" + UpmsHelper.SqlText(roleFunctionNodeLink.RoleID) + "','";
				commandText += UpmsHelper.SqlText(roleFunctionNodeLink.FunLimit) + "'," + roleFunctionNodeLink.DeptLimit +  "," + roleFunctionNodeLink.IsDealOwen +")";
				DB.DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, commandText);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public bool UpdatePurviewItem(string funNo,string roleID,string funLimit,int deptLimit, int isDealOwen)
		{
			try
			{
				// Only FunLimit and IsDealOwen change. The three WHERE columns act as the row's
				// identity, so DeptLimit itself cannot be changed here.
				string commandText = "UPDATE T_E_Sys_Rolelimit SET FunLimit ='" + UpmsHelper.SqlText(funLimit) ;
				commandText += "',IsDealOwen =" + isDealOwen ;
				commandText += " WHERE FunNo ='" + UpmsHelper.SqlText(funNo) +  "' AND RoleID ='" + UpmsHelper.SqlText(roleID) + "' AND DeptLimit =" +deptLimit  ;
				DB.DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, commandText);
				// Returns true even when no row matched, because the count of affected rows is not
				// checked.
				return true;
			}
			catch
			{
				return false;
			}
		}

		public bool UpdatePurviewItem(FenbevoRoleFunctionNodeLink roleFunctionNodeLink)
		{
			try
			{
				string commandText = "UPDATE T_E_Sys_Rolelimit SET FunLimit = '" + UpmsHelper.SqlText(roleFunctionNodeLink.FunLimit) +"',IsDealOwen = " + roleFunctionNodeLink.IsDealOwen;
				commandText+= " WHERE FunNo = '" + UpmsHelper.SqlText(roleFunctionNodeLink.FunNo) + "' AND RoleID = '" + UpmsHelper.SqlText(roleFunctionNodeLink.RoleID) + "' AND DeptLimit = " + roleFunctionNodeLink.DeptLimit; 
				DB.DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, commandText);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public bool DeletePurviewItem(FenbevoRoleFunctionNodeLink roleFunctionNodeLink)
		{
			try
			{
				// Removes every row that matches the three-column identity, whatever its
				// RoleFunctionID.
				string commandText = "DELETE FROM T_E_Sys_Rolelimit WHERE FunNo = '" + UpmsHelper.SqlText(roleFunctionNodeLink.FunNo) +"' AND RoleID = '" + UpmsHelper.SqlText(roleFunctionNodeLink.RoleID) + "' AND DeptLimit = " + roleFunctionNodeLink.DeptLimit;
				DB.DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, commandText);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public bool DeletePurviewItem(string funNo,string roleID, int deptLimit)
		{
			try
			{
				string commandText = "DELETE FROM T_E_Sys_Rolelimit WHERE FunNo = '" + UpmsHelper.SqlText(funNo) +"' AND RoleID = '" + UpmsHelper.SqlText(roleID) + "' AND DeptLimit = " + deptLimit;
				DB.DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, commandText);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public bool GetPurviewItem(string funNo,string roleID,int deptLimit, ref string funLimit ,ref string isDealOwen )
		{
			try
			{
				string commandText = "SELECT * FROM T_E_Sys_Rolelimit WHERE FunNo = '" + UpmsHelper.SqlText(funNo) +"' AND RoleID = '" + UpmsHelper.SqlText(roleID) + "' AND DeptLimit = " + deptLimit;
				IDataReader dr = DB.DAC.ExecuteReader(Utility.ConnectString, CommandType.Text, commandText);
				// If several rows match, the last one read wins. If none match, funLimit and
				// isDealOwen keep their incoming values and the method still returns true.
				while(dr.Read())
				{
					funLimit=dr["FunLimit"].ToString();
					isDealOwen=dr["IsDealOwen"].ToString();
				}
				dr.Close();

				return true;
			}
			catch
			{
				return false;
			}
		}

	}
}
