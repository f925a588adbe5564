/*
 * Reads and writes department records in T_E_Sys_Department, and reads related role, type and
 * headship tables, through DAC with the connection string from Utility. The methods that run SQL
 * build parameterised commands from a PartyGroup or from separate arguments. Writes return true
 * when the command runs and false on any exception. Readers fill a DataSet under the table name
 * tb1, or map rows into PartyGroup objects, and return null on any exception. Deletion is logical:
 * the department row gets IsDel=1 rather than being removed. CreateParameter is the shared helper
 * that turns a name and a value into an IDataParameter.
 */
namespace SYVIZA.Permission
{
	using SYVIZA.DB;
	using System;
	using System.Collections;
	using System.Data;
	using System.Data.SqlClient;
	/// <summary>
	/// 描述部门、工程团队、项目部等项目参与方的组织机构管理对象类
	/// </summary>
	internal class PartyGroupDao
	{
		/// <summary>
		/// 增加参与方对象记录
		/// </summary>
		/// <param name="dr"></param>
		/// <returns></returns>
		public bool AddPartyGroupItem(DataRow dr)
		{
			bool bFlag = false;
			try
			{
				bFlag = true;
			}
			catch
			{
				bFlag = false;
			}
			return bFlag;
		}
		/// <summary>
		/// 增加参与方对象记录
		/// </summary>
		/// <param name="ds"></param>
		/// <returns></returns>
		public bool AddPartyGroupItem(DataSet ds)
		{
			bool bFlag = false;
			try
			{
				bFlag = true;
			}
			catch
			{
				bFlag = false;
			}
			return bFlag;
		}
		/// <summary>
		/// 增加部门信息记录
		/// </summary>
		/// <param name="partyGroup">参与方对象</param>
		/// <returns>判断插入是否成功,true为成功,false为失败</returns>
		public bool AddPartyGroupItem(PartyGroup partyGroup)
		{
			// Inserts the department exactly as given, including its ID; each null property, a
			// missing Type among them, is sent as SQL NULL through CreateParameter.
			bool bFlag = false;
			try
			{
				string sqlCmd;
				sqlCmd = "INSERT INTO T_E_Sys_Department(DeptID,DT_WBS,DT_PWBS,DeptCode,DeptName,DeptType,DeptFlag,DeptDuty,DeptState,Remark,IsDel) "+
							"VALUES (@DeptID,@DT_WBS,@DT_PWBS,@DeptCode,@DeptName,@DeptType,@DeptFlag,@DeptDuty,@DeptState,@Remark,@IsDel)";
				// Only the Type's ID is stored in DeptType, and Description goes to the Remark
				// column.
				IDataParameter[] paras = new IDataParameter[]
				{
					CreateParameter("@DeptID", partyGroup.ID),
					CreateParameter("@DT_WBS", partyGroup.WBS),
					CreateParameter("@DT_PWBS", partyGroup.PWBS),
					CreateParameter("@DeptCode", partyGroup.Code),
					CreateParameter("@DeptName", partyGroup.Name),
					CreateParameter("@DeptType", partyGroup.Type == null ? null : partyGroup.Type.ID),
					CreateParameter("@DeptFlag", partyGroup.Flag),
					CreateParameter("@DeptDuty", partyGroup.Duty),
					CreateParameter("@DeptState", partyGroup.State),
					CreateParameter("@Remark", partyGroup.Description),
					CreateParameter("@IsDel", partyGroup.IsDel)
				};
				// True means the command ran without throwing; the number of affected rows is not
				// checked.
				DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, sqlCmd, paras);
				bFlag = true;
			}
			catch
			{
				bFlag = false;
			}
			return bFlag;
		}
		/// <summary>
		/// 增加部门信息记录
		/// </summary>
		/// <param name="name">部门名称</param>
		/// <param name="code">部门编码</param>
		/// <param name="type">部门类型</param>
		/// <param name="flag">部门标识</param>
		/// <param name="duty">部门职责</param>
		/// <param name="state">部门状态</param>
		/// <param name="remark">备注</param>
		/// <param name="pwbs">父WBS编码</param>
		/// <param name="wbs">公司WBS编码</param>
		/// <param name="description">项目参与方描述</param>
		/// <returns></returns>
		public bool AddPartyGroupItem(string name, string code, int type, int flag, string duty, int state, string remark, string pwbs, string wbs, int isDel,string description) 
		{
			try
			{
                string guid;
				// A new GUID string becomes DeptID, so each call inserts a fresh department; the
				// generated id is not returned to the caller.
				guid = System.Guid.NewGuid().ToString();
				string sqlCmd = "";
				sqlCmd = "INSERT INTO T_E_Sys_Department(DeptID,DT_WBS,DT_PWBS,DeptCode,DeptName,DeptType,DeptFlag,DeptDuty,DeptState,Remark,IsDel) " +
					"VALUES (@DeptID,@DT_WBS,@DT_PWBS,@DeptCode,@DeptName,@DeptType,@DeptFlag,@DeptDuty,@DeptState,@Remark,@IsDel)";
				// The int arguments flag, state and isDel are sent as numbers, while the
				// PartyGroup overload sends strings for the same columns.
				IDataParameter[] paras = new IDataParameter[]
				{
					CreateParameter("@DeptID", guid),
					CreateParameter("@DT_WBS", wbs),
					CreateParameter("@DT_PWBS", pwbs),
					CreateParameter("@DeptCode", code),
					CreateParameter("@DeptName", name),
					CreateParameter("@DeptType", type),
					CreateParameter("@DeptFlag", flag),
					CreateParameter("@DeptDuty", duty),
					CreateParameter("@DeptState", state),
					CreateParameter("@Remark", description),
					CreateParameter("@IsDel", isDel)
				};
				DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, sqlCmd, paras);
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// 更新对象记录
		/// </summary>
		/// <param name="dr"></param>
		/// <returns></returns>
		public bool UpdatePartyGroupItem(DataRow dr)
		{
			bool bFlag = false;
			try
			{
				bFlag = true;
			}
			catch
			{
				bFlag = false;
			}
			return bFlag;
		}
		/// <summary>
		/// 更新对象记录
		/// </summary>
		/// <param name="ds"></param>
		/// <returns></returns>
		public bool UpdatePartyGroupItem(DataSet ds)
		{
			bool bFlag = false;
			try
			{
				bFlag = true;
			}
			catch
			{
				bFlag = false;
			}
			return bFlag;
		}
		/// <summary>
		/// 更新部门记录
		/// </summary>
		/// <param name="partyGroup">参与方对象</param>
		/// <returns>判断是否更新成功,true为成功,false为失败</returns>
		public bool UpdatePartyGroupItem(PartyGroup partyGroup)
		{
			// Updates the row whose DeptID equals partyGroup.ID; IsDel is not in the SET list, so
			// a logically deleted department stays deleted.
			try
			{
				string sqlCmd;
				sqlCmd = "UPDATE T_E_Sys_Department SET DT_WBS = @DT_WBS,DT_PWBS = @DT_PWBS,DeptCode = @DeptCode,DeptName = " +
					"@DeptName,DeptType = @DeptType,DeptFlag = @DeptFlag,DeptDuty = @DeptDuty,DeptState = @DeptState,Remark = " +
					"@Remark WHERE DeptID = @DeptID";
				IDataParameter[] paras = new IDataParameter[]
				{
					CreateParameter("@DT_WBS", partyGroup.WBS),
					CreateParameter("@DT_PWBS", partyGroup.PWBS),
					CreateParameter("@DeptCode", partyGroup.Code),
					CreateParameter("@DeptName", partyGroup.Name),
					CreateParameter("@DeptType", partyGroup.Type == null ? null : partyGroup.Type.ID),
					CreateParameter("@DeptFlag", partyGroup.Flag),
					CreateParameter("@DeptDuty", partyGroup.Duty),
					CreateParameter("@DeptState", partyGroup.State),
					CreateParameter("@Remark", partyGroup.Description),
					CreateParameter("@DeptID", partyGroup.ID)
				};
				// If no row has that DeptID, the command affects nothing and the method still
				// returns true.
				DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, sqlCmd, paras);
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// 更新部门信息记录
		/// </summary>
		/// <param name="id">部门ID</param>
		/// <param name="name">部门名称</param>
		/// <param name="code">部门编码</param>
		/// <param name="type">部门类型</param>
		/// <param name="duty">部门职责</param>
		/// <param name="state">部门状态</param>
		/// <param name="pwbs">父WBS编码</param>
		/// <param name="wbs">公司WBS编码</param>
		/// <param name="description">项目参与方描述</param>
		/// <returns></returns>
		public bool UpdatePartyGroupItem(string id, string name, string code, int type, int flag, string duty, int state, string pwbs, string wbs,string description)
		{
			// Runs the same statement as the PartyGroup overload, fed from separate arguments; as
			// there, IsDel is left as it is and a missing DeptID still yields true.
			try
			{
				string sqlCmd;
				sqlCmd = "UPDATE T_E_Sys_Department SET DT_WBS = @DT_WBS,DT_PWBS = @DT_PWBS,DeptCode = @DeptCode,DeptName = " +
					"@DeptName,DeptType = @DeptType,DeptFlag = @DeptFlag,DeptDuty = @DeptDuty,DeptState = @DeptState,Remark = " +
					"@Remark WHERE DeptID = @DeptID";
				IDataParameter[] paras = new IDataParameter[]
				{
					CreateParameter("@DT_WBS", wbs),
					CreateParameter("@DT_PWBS", pwbs),
					CreateParameter("@DeptCode", code),
					CreateParameter("@DeptName", name),
					CreateParameter("@DeptType", type),
					CreateParameter("@DeptFlag", flag),
					CreateParameter("@DeptDuty", duty),
					CreateParameter("@DeptState", state),
					CreateParameter("@Remark", description),
					CreateParameter("@DeptID", id)
				};
				DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, sqlCmd, paras);
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// 删除部门记录(逻辑删除)
		/// </summary>
		/// <param name="groupID">部门ID</param>
		/// <returns>判断是否删除成功,true为成功,false为失败</returns>
		public bool DeletePartyGroupItem(string groupID)
		{
			// Logical delete: the department row stays and only IsDel becomes 1, while its roles
			// and role links are left in place, unlike DeleteDepartmentBusinessObject.
			bool bFlag = false;
			try
			{
				string sqlCmd;
				sqlCmd = "UPDATE T_E_Sys_Department SET IsDel=1 WHERE DeptID=@DeptID";
				IDataParameter[] paras = new IDataParameter[] { CreateParameter("@DeptID", groupID) };
				DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, sqlCmd, paras);
				bFlag = true;
			}
			catch
			{
				bFlag = false;
			}
			return bFlag;
		}
		/// <summary>
		/// 删除部门记录，同时删除与部门关联的角色、用户
		/// </summary>
		/// <param name="DeptID">部门ID</param>
		/// <returns>判断是否删除成功,true为成功,false为失败</returns>
		public bool DeleteDepartmentBusinessObject(string DeptID)
		{
			bool bFlag = false;
			try
			{
				//参与方、子部门、角色、相关用户
				string sqlCmd = "";
				// Builds one T-SQL batch, ending each statement with a carriage return, and runs
				// it with a single ExecuteNonQuery that binds @DeptID.
				sqlCmd += "DECLARE @DepartmentID as varchar(50)" + System.Convert.ToChar(13);
				sqlCmd += "DECLARE @DepartmentRole TABLE(RoleID varchar(50))" + System.Convert.ToChar(13);
			
				//查找该部门下的角色
				sqlCmd += "SET @DepartmentID = @DeptID" + System.Convert.ToChar(13);
				// The department's role ids are saved in the @DepartmentRole table variable first,
				// because the T_E_Sys_Dept_Role links are deleted later in the batch and the role
				// deletes after that still need this list. For example, a department with roles R1
				// and R2 yields two ids, and both roles lose their limits, their employee links
				// and their role rows.
				sqlCmd += "INSERT @DepartmentRole SELECT RoleID FROM T_E_Sys_Dept_Role WHERE DeptID=@DepartmentID" + System.Convert.ToChar(13);
                //该部门角色下权限删除
                sqlCmd += "DELETE FROM T_E_Sys_Rolelimit WHERE RoleID IN (SELECT RoleID FROM @DepartmentRole)" + System.Convert.ToChar(13);
				//该部门的角色权限删除
				sqlCmd += "DELETE FROM T_E_Sys_DeptLimit WHERE DeptID=@DepartmentID" + System.Convert.ToChar(13);			
				//部门下的角色下用户权限删除
				sqlCmd += "DELETE FROM T_E_Sys_Role_Employee WHERE RoleID IN (SELECT RoleID FROM @DepartmentRole)" + System.Convert.ToChar(13);			
				//删除相关角色关系
				sqlCmd += "DELETE FROM T_E_Sys_Dept_Role WHERE DeptID=@DepartmentID" + System.Convert.ToChar(13);			
				//删除角色
				sqlCmd += "DELETE FROM T_E_Sys_Role WHERE RoleID IN (SELECT RoleID FROM @DepartmentRole)" + System.Convert.ToChar(13);			

				//删除部门
				sqlCmd += "UPDATE T_E_Sys_Department SET IsDel=1 WHERE DeptID=@DepartmentID" + System.Convert.ToChar(13);			

				IDataParameter[] paras = new IDataParameter[] { CreateParameter("@DeptID", DeptID) };
				DAC.ExecuteNonQuery(Utility.ConnectString, CommandType.Text, sqlCmd, paras);
				bFlag = true;
			}
			catch
			{
				bFlag = false;
			}
			return bFlag;
		}
		/// <summary>
		/// 取出full PartyGroup数据表
		/// </summary>
		/// <returns>填充后的数据表</returns>
		public DataSet GetFullPartyGroupData()
		{
			try
			{
				// Sorting by DT_WBS gives parents before their children when the tree numbers
				// are prefix-based.
				string SelectCmd = "SELECT * FROM T_E_Sys_Department ORDER BY DT_WBS ";
                // The result holds one table named tb1 and includes rows with IsDel=1, since the
                // select has no filter.
                DataSet ds = new DataSet();
                String[] tableNames = new string[] { "tb1" };
                DAC.FillDataSet(Utility.ConnectString, CommandType.Text, SelectCmd, ds, tableNames);
				return ds;
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// Maps every department row, deleted ones included, to a PartyGroup in the order the table
		/// returns them. NULL columns become empty strings through ToString, and Type becomes a new
		/// PartyGroupType that carries only the DeptType value as its ID. No rows gives an empty
		/// list, while an exception gives null.
		/// </summary>
		public ArrayList GetFullPartyGroups()
		{
			ArrayList partyGroups = new ArrayList();
			try
			{
                string SelectCmd = "SELECT * FROM T_E_Sys_Department";
                DataSet ds = new DataSet();
                String[] tableNames = new string[] { "tb1" };
                DAC.FillDataSet(Utility.ConnectString, CommandType.Text, SelectCmd, ds, tableNames);
				foreach(DataRow dr in ds.Tables[0].Rows)
				{
					PartyGroup partyGroup = new PartyGroup();
					partyGroup.ID = dr["DeptID"].ToString();
					partyGroup.WBS = dr["DT_WBS"].ToString();
					partyGroup.PWBS = dr["DT_PWBS"].ToString();
					partyGroup.Code = dr["DeptCode"].ToString();
					partyGroup.Name = dr["DeptName"].ToString();
					partyGroup.Type = new PartyGroupType();
					partyGroup.Type.ID = dr["DeptType"].ToString();
					partyGroup.Flag = dr["DeptFlag"].ToString();
					partyGroup.Duty = dr["DeptDuty"].ToString();
					partyGroup.State = dr["DeptState"].ToString();
					partyGroup.Description = dr["Remark"].ToString();
					partyGroup.IsDel = dr["IsDel"].ToString();
					partyGroups.Add(partyGroup);
				}
				return partyGroups;
			}
			catch
			{
				return null;
			}
		}
		public DataSet GetFullPartyUserByGroupID(string GroupID)
		{
			try
			{
				string SelectCmd = Department.USERSELECTSTR;
                DataSet ds = new DataSet();
                String[] tableNames = new string[] { "tb1" };
                DAC.FillDataSet(Utility.ConnectString, CommandType.Text, SelectCmd, ds, tableNames, CreateParameter("@DeptID", GroupID));
				return ds;
			}
			catch
			{
				return null;
			}
		}		
		public DataSet GetFullPartyRoleByGroupID(string GroupID)
		{
			try
			{
				// Joins each role of the department with its HeadshipID in this department. A role
				// linked to the department more than once gives more than one row.
				String SelectCmd = "SELECT A.*,B.HeadshipID FROM T_E_Sys_Role A,T_E_Sys_Dept_Role B WHERE A.RoleID=B.RoleID AND B.DeptID=@DeptID AND A.RoleID IN (SELECT RoleID FROM T_E_Sys_Dept_Role WHERE DeptID=@DeptID)";
                DataSet ds = new DataSet();
                String[] tableNames = new string[] { "tb1" };
                IDataParameter[] paras = new IDataParameter[] { CreateParameter("@DeptID", GroupID) };
                // The using block disposes the connection once the fill ends, whether it succeeds
                // or throws.
                using (IDbConnection tcon = DAC.CreateConnection(Utility.ConnectString))
                {
                    DAC.FillDataSet(tcon, CommandType.Text, SelectCmd, ds, tableNames, paras);
                }
				return ds;
			}
			catch
			{
				return null;
			}
		}		
		/// <summary>
		/// Returns every department type row, unfiltered, in table tb1, or null on failure.
		/// </summary>
		public DataSet GetFullDepartmentTypeData()
		{
			try
			{
				string SelectCmd = "SELECT * FROM T_E_Sys_DepartmentType";
                DataSet ds = new DataSet();
                String[] tableNames = new string[] { "tb1" };
                DAC.FillDataSet(Utility.ConnectString, CommandType.Text, SelectCmd, ds, tableNames);
				return ds;
			}
			catch
			{
				return null;
			}
		}		
		/// <summary>
		/// Returns every headship row, unfiltered, in table tb1, or null on failure.
		/// </summary>
		public DataSet GetFullHeadshipData()
		{
			try
			{
				String SelectCmd = "SELECT * FROM T_E_Sys_Headship";
                DataSet ds = new DataSet();
                String[] tableNames = new string[] { "tb1" };
                DAC.FillDataSet(Utility.ConnectString, CommandType.Text, SelectCmd, ds, tableNames);
				return ds;
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// Wraps DAC.CreateParameter and maps a null value to DBNull.Value, so that null is written
		/// as SQL NULL; for example, a PartyGroup whose Duty is null writes NULL to DeptDuty.
		/// </summary>
		internal static IDataParameter CreateParameter(string name, object value)
		{
			IDataParameter para = DAC.CreateParameter();
			para.ParameterName = name;
			para.Value = value ?? DBNull.Value;
			return para;
		}
	}
}
