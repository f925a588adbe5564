/*
 * Represents one role built from a data row and loads its related records on demand. The
 * constructor copies the ID, name and stop flag. Every loader then opens a connection from ConStr,
 * binds RoleID to the single @RoleId parameter, fills a new typed DataSet from one of the SQL
 * strings below and returns it. Nothing is cached, so each call, and each read of Departmnet,
 * queries the database again. The _Normal and _Del variants differ from the plain ones only by
 * adding IsDel=0 or IsDel=1.
 */
using System;
using System.Data;
using SYVIZA.DB;

namespace SYVIZA.Permission
{
	/// <summary>
	/// 角色实体类
	/// </summary>
	public class Role
	{
		#region 属性
		/// <summary>
		/// 角色是否停用
		/// </summary>
		private bool isStop;
		/// <summary>
		/// 角色ID
		/// </summary>
		private string roleId;
		/// <summary>
		/// 角色名称
		/// </summary>
		private string roleName;
		/// <summary>
		/// 角色所属的部门
		/// </summary>
		public Department Departmnet
		{
			get
			{
				// Runs a database query on every read, so keep the result in a local when it is
				// needed more than once.
				return this.GetDepartment();
			}
		}
		/// <summary>
		/// 角色是否可用状态
		/// </summary>
		public bool IsStop
		{
			get
			{
				return this.isStop;
			}
		}
		/// <summary>
		/// 角色ID
		/// </summary>
		public string RoleID
		{
			get
			{
				return this.roleId;
			}
		}
		/// <summary>
		/// 角色名称
		/// </summary>
		public string RoleName
		{
			get
			{
				return this.roleName;
			}
		}
		#endregion
		/// <summary>
		/// Users are reached through T_E_Sys_Role_Employee: a user belongs to the role when its
		/// EmployeeID is linked to the RoleID, so a role with no linked employees yields an empty
		/// user table.
		/// </summary>
		private string UserSelectStr="select UserName,LoginPass,EmployeeID,isOnline,ISLock,RePass,ISDefault,CreateDate,LockReason,LoginType,SignPWD,Remark,LoginIP,CanMultiLogin,RecentDate from T_E_Sys_User where EmployeeID in (select EmployeeID from T_E_Sys_Role_Employee where RoleID =@RoleId)";

		/// <summary>
		/// Employees linked to the role through T_E_Sys_Role_Employee, with no IsDel filter, so
		/// rows with any IsDel value come back.
		/// </summary>
		private string EmployeeSelectStr="select EmployeeID,EmployeeName,Sex,Birthday,Folk,Marriage,IDcard,Address,City,ZipCode,Degree,TechTitle,Political,Picture,HeadShip,Homephone,Cellphone,Officephone1,Officephone2,EnglishLevel,Speciality,Major,GraduateSchool,Remark,IsDel from T_E_Sys_Employee where EmployeeID in (select EmployeeID  from T_E_Sys_Role_Employee where RoleID=@RoleId)";
		
		/// <summary>
		/// The innermost select matches RoleID against T_E_Sys_Role, so a role ID absent from
		/// T_E_Sys_Role yields no department even if T_E_Sys_Dept_Role links it.
		/// </summary>
		private string DepartmentSelectStr="select DeptID,DT_WBS,DT_PWBS,DeptCode,DeptName,DeptType,DeptFlag,DeptCode,DeptDuty,DeptState,Remark,IsDel from T_E_Sys_Department where DeptID in(select DeptID from T_E_Sys_Dept_Role where RoleID in (select RoleID from T_E_Sys_Role where RoleID=@RoleId))";

		/// <summary>
		/// Only rows with DeptLimit=0 are returned; the next query takes DeptLimit=1, so a limit
		/// row with any other DeptLimit value is returned by neither.
		/// </summary>
		private string Role_LimitSelectStr="select RoleFunctionID,RoleID,IsDealOwen,FunNo,FunLimit,DeptLimit  from T_E_Sys_Rolelimit where RoleID=@RoleId and DeptLimit=0";

