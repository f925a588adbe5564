/*
 * Finds departments linked to roles through T_E_Sys_Dept_Role. The single-ID overload reads rows
 * with a data reader into one PartyGroup. The list overload builds one named parameter per role
 * ID, joins the names into an IN list and fills a DataSet. Each returns null when the query
 * throws.
 */
using System;
using SYVIZA.DB;
using System.Data;
using System.Collections;
namespace SYVIZA.Permission
{
	/// <summary>
	/// RoleHandle ：角色逻辑
	/// </summary>
	public class RoleHandle
	{
		/// <summary>
		/// 根据角色ID 找到所属的部门Id
		/// </summary>
		/// <param name="roleID">角色ID</param>
		public PartyGroup GetDepartmentByRoleID(string roleID)
		{
			PartyGroup partyGroup = new PartyGroup();
			try
			{
				
				string strSql = "SELECT * FROM T_E_Sys_Department WHERE DeptID IN (SELECT DeptID FROM T_E_Sys_Dept_Role WHERE RoleID=@RoleID)";
				IDataParameter paramRoleID = DAC.CreateParameter();
				paramRoleID.ParameterName = "@RoleID";
				paramRoleID.Value = roleID;
				IDataParameter[] parms = DAC.CreateParameterArray(1);
				parms[0] = paramRoleID;
				// The using block closes the reader, and with it the connection, even when a read
				// throws.
				using(IDataReader dr = DAC.ExecuteReader(Utility.ConnectString,System.Data.CommandType.Text,strSql,parms))
				{
					// Each row overwrites ID and Name. With several linked departments the last
					// row read wins, and with none the method returns an unfilled PartyGroup
					// rather than null.
					while(dr.Read())
					{
						string strName = dr["DeptName"].ToString();
						string strID = dr["DeptID"].ToString();
						partyGroup.ID = strID;
						partyGroup.Name = strName;
					}
					dr.Close();
				}

				
				return partyGroup;

			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// 根据角色的ID集合获取部门信息集
		/// </summary>
		/// <param name="strRoleIDs">角色ID集合</param>
		 public System.Data.DataTable  GetDepartmentByRoleID(System.Collections.ArrayList strRoleIDs)
		{
			string strRoleID ="";
			// An empty list gives IN (), which is not valid SQL, so FillDataSet throws and the
			// method returns null. A null list throws here, before the try.
			IDataParameter[] parms = DAC.CreateParameterArray(strRoleIDs.Count);

			for(int i=0;i<strRoleIDs.Count;i++)
			{
				IDataParameter paramRoleID = DAC.CreateParameter();
				paramRoleID.ParameterName = "@RoleID" + i;
				paramRoleID.Value = strRoleIDs[i].ToString();
				parms[i] = paramRoleID;
				// Only placeholder names enter the SQL text, and the values travel as parameters.
				// For three IDs the list reads @RoleID0,@RoleID1,@RoleID2.
				strRoleID +=paramRoleID.ParameterName;
				if(i<strRoleIDs.Count-1)
					strRoleID +=",";
			}

			try
			{
				string strSql = "SELECT * FROM T_E_Sys_Department WHERE DeptID IN (SELECT DeptID FROM T_E_Sys_Dept_Role WHERE RoleID IN ("+ strRoleID +"))";
				System.Data.DataSet ds = new System.Data.DataSet();
				string[] tables = new string[]{"tb1"};
				DAC.FillDataSet(Utility.ConnectString,System.Data.CommandType.Text,strSql,ds,tables,parms);

				return ds.Tables[0];

			}
			catch
			{
				return null;
			}
		}
	}
}