		private string Role_LimitWithDepartmentSelectStr="select RoleFunctionID,RoleID,IsDealOwen,FunNo,FunLimit,DeptLimit  from T_E_Sys_Rolelimit where RoleID=@RoleId and DeptLimit=1";

		/// <summary>
		/// Same as EmployeeSelectStr plus IsDel=1. With the IsDel=0 variant below, an employee
		/// whose IsDel is NULL or any other value appears only through the unfiltered query.
		/// </summary>
		private string EmployeeSelectStr_Del="select EmployeeID,EmployeeName,Sex,Birthday,Folk,Marriage,IDcard,Address,City,ZipCode,Degree,TechTitle,Political,Picture,HeadShip,Homephone,Cellphone,Officephone1,Officephone2,EnglishLevel,Speciality,Major,GraduateSchool,Remark,IsDel from T_E_Sys_Employee where IsDel =1 and EmployeeID in (select EmployeeID  from T_E_Sys_Role_Employee where RoleID=@RoleId)";

		private string EmployeeSelectStr_Normal="select EmployeeID,EmployeeName,Sex,Birthday,Folk,Marriage,IDcard,Address,City,ZipCode,Degree,TechTitle,Political,Picture,HeadShip,Homephone,Cellphone,Officephone1,Officephone2,EnglishLevel,Speciality,Major,GraduateSchool,Remark,IsDel from T_E_Sys_Employee where IsDel =0 and EmployeeID in (select EmployeeID  from T_E_Sys_Role_Employee where RoleID=@RoleId)";
		
		/// <summary>
		/// Same as DepartmentSelectStr plus IsDel=1; the next string uses IsDel=0.
		/// </summary>
		private string DepartmentSelectStr_Del="select DeptID,DT_WBS,DT_PWBS,DeptCode,DeptName,DeptType,DeptFlag,DeptCode,DeptDuty,DeptState,Remark,IsDel from T_E_Sys_Department where IsDel=1 and DeptID in(select DeptID from T_E_Sys_Dept_Role where RoleID in (select RoleID from T_E_Sys_Role where RoleID=@RoleId))";

		private string DepartmentSelectStr_Normal="select DeptID,DT_WBS,DT_PWBS,DeptCode,DeptName,DeptType,DeptFlag,DeptCode,DeptDuty,DeptState,Remark,IsDel from T_E_Sys_Department where IsDel=0 and DeptID in(select DeptID from T_E_Sys_Dept_Role where RoleID in (select RoleID from T_E_Sys_Role where RoleID=@RoleId))";

		/// <summary>
		/// Read once, when the Role is created, so a Role keeps the connection string it started
		/// with.
		/// </summary>
		private string ConStr = Utility.ConnectString;

		public Role(DataRow roleDr)
		{
			// A null row leaves RoleID and RoleName null and IsStop false, and every loader then
			// binds null as @RoleId.
			if(roleDr != null)
			{
				// ToString turns a DBNull into an empty string, so a missing ID or name becomes
				// empty rather than null.
				roleId = roleDr["RoleID"].ToString();
				roleName = roleDr["RoleName"].ToString();
				// Convert.ToBoolean accepts a bool, a number (0 is false, anything else true) or
				// the strings True and False. It throws for DBNull, so a row with a NULL RoleState
				// fails construction.
				isStop = Convert.ToBoolean(roleDr["RoleState"]);
			}
		}
		/// <summary>
		/// 获得角色的雇员列表
		/// </summary>
		/// <returns>雇员数据集</returns>
		public EmployeeData GetEmployee()
		{
			System.Data.IDbConnection conn = DB.DAC.CreateConnection(ConStr);
			System.Data.IDataParameter para = DB.DAC.CreateParameter();
			para.ParameterName = "@RoleId";
			para.Value = RoleID;
			System.Data.IDataParameter[] paras = DB.DAC.CreateParameterArray(1);
			paras[0] = para;
			// The table name passed here equals the name EmployeeData gives its table, so the fill
			// targets that typed, keyed table.
			string []tables={"T_E_Sys_Employee"};
			EmployeeData employeeData = new EmployeeData();
			DB.DAC.FillDataSet(conn,System.Data.CommandType.Text,EmployeeSelectStr,employeeData,tables,paras);
			return employeeData;
		}
		/// <summary>
		/// 获得角色的雇员列表
		/// </summary>
		/// <returns>雇员数据集</returns>
		public EmployeeData GetEmployee_Normal()
		{
			System.Data.IDbConnection conn = DB.DAC.CreateConnection(ConStr);
			System.Data.IDataParameter para = DB.DAC.CreateParameter();
			para.ParameterName = "@RoleId";
			para.Value = RoleID;
			System.Data.IDataParameter[] paras = DB.DAC.CreateParameterArray(1);
			paras[0] = para;
			string []tables={"T_E_Sys_Employee"};
			EmployeeData employeeData = new EmployeeData();
			// Same as GetEmployee but limited to rows with IsDel=0.
			DB.DAC.FillDataSet(conn,System.Data.CommandType.Text,EmployeeSelectStr_Normal,employeeData,tables,paras);
			return employeeData;
		}
		/// <summary>
		/// 获得角色的雇员列表
		/// </summary>
		/// <returns>雇员数据集</returns>
		public EmployeeData GetEmployee_Del()
		{
			System.Data.IDbConnection conn = DB.DAC.CreateConnection(ConStr);
			System.Data.IDataParameter para = DB.DAC.CreateParameter();
			para.ParameterName = "@RoleId";
			para.Value = RoleID;
			System.Data.IDataParameter[] paras = DB.DAC.CreateParameterArray(1);
			paras[0] = para;
			string []tables={"T_E_Sys_Employee"};
			EmployeeData employeeData = new EmployeeData();
			// Limited to rows with IsDel=1; together with GetEmployee_Normal it still leaves out
			// rows whose IsDel is NULL.
			DB.DAC.FillDataSet(conn,System.Data.CommandType.Text,EmployeeSelectStr_Del,employeeData,tables,paras);
			return employeeData;
		}
		/// <summary>
		/// 获得角色的权限列表,及对应的部门限制
		/// </summary>
		/// <returns>权限和部门限制数据集</returns>
		public Role_Limit_Data GetRoleLimitWithDepartment()
		{
			System.Data.IDbConnection conn = DB.DAC.CreateConnection(ConStr);
			System.Data.IDataParameter para = DB.DAC.CreateParameter();
			para.ParameterName = "@RoleId";
			para.Value = RoleID;
			System.Data.IDataParameter[] paras = DB.DAC.CreateParameterArray(1);
			paras[0] = para;
			string []tables={"T_E_Sys_Rolelimit"};
			Role_Limit_Data role_data = new Role_Limit_Data();
			// Fills only DeptLimit=1 rows. GetRoleLimit fills the DeptLimit=0 rows into a separate
			// Role_Limit_Data, so a caller wanting both must call both.
			DB.DAC.FillDataSet(conn,System.Data.CommandType.Text,Role_LimitWithDepartmentSelectStr,role_data,tables,paras);
			return role_data;
		}
		/// <summary>
		/// 获得角色的权限列表
		/// </summary>
		/// <returns>权限数据集</returns>
		public Role_Limit_Data GetRoleLimit()
		{
			System.Data.IDbConnection conn = DB.DAC.CreateConnection(ConStr);
			System.Data.IDataParameter para = DB.DAC.CreateParameter();
			para.ParameterName = "@RoleId";
			para.Value = RoleID;
			System.Data.IDataParameter[] paras = DB.DAC.CreateParameterArray(1);
			paras[0] = para;
			string []tables={"T_E_Sys_Rolelimit"};
			Role_Limit_Data role_data = new Role_Limit_Data();
			DB.DAC.FillDataSet(conn,System.Data.CommandType.Text,Role_LimitSelectStr,role_data,tables,paras);
			return role_data;
		}	
		/// <summary>
		/// 获得角色的用户列表
		/// </summary>
		/// <returns>用户数据集</returns>
		public UserData GetUser()
		{
			System.Data.IDbConnection conn = DB.DAC.CreateConnection(ConStr);
			System.Data.IDataParameter para = DB.DAC.CreateParameter();
			para.ParameterName = "@RoleId";
			para.Value = RoleID;
			System.Data.IDataParameter[] paras = DB.DAC.CreateParameterArray(1);
			paras[0] = para;
			string []tables={"T_E_Sys_User"};
			UserData userData = new UserData();
			// With several linked employees, every user row of each of them is returned in one
			// UserData.
			DB.DAC.FillDataSet(conn,System.Data.CommandType.Text,UserSelectStr,userData,tables,paras);
			return userData;
		}
		/// <summary>
		/// 获得角色的部门
		/// </summary>
		private Department GetDepartment()
		{
			
			System.Data.IDbConnection conn = DB.DAC.CreateConnection(ConStr);
			System.Data.IDataParameter para = DB.DAC.CreateParameter();
			para.ParameterName = "@RoleId";
			para.Value = RoleID;
			System.Data.IDataParameter[] paras = DB.DAC.CreateParameterArray(1);
			paras[0] = para;
			string []tables={"T_E_Sys_Department"};
			DepartmentData departmentData = new DepartmentData();
			// DepartmentData keys its table on DeptID, so each department appears once in the
			// filled table.
			DB.DAC.FillDataSet(conn,System.Data.CommandType.Text,DepartmentSelectStr,departmentData,tables,paras);
			// With several linked departments only the first row is used. With none, an empty
			// Department is returned rather than null, so callers never receive a null reference.
			if(departmentData.Tables["T_E_Sys_Department"].Rows.Count>0)
				return new Department(departmentData.Tables["T_E_Sys_Department"].Rows[0]);
			else
				return new Department();
		}
		/// <summary>
		/// Same lookup as GetDepartment restricted to IsDel=1, with the same first-row and
		/// empty-Department outcomes.
		/// </summary>
		private Department GetDepartment_Del()
		{
			
			System.Data.IDbConnection conn = DB.DAC.CreateConnection(ConStr);
			System.Data.IDataParameter para = DB.DAC.CreateParameter();
			para.ParameterName = "@RoleId";
			para.Value = RoleID;
			System.Data.IDataParameter[] paras = DB.DAC.CreateParameterArray(1);
			paras[0] = para;
			string []tables={"T_E_Sys_Department"};
			DepartmentData departmentData = new DepartmentData();
			DB.DAC.FillDataSet(conn,System.Data.CommandType.Text,DepartmentSelectStr_Del,departmentData,tables,paras);
			if(departmentData.Tables["T_E_Sys_Department"].Rows.Count>0)
				return new Department(departmentData.Tables["T_E_Sys_Department"].Rows[0]);
			else
				return new Department();
		}
		/// <summary>
		/// Same lookup as GetDepartment restricted to IsDel=0, again returning the first row or an
		/// empty Department.
		/// </summary>
		private Department GetDepartment_Normal()
		{
			
			System.Data.IDbConnection conn = DB.DAC.CreateConnection(ConStr);
			System.Data.IDataParameter para = DB.DAC.CreateParameter();
			para.ParameterName = "@RoleId";
			para.Value = RoleID;
			System.Data.IDataParameter[] paras = DB.DAC.CreateParameterArray(1);
			paras[0] = para;
			string []tables={"T_E_Sys_Department"};
			DepartmentData departmentData = new DepartmentData();
			DB.DAC.FillDataSet(conn,System.Data.CommandType.Text,DepartmentSelectStr_Normal,departmentData,tables,paras);
			if(departmentData.Tables["T_E_Sys_Department"].Rows.Count>0)
				return new Department(departmentData.Tables["T_E_Sys_Department"].Rows[0]);
			else
				return new Department();
		}
	}

}
