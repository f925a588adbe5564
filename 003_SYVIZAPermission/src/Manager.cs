/*
 * Loads a manager's capability flags and department from T_E_Sys_Manager, and writes batches of
 * changed DataSet rows back to the permission tables. Each Deal method builds insert, update and
 * delete commands from the SQL constants above and binds their parameters to DataRow columns. It
 * then hands them, with the dataset, to DAC.UpdateDataset, or for template limits to a
 * SqlDataAdapter. Several methods first check one of the flags the constructors read. When a
 * transaction is set through Transaction, every method writes inside it and leaves commit,
 * rollback and closing to the caller; otherwise each opens, commits and closes its own.
 */
using System;
using System.Data ;
using SYVIZA.DB ;
using SYVIZA.SystemFramework;
using System.Data.SqlClient;

namespace SYVIZA.Permission
{
	/// <summary>
	/// Manager extends User with five capability flags and a department ID. They are read once in a
	/// constructor and exposed through read-only properties, and nothing in this class changes them
	/// later. CanCreateDept gates DealDepartment, CanCreateGroup gates DealRole, CanCreateUser
	/// gates DealUser, CanCreateManager gates DealManager, and CanDealSonDept gates
	/// Deal_Role_Limit. The other Deal methods check no flag. A gated method whose flag is false
	/// returns false without opening a connection or logging anything, so callers cannot tell a
	/// refusal from a failed write by the return value alone.
	/// </summary>
	public class Manager : User
	{
		#region 数据源操作命令

		/// <summary>
		/// 获取管理员信息的Command
		/// </summary>
		public const string MANAGER_SELECT_COMMAND = "SELECT " +
			"UserName, " +
			"DeptID, " +
			"CanDealSonDept, " +
			"CanCreateUser, " + 
			"CanCreateDept, " + 
			"CanCreateGroup, " +
			"CanCreateManager, " + 
			"Impower_Group, " +
			"ImPower_User " +
			"FROM T_E_Sys_Manager WHERE " +
			"UserName = @UserName" ;
		/// <summary>
		/// 获取部门信息的Command
		/// </summary>
		public const string DEPARTMENT_SELECT_COMMAND = "SELECT " +
			"DeptID, " + 
			" DT_WBS, " +
			" DT_PWBS, " +
			" DeptCode, " + 
			" DeptName, " + 
			" DeptType, " +
			" DeptFlag, " + 
			" DeptDuty, " +
			" DeptState, " + 
			" IsDel, " +
			" Remark FROM T_E_Sys_Department" ;
		/// <summary>
		/// 获取角色信息的Command
		/// </summary>
		public const string ROLE_SELECT_COMMAND = "SELECT " +
			"RoleID, " +
			"RoleName, " +
			"RoleState, " +
			"RoleNotes FROM T_E_Sys_Role";
		/// <summary>
		/// 获取角色员工信息的Command
		/// </summary>
		public const string ROLE_EMPLOYEE_SELECT_COMMAND = "SElECT " +
			"RoleEmployeeID, " +
			"RoleID, " +
			"EmployeeID, " +
			"RoleEmployeeType " +
			"FROM T_E_Sys_Role_Employee" ;
		/// <summary>
		/// 获取角色授权信息的Command
		/// </summary>
		public const string ROLE_LIMIT_SELECT_COMMAND = "SELECT " +
			"RoleFunctionID, " +
			"FunNo, " +
			"RoleID, " +
			"FunLimit, " +
			"DeptLimit, " +
			"IsDealOwen " +
			"FROM T_E_Sys_Rolelimit" ;
		/// <summary>
		/// 获取员工信息的Command
		/// </summary>
		public const string EMLOYEE_SELECT_COMMAND = "SELECT " +
			"EmployeeID, " +
			"EmployeeName, " +
			"Sex, " +
			"Birthday, " +
			"Folk, " +
			"Marriage, " +
			"IDcard, " +
			"Address, " +
			"City, " +
			"ZipCode, " +
			"Degree, " +
			"TechTitle, " +
			"Political, " +
			"Picture, " +
			"HeadShip, " +
			"Homephone, " +
			"Cellphone, " +
			"Officephone1, " +
			"Officephone2, " +
			"EnglishLevel, " +
			"Speciality, " +
			"Major, " +
			"GraduateSchool, " +
			"IsDel, " +
			"Remark " +
			"FROM T_E_Sys_Employee" ;
		/// <summary>
		/// 获取角色部门信息的Command
		/// </summary>
		public const string DEPARTMENT_ROLE_SELECT_COMMAND = "SELECT " +
			"DeptRoleID, " +
			"RoleID, " +
			"DeptID, " +
			"HeadshipID, " +
			"Remark " +
			"FROM T_E_Sys_Dept_Role" ;
		/// <summary>
		/// 获取部门功能信息的Command
		/// </summary>
		public const string DEPARTMENTLIMIT_SELECT_COMMAND = "SELECT " +
			"TreeNo,  " +
			"DeptID,  " +
			"Limit " +
			"FROM T_E_Sys_DeptLimit" ;
		/// <summary>
		/// 获取用户信息的Command
		/// </summary>
		public const string USER_SELECT_COMMAND = "SELECT " +
			"UserName, " +
			"LoginPass, " +
			"EmployeeID, " +
			"isOnline, " +
			"ISLock, " +
			"RePass, " +
			"ISDefault, " +
			"CreateDate, " +
			"RecentDate, " +
			"LockReason, " +
			"LoginType, " +
			"SignPWD, " +
			"LoginIP, " +
			"CanMultiLogin, " +
			"Remark " +
			"FROM T_E_Sys_User" ;

		/// <summary>
		/// 修改管理员信息Command
		/// </summary>
		private const string MANAGER_UPDATE_COMMAND="UPDATE T_E_Sys_Manager SET " +
			"UserName = @UserName, " +
			"DeptID = @DeptID, " +
			"CanDealSonDept = @CanDealSonDept, " +
			"CanCreateUser = @CanCreateUser, " +
			"CanCreateDept = @CanCreateDept, " +
			"CanCreateGroup = @CanCreateGroup, " +
			"CanCreateManager = @CanCreateManager, " +
			"Impower_Group = @Impower_Group, " +
			"ImPower_User = @ImPower_User " +
			"WHERE DeptID = @DeptID2 AND UserName = @UserName" ;
		/// <summary>
		/// 修改部门信息Command
		/// </summary>
		private const string DEPARTMENT_UPDATE_COMMAND="UPDATE T_E_Sys_Department SET " +
			"DeptID = @DeptID, " +
			"DT_WBS = @DT_WBS, " +
			"DT_PWBS = @DT_PWBS," +
			" DeptCode = @DeptCode, " +
			"DeptName = @DeptName, " +
			"DeptType = @DeptType, " +
			"DeptFlag = @DeptFlag, " +
			"DeptDuty = @DeptDuty, " +
			"DeptState = @DeptState, " +
			"IsDel = @IsDel, " +
			"Remark = @Remark " +
			"WHERE DeptID = @DeptID" ;
		/// <summary>
		/// 修改角色信息Command
		/// </summary>
		private const string ROLE_UPDATE_COMMAND="UPDATE T_E_Sys_Role SET " +
			"RoleID = @RoleID, " +
			"RoleName = @RoleName, " +
			"RoleState = @RoleState, " +
			"RoleNotes = @RoleNotes WHERE " +
			"RoleID = @RoleID" ;
		/// <summary>
		/// 修改角色员工信息Command
		/// </summary>
		private const string ROLE_EMPLOYEE_UPDATE_COMMAND="UPDATE T_E_Sys_Role_Employee SET " +
			"RoleEmployeeID = @RoleEmployeeID," +
			"RoleID = @RoleID," +
			"EmployeeID = @EmployeeID," +
			"RoleEmployeeType = @RoleEmployeeType " +
			"WHERE RoleEmployeeID = @RoleEmployeeID" ;
		/// <summary>
		/// 修改角色授权信息Command
		/// </summary>
		private const string ROLE_LIMIT_UPDATE_COMMAND="UPDATE T_E_Sys_Rolelimit SET " +
			"FunLimit = @FunLimit,IsDealOwen = @IsDealOwen " +
			"WHERE FunNo = @FunNo " +
			"AND RoleID=@RoleID "+
			"AND DeptLimit=0";
		/// <summary>
		/// 修改员工信息Command
		/// </summary>
		private const string EMPLOYEE_UPDATE_COMMAND="UPDATE T_E_Sys_Employee SET " +
			"EmployeeID = @EmployeeID,"+
			"EmployeeName = @EmployeeName,"+
			"Sex = @Sex,"+
			"Birthday = @Birthday,"+
			"Folk = @Folk,"+
			"Marriage = @Marriage,"+
			"IDcard = @IDcard,"+
			"Address = @Address,"+
			"City = @City,"+
			"ZipCode = @ZipCode,"+
			"Degree = @Degree,"+
			"TechTitle = @TechTitle,"+
			"Political = @Political,"+
			"Picture = @Picture,"+
			"HeadShip = @HeadShip,"+
			"Homephone = @Homephone,"+
			"Cellphone = @Cellphone,"+
			"Officephone1 = @Officephone1,"+
			"Officephone2 = @Officephone2,"+
			"EnglishLevel = @EnglishLevel,"+
			"Speciality = @Speciality,"+
			"Major = @Major,"+
			"GraduateSchool = @GraduateSchool,"+
			"IsDel = @IsDel,"+
			"Remark = @Remark " +
			"WHERE EmployeeID = @EmployeeID" ;
		/// <summary>
		/// 修改角色部门信息Command
		/// </summary>
		private const string DEPARTMENT_ROLE_UPDATE_COMMAND="UPDATE T_E_Sys_Dept_Role SET "+
			"DeptRoleID = @DeptRoleID, " +
			"RoleID = @RoleID, " +
			"DeptID = @DeptID, " +
			"HeadshipID = @HeadshipID," +
			"Remark = @Remark " +
			"WHERE DeptRoleID = @DeptRoleID" ;
		/// <summary>
		/// 修改部门功能信息Command
		/// </summary>
		private const string DEPARTMENTLIMIT_UPDATE_COMMAND="UPDATE T_E_Sys_DeptLimit SET " +
			"TreeNo = @TreeNO, " +
			"DeptID = @DeptID, " +
			"Limit = @Limit " +
			"WHERE TreeNo = @TreeNO AND DeptID = @DeptID";
		/// <summary>
		/// 修改用户信息Command
		/// </summary>
		private const string USER_UPDATE_COMMAND="UPDATE T_E_Sys_User SET " +
			"UserName = @UserName, " +
			"LoginPass = @LoginPass, " +
			"EmployeeID = @EmployeeID, " +
			"isOnline = @isOnline, " +
			"ISLock = @ISLock, " +
			"RePass = @RePass, " +
			"ISDefault = @ISDefault, " +
			"CreateDate = @CreateDate, " +
			"RecentDate = @RecentDate, " +
			"LockReason = @LockReason, " +
			"LoginType = @LoginType, " +
			"SignPWD = @SignPWD, " +
			"LoginIP = @LoginIP, " +
			"CanMultiLogin = @CanMultiLogin, " +
			"Remark = @Remark " +
			"WHERE UserName = @UserName2" ;

		/// <summary>
		/// 删除角色Command
		/// </summary>
		private const string ROLE_DELETE_COMMAND="DELETE FROM T_E_Sys_Role WHERE RoleID = @RoleID" ;
		/// <summary>
		/// 删除部门Command
		/// </summary>
		private const string DEPARTMENT_DELETE_COMMAND="DELETE FROM T_E_Sys_Department WHERE DeptID = @DeptID" ;
		/// <summary>
		/// 删除角色员工 Command
		/// </summary>
		private const string ROLE_EMPLOYEE_DELETE_COMMAND="DELETE FROM T_E_Sys_Role_Employee WHERE RoleEmployeeID = @RoleEmployeeID";
		/// <summary>
		/// 删除角色授权信息 Command
		/// </summary>
		private const string ROLE_LIMIT_DELETE_COMMAND="DELETE FROM T_E_Sys_Rolelimit WHERE RoleFunctionID = @RoleFunctionID";
		/// <summary>
		/// 删除员工信息 Command
		/// </summary>
		private const string EMPLOYEE_DELETE_COMMAND="DELETE FROM T_E_Sys_Employee WHERE EmployeeID = @EmployeeID" ;
		/// <summary>
		/// 删除管理员信息 Command
		/// </summary>
		private const string MANAGER_DELETE_COMMAND="DELETE FROM T_E_Sys_Manager WHERE DeptID = @DeptID AND UserName = @UserName";
		/// <summary>
		/// 删除角色部门信息 Command
		/// </summary>
		private const string DEPARTMENT_ROLE_DELETE_COMMAND="DELETE FROM T_E_Sys_Dept_Role WHERE DeptRoleID = @DeptRoleID";
		/// <summary>
		/// 删除部门功能信息 Command
		/// </summary>
		private const string DEPARTMENTLIMIT_DELETE_COMMAND="DELETE FROM T_E_Sys_DeptLimit WHERE TreeNo = @TreeNO AND DeptID = @DeptID";
		/// <summary>
		/// 删除用户信息 Command
		/// </summary>
		private const string USER_DELETE_COMMAND="DELETE FROM T_E_Sys_User WHERE UserName = @UserName";
		/// <summary>
		/// 插入角色信息 Command
		/// </summary>
		private const string ROLE_INSERT_COMMNAND="INSERT INTO T_E_Sys_Role( " +
			"RoleID, " +
			"RoleName, " +
			"RoleState, " +
			"RoleNotes ) VALUES ( " +
			"@RoleID, " +
			"@RoleName, " +
			"@RoleState, " +
			"@RoleNotes )" ;
		/// <summary>
		/// 插入部门信息 Command
		/// </summary>
		private const string DEPARTMENT_INSERT_COMMAND="INSERT INTO T_E_Sys_Department( " +
			"DeptID, " +
			"DT_WBS, " +
			"DT_PWBS, " +
			"DeptCode, " +
			"DeptName, " +
			"DeptType, " +
			"DeptFlag, " +
			"DeptDuty, " +
			"DeptState, " +
			"IsDel, " +
			"Remark ) VALUES ( " +
			"@DeptID, " +
			"@DT_WBS, " +
			"@DT_PWBS, " +
			"@DeptCode, " +
			"@DeptName, " +
			"@DeptType, " +
			"@DeptFlag, " +
			"@DeptDuty, " +
			"@DeptState, " +
			"@IsDel, " +
			"@Remark )" ;
		/// <summary>
		/// 插入角色员工 Command
		/// </summary>
		private const string ROLE_EMPLOYEE_INSERT_COMMAND="INSERT INTO T_E_Sys_Role_Employee( " +
			"RoleEmployeeID, " +
			"RoleID, " +
			"EmployeeID, " +
			"RoleEmployeeType ) VALUES ( " +
			"@RoleEmployeeID, " +
			"@RoleID, " +
			"@EmployeeID, " +
			"@RoleEmployeeType )" ;
		/// <summary>
		/// 插入角色授权信息 Command
		/// </summary>
		private const string ROLE_LIMIT_INSERT_COMMAND="INSERT INTO T_E_Sys_Rolelimit( " +
			"RoleFunctionID, " +
			"FunNo, " +
			"RoleID, " +
			"FunLimit, " +
			"DeptLimit, " +
			"IsDealOwen ) VALUES ( " +
			"@RoleFunctionID, " +
			"@FunNo, " +
			"@RoleID, " +
			"@FunLimit, " +
			"@DeptLimit, " +
			"@IsDealOwen )";
		/// <summary>
		/// 插入员工信息 Command
		/// </summary>
		private const string EMPLOYEE_INSERT_COMMAND="INSERT INTO T_E_Sys_Employee( " +
			"EmployeeID, " +
			"EmployeeName, " +
			"Sex, " +
			"Birthday, " +
			"Folk, " +
			"Marriage, " +
			"IDcard, " +
			"Address, " +
			"City, " +
			"ZipCode, " +
			"Degree, " +
			"TechTitle, " +
			"Political, " +
			"Picture, " +
			"HeadShip, " +
			"Homephone, " +
			"Cellphone, " +
			"Officephone1, " +
			"Officephone2, " +
			"EnglishLevel, " +
			"Speciality, " +
			"Major, " +
			"GraduateSchool, " +
			"IsDel, " +
			"Remark ) VALUES ( " +
			"@EmployeeID, " +
			"@EmployeeName, " +
			"@Sex, " +
			"@Birthday, " +
			"@Folk, " +
			"@Marriage, " +
			"@IDcard, " +
			"@Address, " +
			"@City, " +
			"@ZipCode, " +
			"@Degree, " +
			"@TechTitle, " +
			"@Political, " +
			"@Picture, " +
			"@HeadShip, " +
			"@Homephone, " +
			"@Cellphone, " +
			"@Officephone1, " +
			"@Officephone2, " +
			"@EnglishLevel, " +
			"@Speciality, " +
			"@Major, " +
			"@GraduateSchool, " +
			"@IsDel, " +
			"@Remark )" ;
		/// <summary>
		/// 插入管理员信息 Command
		/// </summary>
		private const string MANAGER_INSERT_COMMAND = "INSERT INTO T_E_Sys_Manager( " +
			"UserName, " +
			"DeptID, " +
			"CanDealSonDept, " +
			"CanCreateUser, " + 
			"CanCreateDept, " + 
			"CanCreateGroup, " +
			"CanCreateManager, " + 
			"Impower_Group, " +
			"ImPower_User ) " +
			"VALUES ( " +
			"@UserName, " +
			"@DeptID, " +
			"@CanDealSonDept, " +
			"@CanCreateUser, " + 
			"@CanCreateDept, " + 
			"@CanCreateGroup, " +
			"@CanCreateManager, " + 
			"@Impower_Group, " +
			"@ImPower_User )" ;
		/// <summary>
		/// 插入角色部门信息 Command
		/// </summary>
		private const string DEPARTMENT_ROLE_INSERT_COMMAND = "INSERT INTO T_E_Sys_Dept_Role( " +
			"DeptRoleID, " +
			"RoleID, " +
			"DeptID, " +
			"HeadshipID, " +
			"Remark ) VALUES ( " +
			"@DeptRoleID, " +
			"@RoleID, " +
			"@DeptID," + 
			"@HeadshipID, " +
			"@Remark )" ;
		/// <summary>
		/// 插入部门功能信息 Command
		/// </summary>
		private const string DEPARTMENTLIMIT_INSERT_COMMAND="INSERT INTO T_E_Sys_DeptLimit( " +
			"TreeNo, " +
			"DeptID, " +
			"Limit " +
			") VALUES ( " +
			"@TreeNO, " +
			"@DeptID, " +
			"@Limit )";
		/// <summary>
		/// 插入用户信息 Command
		/// </summary>
		private const string USER_INSERT_COMMAND="INSERT INTO T_E_Sys_User( " +
			"UserName, " +
			"LoginPass, " +
			"EmployeeID, " +
			"isOnline, " +
			"ISLock, " +
			"RePass, " +
			"ISDefault, " +
			"CreateDate, " +
			"RecentDate, " +
			"LockReason, " +
			"LoginType, " +
			"SignPWD, " +
			"LoginIP, " +
			"CanMultiLogin, " +
			"Remark ) VALUES ( " +
			"@UserName, " +
			"@LoginPass, " +
			"@EmployeeID, " +
			"@isOnline, " +
			"@ISLock, " +
			"@RePass, " +
			"@ISDefault, " +
			"@CreateDate, " +
			"@RecentDate, " +
			"@LockReason, " +
			"@LoginType, " +
			"@SignPWD, " +
			"@LoginIP, " +
			"@CanMultiLogin, " +
			"@Remark )" ;
		/// <summary>
		/// 职务信息更新的数据源操作命令
		/// </summary>
		private const string HEADSHIP_UPDATE_COMMAND="Update T_E_Sys_Headship Set HeadshipName=@HeadshipName where HeadshipID=@HeadshipId";
		/// <summary>
		/// 职务信息插入的数据源操作命令
		/// </summary>
		private const string HEADSHIP_INSERT_COMMAND="Insert into T_E_Sys_Headship(HeadshipID,HeadshipName) values (@HeadshipId,@HeadshipName)";
		/// <summary>
		/// 职务信息删除的数据源操作命令
		/// </summary>
		private const string HEADSHIP_DELETE_COMMAND="Delete from T_E_Sys_Headship Where HeadshipID=@HeadshipId";

		#endregion
		#region 数据成员

		/// <summary>
		/// Backing field for the Transaction property. The property hides it whenever its
		/// connection is not open, but DealEmployee reads and writes this field directly. It lends
		/// its own transaction to DealUser this way and then puts the caller's value back.
		/// </summary>
		private System.Data.IDbTransaction transaction ;

		/// <summary>
		/// Set from the CanCreateDept column. DealDepartment checks it through CanDealDept and
		/// returns false at once when it is false.
		/// </summary>
		private bool canDealDept;

		/// <summary>
		/// Set from the CanCreateGroup column. DealRole checks it through CanDealGroup before
		/// touching the role table.
		/// </summary>
		private bool canDealGroup;

		/// <summary>
		/// Set from the CanCreateManager column. DealManager tests this field directly rather than
		/// the CanDealManager property; both give the same value.
		/// </summary>
		private bool canDealManager;

		/// <summary>
		/// Set from the CanCreateUser column and checked by DealUser. DealEmployee calls DealUser
		/// to remove the user accounts of employees flagged for deletion, so this flag also decides
		/// whether such an employee deletion can go through.
		/// </summary>
		private bool canDealUser;

		/// <summary>
		/// Set from the CanDealSonDept column. It is the only gate on Deal_Role_Limit; no other
		/// flag is consulted there.
		/// </summary>
		private bool dealSonDept;

		/// <summary>
		///  管理员可以赋予权限的管理员
		/// </summary>
		private Manager imPowerManager=null;

		/// <summary>
		/// Stays an empty string until a constructor finds a manager row. The name-based
		/// constructor leaves it empty when the user has no row in T_E_Sys_Manager.
		/// </summary>
		private string deptID="";
		#endregion
		/// <summary>
		/// Builds the manager from a row that already carries the T_E_Sys_Manager columns, such as
		/// one filled by MANAGER_SELECT_COMMAND. This body makes no database call. The row must
		/// contain all five flag columns and DeptID; asking a DataRow for a column it lacks throws
		/// ArgumentException.
		/// </summary>
		public Manager(System.Data.DataRow userDataRow):base(userDataRow)
		{
			// Convert.ToBoolean turns a numeric flag into a bool, for example 1 gives true and 0
			// gives false. A DBNull value throws InvalidCastException, so each flag column has to
			// hold a value.
			canDealDept=Convert.ToBoolean(userDataRow["CanCreateDept"]);
			canDealGroup=Convert.ToBoolean(userDataRow["CanCreateGroup"]) ;
			canDealManager=Convert.ToBoolean(userDataRow["CanCreateManager"]);
			canDealUser=Convert.ToBoolean(userDataRow["CanCreateUser"]) ;
			dealSonDept=Convert.ToBoolean(userDataRow["CanDealSonDept"]) ;
			// ToString keeps the department ID as text whatever the column's type, which is how
			// DeptID is later returned.
			deptID=userDataRow["DeptID"].ToString()  ;
		}

		/// <summary>
		/// Looks the manager up by user name with MANAGER_SELECT_COMMAND, after the base User
		/// constructor has run with the same name. Unlike the DataRow constructor, this one reads
		/// the database itself. When no manager row exists, the object is still created with every
		/// flag false, so each gated Deal method will return false.
		/// </summary>
		public Manager(string userName):base(userName)
		{
			// This constructor neither opens nor closes the connection itself; it passes it as
			// created to DAC.FillDataSet.
			System.Data.IDbConnection conn=DAC.CreateConnection(Utility.ConnectString);
			System.Data.IDataParameter parameter=DAC.CreateParameter() ;
			// @UserName is the only placeholder in MANAGER_SELECT_COMMAND. The name travels as a
			// bound value, not as part of the SQL text.
			parameter.ParameterName="@UserName" ;
			parameter.Value=userName ;
			System.Data.IDataParameter[] parameterArray=DAC.CreateParameterArray(1) ;
			parameterArray[0]=parameter ;
			// The lookups below use the same table name string. A DataSet returns null for an
			// unknown table name, so if the two differed, reading Rows would throw
			// NullReferenceException.
			string[] tableNames=new string[]{"T_E_Sys_Manager"} ;
			System.Data.DataSet dataSet=new System.Data.DataSet() ;
			DAC.FillDataSet(conn,System.Data.CommandType.Text,MANAGER_SELECT_COMMAND,dataSet,tableNames,parameterArray) ;
			// Only row 0 is read. The manager update and delete commands key on both DeptID and
			// UserName, so one user may have rows in several departments. In that case the flags
			// and DeptID come from whichever row the unordered SELECT returns first.
			if(dataSet.Tables["T_E_Sys_Manager"].Rows.Count>0)
			{
				canDealDept=Convert.ToBoolean(dataSet.Tables["T_E_Sys_Manager"].Rows[0]["CanCreateDept"]);
				canDealGroup=Convert.ToBoolean(dataSet.Tables["T_E_Sys_Manager"].Rows[0]["CanCreateGroup"]) ;
				canDealManager=Convert.ToBoolean(dataSet.Tables["T_E_Sys_Manager"].Rows[0]["CanCreateManager"]);
				canDealUser=Convert.ToBoolean(dataSet.Tables["T_E_Sys_Manager"].Rows[0]["CanCreateUser"]) ;
				dealSonDept=Convert.ToBoolean(dataSet.Tables["T_E_Sys_Manager"].Rows[0]["CanDealSonDept"]) ;
				deptID=dataSet.Tables["T_E_Sys_Manager"].Rows[0]["DeptID"].ToString() ;
			}
			else
			{
				// Reports a missing manager through ApplicationAssert, which only writes to the trace,
				// so the fields stay at their defaults.
				ApplicationAssert.CheckCondition(true,"指定的管理员不存在!",ApplicationAssert.LineNumber) ;
			}
		}

		#region 公共方法

		/// <summary>
		/// 处理部门角色数据（新增、更新、删除）
		/// </summary>
		/// <param name="department_role_Data">部门角色数据集</param>
		/// <returns>操作成功时返回真值</returns>
		public bool Deal_Department_Role(Department_Role_Data department_role_Data)
		{
			// Writes the inserted, modified and deleted rows of T_E_Sys_Dept_Role in one batch,
			// with no capability check. It returns true only when DAC.UpdateDataset returns
			// without throwing and, with a private transaction, the commit succeeds. Every
			// exception is logged through ApplicationAssert and turned into false, so nothing
			// propagates to the caller.
			System.Data.IDbConnection conn=DAC.CreateConnection(Utility.ConnectString);
			// Whatever DAC.CreateTransaction returns is replaced in both branches below, either by
			// BeginTransaction on the new connection or by the shared transaction, before any
			// command uses it.
			System.Data.IDbTransaction trans=DAC.CreateTransaction();
			System.Data.IDbCommand cmdInsert,cmdDelete,cmdUpdate;
			// Insert and update each get their own parameter objects although they name the same
			// columns, because a SqlParameter can belong to only one command's collection at a
			// time. Adding one to a second collection throws ArgumentException.
			System.Data.IDataParameter param2=DAC.CreateParameter();
			System.Data.IDataParameter param3=DAC.CreateParameter();
			System.Data.IDataParameter paramheadship=DAC.CreateParameter();

			System.Data.IDataParameter param4=DAC.CreateParameter();
			System.Data.IDataParameter param5=DAC.CreateParameter();
			System.Data.IDataParameter param6=DAC.CreateParameter();
			System.Data.IDataParameter param7=DAC.CreateParameter();
			System.Data.IDataParameter param8=DAC.CreateParameter();
			System.Data.IDataParameter param9=DAC.CreateParameter();
			System.Data.IDataParameter param10=DAC.CreateParameter();
			
			// With no usable shared transaction, a private connection is opened and a transaction
			// begun on it. Otherwise the shared transaction's connection is reused, and the
			// connection created above is left unopened.
			if(Transaction==null)
			{
				conn.Open();
				trans=conn.BeginTransaction();
			}
			else
			{
				// On this path the method relies on the caller's connection staying open for the
				// whole call. Transaction is read again further down, and a closed connection
				// would make it report null and switch branches.
				conn=Transaction.Connection ;
				trans=Transaction ;
			}
			try
			{
				// All three commands are plain text commands on the same connection, so one batch
				// runs its inserts, updates and deletes in a single transaction.
				cmdInsert=DAC.CreateCommand();
				cmdInsert.Connection=conn ;
				cmdInsert.CommandText=DEPARTMENT_ROLE_INSERT_COMMAND;

				cmdUpdate=DAC.CreateCommand();
				cmdUpdate.Connection=conn ;
				cmdUpdate.CommandText=DEPARTMENT_ROLE_UPDATE_COMMAND;

				cmdDelete=DAC.CreateCommand();
				cmdDelete.Connection=conn ;
				cmdDelete.CommandText=DEPARTMENT_ROLE_DELETE_COMMAND;

				// Each command is given the transaction explicitly. SqlClient refuses to run a
				// command on a connection with a pending local transaction unless the command's
				// Transaction is that transaction.
				cmdInsert.Transaction=trans ;
				cmdUpdate.Transaction=trans ;
				cmdDelete.Transaction=trans ;

				// SourceColumn and SourceVersion tell ADO.NET which DataRow column, and which
				// version of it, fills the parameter each time the command runs for a changed row.
				// Current reads the row's present value, which is what inserts and updates send.
				param2.ParameterName="@DeptRoleID";
				param2.DbType=System.Data.DbType.String;
				param2.SourceColumn="DeptRoleID";
				param2.Direction=System.Data.ParameterDirection.Input; 
				param2.SourceVersion=System.Data.DataRowVersion.Current; 

				param3.ParameterName="@RoleID";
				param3.DbType=System.Data.DbType.String;
				param3.SourceColumn="RoleID";
				param3.Direction=System.Data.ParameterDirection.Input; 
				param3.SourceVersion=System.Data.DataRowVersion.Current; 

				// All five Dept_Role columns, the two IDs, DeptID, HeadshipID and Remark, are sent
				// as strings.
				param4.ParameterName="@DeptID";
				param4.DbType=System.Data.DbType.String;
				param4.SourceColumn="DeptID";
				param4.Direction=System.Data.ParameterDirection.Input; 
				param4.SourceVersion=System.Data.DataRowVersion.Current; 

				paramheadship.ParameterName="@HeadshipID";
				paramheadship.DbType=System.Data.DbType.String;
				paramheadship.SourceColumn="HeadshipID";
				paramheadship.Direction=System.Data.ParameterDirection.Input; 
				paramheadship.SourceVersion=System.Data.DataRowVersion.Current; 

				param5.ParameterName="@Remark";
				param5.DbType=System.Data.DbType.String;
				param5.SourceColumn="Remark";
				param5.Direction=System.Data.ParameterDirection.Input; 
				param5.SourceVersion=System.Data.DataRowVersion.Current; 

				System.Data.IDataParameter[] param_Array1=DAC.CreateParameterArray(5) ;
				param_Array1[0]=param2 ;
				param_Array1[1]=param3 ;
				param_Array1[2]=param4 ;
				param_Array1[3]=param5 ;
				// The array puts HeadshipID after Remark, unlike the INSERT text. SqlClient
				// parameters, which DealEmployee's cast relies on, bind by name, so only the names
				// need to match the SQL.
				param_Array1[4]=paramheadship ;

				// Copies the array into the command's own collection one by one; the array itself
				// is not kept after this.
				for(int i=0;i<param_Array1.Length;i++)
				{
					cmdInsert.Parameters.Add(param_Array1[i]) ;
				}

				param6.ParameterName="@DeptRoleID";
				param6.DbType=System.Data.DbType.String;
				param6.SourceColumn="DeptRoleID";
				param6.Direction=System.Data.ParameterDirection.Input; 
				param6.SourceVersion=System.Data.DataRowVersion.Current; 

				param7.ParameterName="@RoleID";
				param7.DbType=System.Data.DbType.String;
				param7.SourceColumn="RoleID";
				param7.Direction=System.Data.ParameterDirection.Input; 
				param7.SourceVersion=System.Data.DataRowVersion.Current; 

				param8.ParameterName="@DeptID";
				param8.DbType=System.Data.DbType.String;
				param8.SourceColumn="DeptID";
				param8.Direction=System.Data.ParameterDirection.Input; 
				param8.SourceVersion=System.Data.DataRowVersion.Current; 

				param9.ParameterName="@Remark";
				param9.DbType=System.Data.DbType.String;
				param9.SourceColumn="Remark";
				param9.Direction=System.Data.ParameterDirection.Input; 
				param9.SourceVersion=System.Data.DataRowVersion.Current; 

				// A second HeadshipID parameter is created because the first one already belongs
				// to cmdInsert's collection.
				paramheadship=DAC.CreateParameter();
				paramheadship.ParameterName="@HeadshipID";
				paramheadship.DbType=System.Data.DbType.String;
				paramheadship.SourceColumn="HeadshipID";
				paramheadship.Direction=System.Data.ParameterDirection.Input; 
				paramheadship.SourceVersion=System.Data.DataRowVersion.Current; 

				// These five cover both the SET list and the WHERE clause of
				// DEPARTMENT_ROLE_UPDATE_COMMAND. @DeptRoleID serves both places and carries the
				// row's current value.
				System.Data.IDataParameter[] param_Array2=DAC.CreateParameterArray(5) ;
				param_Array2[0]=param6 ;
				param_Array2[1]=param7 ;
				param_Array2[2]=param8 ;
				param_Array2[3]=param9 ;
				param_Array2[4]=paramheadship ;
				for(int i=0;i<param_Array2.Length;i++)
				{
					cmdUpdate.Parameters.Add(param_Array2[i]) ;
				}
				// The delete parameter reads DeptRoleID from the Original version. A Deleted row
				// has no Current version, and reading it throws DeletedRowInaccessibleException.
				param10.ParameterName="@DeptRoleID";
				param10.DbType=System.Data.DbType.String;
				param10.SourceColumn="DeptRoleID";
				param10.Direction=System.Data.ParameterDirection.Input; 
				param10.SourceVersion=System.Data.DataRowVersion.Original; 
				System.Data.IDataParameter[] param_Array3=DAC.CreateParameterArray(1) ;
				param_Array3[0]=param10 ;
				for(int i=0;i<param_Array3.Length;i++)
				{
					cmdDelete.Parameters.Add(param_Array3[i]) ;
				}
				
				// Transaction is evaluated again here rather than reusing the earlier result, so
				// the choice between committing and leaving the commit to the caller follows the
				// shared connection's state at this moment.
				if(Transaction==null)
				{
					try
					{
						// When UpdateDataset returns normally, the private transaction is
						// committed and true returned. The finally block closes the private
						// connection after success and after failure alike.
						DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,department_role_Data,"T_E_Sys_Dept_Role");
						trans.Commit() ;
						return(true) ;
					}
					catch(Exception e)
					{
						// The message is logged before rolling back, so the log shows the cause
						// even if the rollback itself then throws into the outer catch.
						ApplicationAssert.CheckCondition(true,"Manager类中的部门角色数据维护方法出现异常,具体信息:"  + e.Message,ApplicationAssert.LineNumber) ;
						trans.Rollback() ;
						return(false) ;
					}
					finally
					{
						conn.Close() ;
					}
				}
				else
				{
					// Inside a shared transaction nothing is committed, rolled back or closed
					// here. If this call throws, the outer catch logs it and returns false, and
					// the shared transaction stays open for the caller to roll back.
					DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,department_role_Data,"T_E_Sys_Dept_Role");
					return(true) ;
				}
			}
			catch(Exception e)
			{
				// Reached by failures outside the inner try, such as command setup, and by any
				// failure on the shared path. A private connection is closed without an explicit
				// rollback, which ends its transaction uncommitted. A shared connection is never
				// closed here.
				if(Transaction==null)
				{
					conn.Close();
				}
				ApplicationAssert.CheckCondition(true,"数据源操作发生错误："  + e.Message,ApplicationAssert.LineNumber) ;
				return(false) ;
			}

		}

		/// <summary>
		/// 处理部门数据（新增、更新、删除）
		/// </summary>
		/// <param name="departmentData">部门数据集</param>
		/// <returns>操作成功时返回真值</returns>
		public bool DealDepartment(DepartmentData departmentData)
		{
			// Gated by the CanCreateDept flag. When it is false the method skips everything below
			// and returns false from the last line without logging.
			if(this.CanDealDept)
			{
				System.Data.IDbConnection conn=DAC.CreateConnection(Utility.ConnectString);
				System.Data.IDbTransaction trans=DAC.CreateTransaction();
				System.Data.IDbCommand cmdInsert,cmdDelete,cmdUpdate;
				System.Data.IDataParameter param1=DAC.CreateParameter();
				System.Data.IDataParameter param2=DAC.CreateParameter();
				System.Data.IDataParameter param3=DAC.CreateParameter();
				System.Data.IDataParameter param4=DAC.CreateParameter();
				System.Data.IDataParameter param5=DAC.CreateParameter();
				System.Data.IDataParameter param6=DAC.CreateParameter();
				System.Data.IDataParameter param7=DAC.CreateParameter();
				System.Data.IDataParameter param8=DAC.CreateParameter();
				System.Data.IDataParameter param9=DAC.CreateParameter();
				System.Data.IDataParameter param10=DAC.CreateParameter();
				System.Data.IDataParameter param11=DAC.CreateParameter();
				
				// The transaction is chosen before the deletion checks below, so those checks can
				// roll back and close a private transaction when they refuse the batch.
				if(Transaction==null)
				{
					conn.Open();
					trans=conn.BeginTransaction();
				}
				else
				{
					conn=Transaction.Connection ;
					trans=Transaction ;
				}
				try
				{
					cmdInsert=DAC.CreateCommand();
					cmdInsert.Connection=conn ;
					cmdInsert.CommandText=DEPARTMENT_INSERT_COMMAND;

					cmdUpdate=DAC.CreateCommand();
					cmdUpdate.Connection=conn ;
					cmdUpdate.CommandText=DEPARTMENT_UPDATE_COMMAND;

					cmdDelete=DAC.CreateCommand();
					cmdDelete.Connection=conn ;
					cmdDelete.CommandText=DEPARTMENT_DELETE_COMMAND;

					cmdInsert.Transaction=trans ;
					cmdUpdate.Transaction=trans ;
					cmdDelete.Transaction=trans ;

					// The eleven parameters follow DEPARTMENT_INSERT_COMMAND column for column.
					// DeptType, DeptFlag, DeptState and IsDel are sent as Int32; the other columns
					// are sent as strings.
					param1.ParameterName="@DeptID";
					param1.DbType=System.Data.DbType.String;
					param1.SourceColumn="DeptID";
					param1.Direction=System.Data.ParameterDirection.Input; 
					param1.SourceVersion=System.Data.DataRowVersion.Current; 

					param2.ParameterName="@DT_WBS";
					param2.DbType=System.Data.DbType.String;
					param2.SourceColumn="DT_WBS";
					param2.Direction=System.Data.ParameterDirection.Input; 
					param2.SourceVersion=System.Data.DataRowVersion.Current; 

					param3.ParameterName="@DT_PWBS";
					param3.DbType=System.Data.DbType.String;
					param3.SourceColumn="DT_PWBS";
					param3.Direction=System.Data.ParameterDirection.Input; 
					param3.SourceVersion=System.Data.DataRowVersion.Current; 

					param4.ParameterName="@DeptCode";
					param4.DbType=System.Data.DbType.String;
					param4.SourceColumn="DeptCode";
					param4.Direction=System.Data.ParameterDirection.Input; 
					param4.SourceVersion=System.Data.DataRowVersion.Current; 

					param5.ParameterName="@DeptName";
					param5.DbType=System.Data.DbType.String;
					param5.SourceColumn="DeptName";
					param5.Direction=System.Data.ParameterDirection.Input; 
					param5.SourceVersion=System.Data.DataRowVersion.Current; 

					param6.ParameterName="@DeptType";
					param6.DbType=System.Data.DbType.Int32;
					param6.SourceColumn="DeptType";
					param6.Direction=System.Data.ParameterDirection.Input; 
					param6.SourceVersion=System.Data.DataRowVersion.Current; 

					param7.ParameterName="@DeptFlag";
					param7.DbType=System.Data.DbType.Int32;
					param7.SourceColumn="DeptFlag";
					param7.Direction=System.Data.ParameterDirection.Input; 
					param7.SourceVersion=System.Data.DataRowVersion.Current; 

					param8.ParameterName="@DeptDuty";
					param8.DbType=System.Data.DbType.String;
					param8.SourceColumn="DeptDuty";
					param8.Direction=System.Data.ParameterDirection.Input; 
					param8.SourceVersion=System.Data.DataRowVersion.Current; 

					param9.ParameterName="@DeptState";
					param9.DbType=System.Data.DbType.Int32;
					param9.SourceColumn="DeptState";
					param9.Direction=System.Data.ParameterDirection.Input; 
					param9.SourceVersion=System.Data.DataRowVersion.Current; 

					param10.ParameterName="@IsDel";
					param10.DbType=System.Data.DbType.Int32;
					param10.SourceColumn="IsDel";
					param10.Direction=System.Data.ParameterDirection.Input; 
					param10.SourceVersion=System.Data.DataRowVersion.Current; 

					param11.ParameterName="@Remark";
					param11.DbType=System.Data.DbType.String;
					param11.SourceColumn="Remark";
					param11.Direction=System.Data.ParameterDirection.Input; 
					param11.SourceVersion=System.Data.DataRowVersion.Current; 

					// The array holds exactly eleven slots, one per INSERT column; changing the
					// column list means changing this size and the assignments below together.
					System.Data.IDataParameter[] param_Array1=DAC.CreateParameterArray(11) ;
					param_Array1[0]=param1 ;
					param_Array1[1]=param2 ;
					param_Array1[2]=param3 ;
					param_Array1[3]=param4 ;
					param_Array1[4]=param5 ;
					param_Array1[5]=param6 ;
					param_Array1[6]=param7 ;
					param_Array1[7]=param8 ;
					param_Array1[8]=param9 ;
					param_Array1[9]=param10 ;
					param_Array1[10]=param11 ;

					for(int i=0;i<param_Array1.Length;i++)
					{
						cmdInsert.Parameters.Add(param_Array1[i]) ;
					}

					// Each update parameter is created anew with the same name, because the
					// objects in param_Array1 now belong to cmdInsert.
					param1=DAC.CreateParameter();
					// @DeptID fills both the SET list and the WHERE clause of
					// DEPARTMENT_UPDATE_COMMAND with the Current value. A modified row is
					// therefore looked up by the DeptID it holds now; for example, a row edited
					// from D1 to D2 is searched for as D2.
					param1.ParameterName="@DeptID";
					param1.DbType=System.Data.DbType.String;
					param1.SourceColumn="DeptID";
					param1.Direction=System.Data.ParameterDirection.Input; 
					param1.SourceVersion=System.Data.DataRowVersion.Current; 

					param2=DAC.CreateParameter();
					param2.ParameterName="@DT_WBS";
					param2.DbType=System.Data.DbType.String;
					param2.SourceColumn="DT_WBS";
					param2.Direction=System.Data.ParameterDirection.Input; 
					param2.SourceVersion=System.Data.DataRowVersion.Current; 

					param3=DAC.CreateParameter();
					param3.ParameterName="@DT_PWBS";
					param3.DbType=System.Data.DbType.String;
					param3.SourceColumn="DT_PWBS";
					param3.Direction=System.Data.ParameterDirection.Input; 
					param3.SourceVersion=System.Data.DataRowVersion.Current; 

					param4=DAC.CreateParameter();
					param4.ParameterName="@DeptCode";
					param4.DbType=System.Data.DbType.String;
					param4.SourceColumn="DeptCode";
					param4.Direction=System.Data.ParameterDirection.Input; 
					param4.SourceVersion=System.Data.DataRowVersion.Current; 

					param5=DAC.CreateParameter();
					param5.ParameterName="@DeptName";
					param5.DbType=System.Data.DbType.String;
					param5.SourceColumn="DeptName";
					param5.Direction=System.Data.ParameterDirection.Input; 
					param5.SourceVersion=System.Data.DataRowVersion.Current; 

					param6=DAC.CreateParameter();
					param6.ParameterName="@DeptType";
					param6.DbType=System.Data.DbType.Int32;
					param6.SourceColumn="DeptType";
					param6.Direction=System.Data.ParameterDirection.Input; 
					param6.SourceVersion=System.Data.DataRowVersion.Current; 

					param7=DAC.CreateParameter();
					param7.ParameterName="@DeptFlag";
					param7.DbType=System.Data.DbType.Int32;
					param7.SourceColumn="DeptFlag";
					param7.Direction=System.Data.ParameterDirection.Input; 
					param7.SourceVersion=System.Data.DataRowVersion.Current; 

					param8=DAC.CreateParameter();
					param8.ParameterName="@DeptDuty";
					param8.DbType=System.Data.DbType.String;
					param8.SourceColumn="DeptDuty";
					param8.Direction=System.Data.ParameterDirection.Input; 
					param8.SourceVersion=System.Data.DataRowVersion.Current; 

					param9=DAC.CreateParameter();
					param9.ParameterName="@DeptState";
					param9.DbType=System.Data.DbType.Int32;
					param9.SourceColumn="DeptState";
					param9.Direction=System.Data.ParameterDirection.Input; 
					param9.SourceVersion=System.Data.DataRowVersion.Current; 

					param10=DAC.CreateParameter();
					param10.ParameterName="@IsDel";
					param10.DbType=System.Data.DbType.Int32;
					param10.SourceColumn="IsDel";
					param10.Direction=System.Data.ParameterDirection.Input; 
					param10.SourceVersion=System.Data.DataRowVersion.Current; 

					param11=DAC.CreateParameter();
					param11.ParameterName="@Remark";
					param11.DbType=System.Data.DbType.String;
					param11.SourceColumn="Remark";
					param11.Direction=System.Data.ParameterDirection.Input; 
					param11.SourceVersion=System.Data.DataRowVersion.Current; 

					System.Data.IDataParameter[] param_Array2=DAC.CreateParameterArray(11) ;
					param_Array2[0]=param1 ;
					param_Array2[1]=param2 ;
					param_Array2[2]=param3 ;
					param_Array2[3]=param4 ;
					param_Array2[4]=param5 ;
					param_Array2[5]=param6 ;
					param_Array2[6]=param7 ;
					param_Array2[7]=param8 ;
					param_Array2[8]=param9 ;
					param_Array2[9]=param10 ;
					param_Array2[10]=param11 ; 
				
					for(int i=0;i<param_Array2.Length;i++)
					{
						cmdUpdate.Parameters.Add(param_Array2[i]) ;
					}

					// Deletes match on the Original DeptID, the key the row was loaded with, since
					// a Deleted row exposes no Current values.
					System.Data.IDataParameter param12=DAC.CreateParameter();
					param12.ParameterName="@DeptID";
					param12.DbType=System.Data.DbType.String;
					param12.SourceColumn="DeptID";
					param12.Direction=System.Data.ParameterDirection.Input; 
					param12.SourceVersion=System.Data.DataRowVersion.Original; 
					System.Data.IDataParameter[] param_Array3=DAC.CreateParameterArray(1) ;
					param_Array3[0]=param12 ;
					for(int i=0;i<param_Array3.Length;i++)
					{
						cmdDelete.Parameters.Add(param_Array3[i]) ;
					}
				
					// Rows with IsDel "1" are checked before anything is written. A department
					// that still has child departments, or still has roles, stops the whole batch
					// with false. These rows are never row-deleted here; they go through the
					// update command with IsDel set. Rows the caller deleted go to the delete
					// command as they are.
					foreach(System.Data.DataRow dataRow in departmentData.Tables["T_E_Sys_Department"].Rows)
					{
						// The RowState test comes first, and && stops there for Deleted rows, so
						// their values are never read. Example: IsDel holding 1 prints as "1" and
						// triggers both checks, while 0 or a null value skips them and the row is
						// written as it stands.
						if(dataRow.RowState!=System.Data.DataRowState.Deleted && dataRow["IsDel"].ToString()=="1")
						{
							Department department=new Department(dataRow) ;
							// Any row returned here counts as a child department and blocks the
							// whole batch. The lookup runs through Department, not through this
							// method's commands or transaction.
							DepartmentData dt=department.GetSonDepartmentWithLevel_Normal(1) ;
							if(dt.Tables["T_E_Sys_Department"].Rows.Count>0)
							{
								ApplicationAssert.CheckCondition(true,"部门存在子部门,删除子部门后才能删除本部门!",ApplicationAssert.LineNumber) ;
								// Nothing in the batch has been sent yet; the private transaction
								// is rolled back and its connection closed.
								if(Transaction==null)
								{
									trans.Rollback() ;
									conn.Close() ;
								}
								return(false) ;
							}
							// A department that still has any row in the role table it returns
							// cannot be marked deleted. As with the child check, one such
							// department aborts every row of the batch.
							RoleData role=department.GetRole() ;
							if(role.Tables["T_E_Sys_Role"].Rows.Count>0)
							{
								ApplicationAssert.CheckCondition(true,"部门存在角色,删除角色后才能删除本部门!",ApplicationAssert.LineNumber) ;
								if(Transaction==null)
								{
									trans.Rollback() ;
									conn.Close() ;
								}
								return(false) ;
							}
						}
					}
					// At this point every department flagged for deletion has passed both checks,
					// and the whole table is written in one call.
					if(Transaction==null)
					{
						try
						{
							DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,departmentData,"T_E_Sys_Department");
							trans.Commit() ;
							return(true) ;
						}
						catch(Exception e)
						{
							trans.Rollback() ;
							ApplicationAssert.CheckCondition(true,"Manager类中的部门数据维护方法出现异常,具体信息:"  + e.Message,ApplicationAssert.LineNumber) ;
							return(false) ;
						}
						finally
						{
							conn.Close() ;
						}
					}
					else
					{
						// On the shared path a failure here goes to the outer catch and returns
						// false, leaving the caller to undo the batch.
						DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,departmentData,"T_E_Sys_Department");
						return(true) ;
					}
				}
				catch(Exception e)
				{
					if(Transaction==null)
					{
						conn.Close();
					}
					ApplicationAssert.CheckCondition(true,"数据源操作发生错误："  + e.Message,ApplicationAssert.LineNumber) ;
					return(false) ;
				}
			}
			// Reached only when CanDealDept is false. Nothing has been opened, so there is nothing
			// to close.
			return(false) ;
		}

		/// <summary>
		/// 处理员工数据（新增、更新、删除）
		/// </summary>
		/// <param name="employeeData">员工数据集</param>
		/// <returns>操作成功时返回真值</returns>
		public bool DealEmployee(EmployeeData employeeData)
		{
			// Writes T_E_Sys_Employee rows. No flag is checked here, but employees flagged for
			// deletion need DealUser to remove their accounts, and DealUser checks CanCreateUser.
			// All parameters are created before the transaction is chosen, so a failure among them
			// leaves no connection open.
			System.Data.IDbConnection conn=DAC.CreateConnection(Utility.ConnectString);
			System.Data.IDbTransaction trans=DAC.CreateTransaction();
			System.Data.IDbCommand cmdInsert,cmdDelete,cmdUpdate;
			System.Data.IDataParameter param1=DAC.CreateParameter();
			System.Data.IDataParameter param2=DAC.CreateParameter();
			System.Data.IDataParameter param3=DAC.CreateParameter();
			System.Data.IDataParameter param4=DAC.CreateParameter();
			System.Data.IDataParameter param5=DAC.CreateParameter();
			System.Data.IDataParameter param6=DAC.CreateParameter();
			System.Data.IDataParameter param7=DAC.CreateParameter();
			System.Data.IDataParameter param8=DAC.CreateParameter();
			System.Data.IDataParameter param9=DAC.CreateParameter();
			System.Data.IDataParameter param10=DAC.CreateParameter();
			System.Data.IDataParameter param11=DAC.CreateParameter();
			System.Data.IDataParameter param12=DAC.CreateParameter();
			System.Data.IDataParameter param13=DAC.CreateParameter();
			// param14 is cast to SqlParameter so it can carry SqlDbType.Text for the Picture
			// column. If DAC.CreateParameter returned another provider's parameter, this cast
			// would throw InvalidCastException before the try block, and the exception would leave
			// the method.
			System.Data.SqlClient.SqlParameter param14=(System.Data.SqlClient.SqlParameter)DAC.CreateParameter();
			System.Data.IDataParameter param15=DAC.CreateParameter();
			System.Data.IDataParameter param16=DAC.CreateParameter();
			System.Data.IDataParameter param17=DAC.CreateParameter();
			System.Data.IDataParameter param18=DAC.CreateParameter();
			System.Data.IDataParameter param19=DAC.CreateParameter();
			System.Data.IDataParameter param20=DAC.CreateParameter();
			System.Data.IDataParameter param21=DAC.CreateParameter();
			System.Data.IDataParameter param22=DAC.CreateParameter();
			System.Data.IDataParameter param23=DAC.CreateParameter();
			System.Data.IDataParameter param24=DAC.CreateParameter();
				
			// Same transaction choice as the other Deal methods. The user deletions done through
			// DealUser later in this method run inside whichever transaction is chosen here.
			if(Transaction==null)
			{
				conn.Open();
				trans=conn.BeginTransaction();
			}
			else
			{
				conn=Transaction.Connection ;
				trans=Transaction ;
			}
			try
			{
				// The employee commands are built on the chosen connection. DealUser, called from
				// the loop below, builds its own commands on the same connection through the lent
				// transaction.
				cmdInsert=DAC.CreateCommand();
				cmdInsert.Connection=conn ;
				cmdInsert.CommandText=EMPLOYEE_INSERT_COMMAND;

				cmdUpdate=DAC.CreateCommand();
				cmdUpdate.Connection=conn ;
				cmdUpdate.CommandText=EMPLOYEE_UPDATE_COMMAND;

				cmdDelete=DAC.CreateCommand();
				cmdDelete.Connection=conn ;
				cmdDelete.CommandText=EMPLOYEE_DELETE_COMMAND;

				cmdInsert.Transaction=trans ;
				cmdUpdate.Transaction=trans ;
				cmdDelete.Transaction=trans ;

				// EmployeeID is a string key for inserts and updates. As with departments, the
				// update's WHERE clause uses this same Current value.
				param1.ParameterName="@EmployeeID";
				param1.DbType=System.Data.DbType.String;
				param1.SourceColumn="EmployeeID";
				param1.Direction=System.Data.ParameterDirection.Input; 
				param1.SourceVersion=System.Data.DataRowVersion.Current; 

				param2.ParameterName="@EmployeeName";
				param2.DbType=System.Data.DbType.String;
				param2.SourceColumn="EmployeeName";
				param2.Direction=System.Data.ParameterDirection.Input; 
				param2.SourceVersion=System.Data.DataRowVersion.Current; 

				param3.ParameterName="@Sex";
				param3.DbType=System.Data.DbType.String;
				param3.SourceColumn="Sex";
				param3.Direction=System.Data.ParameterDirection.Input; 
				param3.SourceVersion=System.Data.DataRowVersion.Current; 

				param4.ParameterName="@Birthday";
				// Birthday is the only date column and is bound as DateTime; the remaining
				// personal fields, apart from Picture and IsDel, are strings.
				param4.DbType=System.Data.DbType.DateTime;
				param4.SourceColumn="Birthday";
				param4.Direction=System.Data.ParameterDirection.Input; 
				param4.SourceVersion=System.Data.DataRowVersion.Current; 

				param5.ParameterName="@Folk";
				param5.DbType=System.Data.DbType.String;
				param5.SourceColumn="Folk";
				param5.Direction=System.Data.ParameterDirection.Input; 
				param5.SourceVersion=System.Data.DataRowVersion.Current; 

				param6.ParameterName="@Marriage";
				param6.DbType=System.Data.DbType.String;
				param6.SourceColumn="Marriage";
				param6.Direction=System.Data.ParameterDirection.Input; 
				param6.SourceVersion=System.Data.DataRowVersion.Current; 

				param7.ParameterName="@IDcard";
				param7.DbType=System.Data.DbType.String;
				param7.SourceColumn="IDcard";
				param7.Direction=System.Data.ParameterDirection.Input; 
				param7.SourceVersion=System.Data.DataRowVersion.Current; 

				param8.ParameterName="@Address";
				param8.DbType=System.Data.DbType.String;
				param8.SourceColumn="Address";
				param8.Direction=System.Data.ParameterDirection.Input; 
				param8.SourceVersion=System.Data.DataRowVersion.Current; 

				param9.ParameterName="@City";
				param9.DbType=System.Data.DbType.String;
				param9.SourceColumn="City";
				param9.Direction=System.Data.ParameterDirection.Input; 
				param9.SourceVersion=System.Data.DataRowVersion.Current; 

				param10.ParameterName="@ZipCode";
				param10.DbType=System.Data.DbType.String;
				param10.SourceColumn="ZipCode";
				param10.Direction=System.Data.ParameterDirection.Input; 
				param10.SourceVersion=System.Data.DataRowVersion.Current; 

				param11.ParameterName="@Degree";
				param11.DbType=System.Data.DbType.String;
				param11.SourceColumn="Degree";
				param11.Direction=System.Data.ParameterDirection.Input; 
				param11.SourceVersion=System.Data.DataRowVersion.Current; 

				param12.ParameterName="@TechTitle";
				param12.DbType=System.Data.DbType.String;
				param12.SourceColumn="TechTitle";
				param12.Direction=System.Data.ParameterDirection.Input; 
				param12.SourceVersion=System.Data.DataRowVersion.Current; 

				param13.ParameterName="@Political";
				param13.DbType=System.Data.DbType.String;
				param13.SourceColumn="Political";
				param13.Direction=System.Data.ParameterDirection.Input; 
				param13.SourceVersion=System.Data.DataRowVersion.Current; 

				// SqlDbType is set directly on the SqlParameter rather than DbType, which is why
				// this one parameter is typed as SqlParameter and not IDataParameter.
				param14.ParameterName="@Picture";
				param14.SqlDbType=System.Data.SqlDbType.Text;
				param14.SourceColumn="Picture";
				param14.Direction=System.Data.ParameterDirection.Input; 
				param14.SourceVersion=System.Data.DataRowVersion.Current; 

				param15.ParameterName="@HeadShip";
				param15.DbType=System.Data.DbType.String;
				param15.SourceColumn="HeadShip";
				param15.Direction=System.Data.ParameterDirection.Input; 
				param15.SourceVersion=System.Data.DataRowVersion.Current; 

				param16.ParameterName="@Homephone";
				param16.DbType=System.Data.DbType.String;
				param16.SourceColumn="Homephone";
				param16.Direction=System.Data.ParameterDirection.Input; 
				param16.SourceVersion=System.Data.DataRowVersion.Current; 

				param17.ParameterName="@Cellphone";
				param17.DbType=System.Data.DbType.String;
				param17.SourceColumn="Cellphone";
				param17.Direction=System.Data.ParameterDirection.Input; 
				param17.SourceVersion=System.Data.DataRowVersion.Current; 

				param18.ParameterName="@Officephone1";
				param18.DbType=System.Data.DbType.String;
				param18.SourceColumn="Officephone1";
				param18.Direction=System.Data.ParameterDirection.Input; 
				param18.SourceVersion=System.Data.DataRowVersion.Current; 

				param19.ParameterName="@Officephone2";
				param19.DbType=System.Data.DbType.String;
				param19.SourceColumn="Officephone2";
				param19.Direction=System.Data.ParameterDirection.Input; 
				param19.SourceVersion=System.Data.DataRowVersion.Current; 

				param20.ParameterName="@EnglishLevel";
				param20.DbType=System.Data.DbType.String;
				param20.SourceColumn="EnglishLevel";
				param20.Direction=System.Data.ParameterDirection.Input; 
				param20.SourceVersion=System.Data.DataRowVersion.Current; 

				param21.ParameterName="@Speciality";
				param21.DbType=System.Data.DbType.String;
				param21.SourceColumn="Speciality";
				param21.Direction=System.Data.ParameterDirection.Input; 
				param21.SourceVersion=System.Data.DataRowVersion.Current; 

				param22.ParameterName="@Major";
				param22.DbType=System.Data.DbType.String;
				param22.SourceColumn="Major";
				param22.Direction=System.Data.ParameterDirection.Input; 
				param22.SourceVersion=System.Data.DataRowVersion.Current; 

				param23.ParameterName="@GraduateSchool";
				param23.DbType=System.Data.DbType.String;
				param23.SourceColumn="GraduateSchool";
				param23.Direction=System.Data.ParameterDirection.Input; 
				param23.SourceVersion=System.Data.DataRowVersion.Current; 

				// IsDel goes out as Int32, matching the "1" test in the loop below, where an
				// integer 1 prints as "1".
				param24.ParameterName="@IsDel";
				param24.DbType=System.Data.DbType.Int32;
				param24.SourceColumn="IsDel";
				param24.Direction=System.Data.ParameterDirection.Input; 
				param24.SourceVersion=System.Data.DataRowVersion.Current; 

				// Remark is the twenty-fifth parameter and completes the column list of
				// EMPLOYEE_INSERT_COMMAND.
				System.Data.IDataParameter param25=DAC.CreateParameter();
				param25.ParameterName="@Remark";
				param25.DbType=System.Data.DbType.String;
				param25.SourceColumn="Remark";
				param25.Direction=System.Data.ParameterDirection.Input; 
				param25.SourceVersion=System.Data.DataRowVersion.Current; 

				// Twenty-five slots, one for each insert column. The same order is repeated for
				// the update so both lists line up with their SQL.
				System.Data.IDataParameter[] param_Array1=DAC.CreateParameterArray(25) ;
				param_Array1[0]=param1 ;
				param_Array1[1]=param2 ;
				param_Array1[2]=param3 ;
				param_Array1[3]=param4 ;
				param_Array1[4]=param5 ;
				param_Array1[5]=param6 ;
				param_Array1[6]=param7 ;
				param_Array1[7]=param8 ;
				param_Array1[8]=param9 ;
				param_Array1[9]=param10 ;
				param_Array1[10]=param11 ;
				param_Array1[11]=param12 ;
				param_Array1[12]=param13 ;
				param_Array1[13]=param14 ;
				param_Array1[14]=param15 ;
				param_Array1[15]=param16 ;
				param_Array1[16]=param17 ;
				param_Array1[17]=param18 ;
				param_Array1[18]=param19 ;
				param_Array1[19]=param20 ;
				param_Array1[20]=param21 ;
				param_Array1[21]=param22 ;
				param_Array1[22]=param23 ;
				param_Array1[23]=param24 ;
				param_Array1[24]=param25 ;

				for(int i=0;i<param_Array1.Length;i++)
				{
					cmdInsert.Parameters.Add(param_Array1[i]) ;
				}

				// The update set is rebuilt from scratch, since every object in param_Array1 is
				// now owned by cmdInsert.
				param1=DAC.CreateParameter();
				param1.ParameterName="@EmployeeID";
				param1.DbType=System.Data.DbType.String;
				param1.SourceColumn="EmployeeID";
				param1.Direction=System.Data.ParameterDirection.Input; 
				param1.SourceVersion=System.Data.DataRowVersion.Current; 

				param2=DAC.CreateParameter();
				param2.ParameterName="@EmployeeName";
				param2.DbType=System.Data.DbType.String;
				param2.SourceColumn="EmployeeName";
				param2.Direction=System.Data.ParameterDirection.Input; 
				param2.SourceVersion=System.Data.DataRowVersion.Current; 

				param3=DAC.CreateParameter();
				param3.ParameterName="@Sex";
				param3.DbType=System.Data.DbType.String;
				param3.SourceColumn="Sex";
				param3.Direction=System.Data.ParameterDirection.Input; 
				param3.SourceVersion=System.Data.DataRowVersion.Current; 

				param4=DAC.CreateParameter();
				param4.ParameterName="@Birthday";
				param4.DbType=System.Data.DbType.DateTime;
				param4.SourceColumn="Birthday";
				param4.Direction=System.Data.ParameterDirection.Input; 
				param4.SourceVersion=System.Data.DataRowVersion.Current; 

				param5=DAC.CreateParameter();
				param5.ParameterName="@Folk";
				param5.DbType=System.Data.DbType.String;
				param5.SourceColumn="Folk";
				param5.Direction=System.Data.ParameterDirection.Input; 
				param5.SourceVersion=System.Data.DataRowVersion.Current; 

				param6=DAC.CreateParameter();
				param6.ParameterName="@Marriage";
				param6.DbType=System.Data.DbType.String;
				param6.SourceColumn="Marriage";
				param6.Direction=System.Data.ParameterDirection.Input; 
				param6.SourceVersion=System.Data.DataRowVersion.Current; 

				param7=DAC.CreateParameter();
				param7.ParameterName="@IDcard";
				param7.DbType=System.Data.DbType.String;
				param7.SourceColumn="IDcard";
				param7.Direction=System.Data.ParameterDirection.Input; 
				param7.SourceVersion=System.Data.DataRowVersion.Current; 

				param8=DAC.CreateParameter();
				param8.ParameterName="@Address";
				param8.DbType=System.Data.DbType.String;
				param8.SourceColumn="Address";
				param8.Direction=System.Data.ParameterDirection.Input; 
				param8.SourceVersion=System.Data.DataRowVersion.Current; 

				param9=DAC.CreateParameter();
				param9.ParameterName="@City";
				param9.DbType=System.Data.DbType.String;
				param9.SourceColumn="City";
				param9.Direction=System.Data.ParameterDirection.Input; 
				param9.SourceVersion=System.Data.DataRowVersion.Current; 

				param10=DAC.CreateParameter();
				param10.ParameterName="@ZipCode";
				param10.DbType=System.Data.DbType.String;
				param10.SourceColumn="ZipCode";
				param10.Direction=System.Data.ParameterDirection.Input; 
				param10.SourceVersion=System.Data.DataRowVersion.Current; 

				param11=DAC.CreateParameter();
				param11.ParameterName="@Degree";
				param11.DbType=System.Data.DbType.String;
				param11.SourceColumn="Degree";
				param11.Direction=System.Data.ParameterDirection.Input; 
				param11.SourceVersion=System.Data.DataRowVersion.Current; 

				param12=DAC.CreateParameter();
				param12.ParameterName="@TechTitle";
				param12.DbType=System.Data.DbType.String;
				param12.SourceColumn="TechTitle";
				param12.Direction=System.Data.ParameterDirection.Input; 
				param12.SourceVersion=System.Data.DataRowVersion.Current; 

				param13=DAC.CreateParameter();
				param13.ParameterName="@Political";
				param13.DbType=System.Data.DbType.String;
				param13.SourceColumn="Political";
				param13.Direction=System.Data.ParameterDirection.Input; 
				param13.SourceVersion=System.Data.DataRowVersion.Current; 

				// The cast is repeated for the update command's Picture parameter, with the same
				// InvalidCastException risk; unlike the first one, this one would land in the
				// outer catch.
				param14=(System.Data.SqlClient.SqlParameter)DAC.CreateParameter();
				param14.ParameterName="@Picture";
				param14.SqlDbType=System.Data.SqlDbType.Text;
				param14.SourceColumn="Picture";
				param14.Direction=System.Data.ParameterDirection.Input; 
				param14.SourceVersion=System.Data.DataRowVersion.Current; 

				param15=DAC.CreateParameter();
				param15.ParameterName="@HeadShip";
				param15.DbType=System.Data.DbType.String;
				param15.SourceColumn="HeadShip";
				param15.Direction=System.Data.ParameterDirection.Input; 
				param15.SourceVersion=System.Data.DataRowVersion.Current; 

				param16=DAC.CreateParameter();
				param16.ParameterName="@Homephone";
				param16.DbType=System.Data.DbType.String;
				param16.SourceColumn="Homephone";
				param16.Direction=System.Data.ParameterDirection.Input; 
				param16.SourceVersion=System.Data.DataRowVersion.Current; 

				param17=DAC.CreateParameter();
				param17.ParameterName="@Cellphone";
				param17.DbType=System.Data.DbType.String;
				param17.SourceColumn="Cellphone";
				param17.Direction=System.Data.ParameterDirection.Input; 
				param17.SourceVersion=System.Data.DataRowVersion.Current; 

				param18=DAC.CreateParameter();
				param18.ParameterName="@Officephone1";
				param18.DbType=System.Data.DbType.String;
				param18.SourceColumn="Officephone1";
				param18.Direction=System.Data.ParameterDirection.Input; 
				param18.SourceVersion=System.Data.DataRowVersion.Current; 

				param19=DAC.CreateParameter();
				param19.ParameterName="@Officephone2";
				param19.DbType=System.Data.DbType.String;
				param19.SourceColumn="Officephone2";
				param19.Direction=System.Data.ParameterDirection.Input; 
				param19.SourceVersion=System.Data.DataRowVersion.Current; 

				param20=DAC.CreateParameter();
				param20.ParameterName="@EnglishLevel";
				param20.DbType=System.Data.DbType.String;
				param20.SourceColumn="EnglishLevel";
				param20.Direction=System.Data.ParameterDirection.Input; 
				param20.SourceVersion=System.Data.DataRowVersion.Current; 

				param21=DAC.CreateParameter();
				param21.ParameterName="@Speciality";
				param21.DbType=System.Data.DbType.String;
				param21.SourceColumn="Speciality";
				param21.Direction=System.Data.ParameterDirection.Input; 
				param21.SourceVersion=System.Data.DataRowVersion.Current; 

				param22=DAC.CreateParameter();
				param22.ParameterName="@Major";
				param22.DbType=System.Data.DbType.String;
				param22.SourceColumn="Major";
				param22.Direction=System.Data.ParameterDirection.Input; 
				param22.SourceVersion=System.Data.DataRowVersion.Current; 

				param23=DAC.CreateParameter();
				param23.ParameterName="@GraduateSchool";
				param23.DbType=System.Data.DbType.String;
				param23.SourceColumn="GraduateSchool";
				param23.Direction=System.Data.ParameterDirection.Input; 
				param23.SourceVersion=System.Data.DataRowVersion.Current; 

				param24=DAC.CreateParameter();
				param24.ParameterName="@IsDel";
				param24.DbType=System.Data.DbType.Int32;
				param24.SourceColumn="IsDel";
				param24.Direction=System.Data.ParameterDirection.Input; 
				param24.SourceVersion=System.Data.DataRowVersion.Current; 

				param25=DAC.CreateParameter();
				param25.ParameterName="@Remark";
				param25.DbType=System.Data.DbType.String;
				param25.SourceColumn="Remark";
				param25.Direction=System.Data.ParameterDirection.Input; 
				param25.SourceVersion=System.Data.DataRowVersion.Current; 

				System.Data.IDataParameter[] param_Array2=DAC.CreateParameterArray(25) ;
				param_Array2[0]=param1 ;
				param_Array2[1]=param2 ;
				param_Array2[2]=param3 ;
				param_Array2[3]=param4 ;
				param_Array2[4]=param5 ;
				param_Array2[5]=param6 ;
				param_Array2[6]=param7 ;
				param_Array2[7]=param8 ;
				param_Array2[8]=param9 ;
				param_Array2[9]=param10 ;
				param_Array2[10]=param11 ;
				param_Array2[11]=param12 ;
				param_Array2[12]=param13 ;
				param_Array2[13]=param14 ;
				param_Array2[14]=param15 ;
				param_Array2[15]=param16 ;
				param_Array2[16]=param17 ;
				param_Array2[17]=param18 ;
				param_Array2[18]=param19 ;
				param_Array2[19]=param20 ;
				param_Array2[20]=param21 ;
				param_Array2[21]=param22 ;
				param_Array2[22]=param23 ;
				param_Array2[23]=param24 ;
				param_Array2[24]=param25 ;

			
				for(int i=0;i<param_Array2.Length;i++)
				{
					cmdUpdate.Parameters.Add(param_Array2[i]) ;
				}

				// The delete matches the Original EmployeeID. That is also the only value
				// available for the rows this loop turns into deletions.
				System.Data.IDataParameter param26=DAC.CreateParameter();
				param26.ParameterName="@EmployeeID";
				param26.DbType=System.Data.DbType.String;
				param26.SourceColumn="EmployeeID";
				param26.Direction=System.Data.ParameterDirection.Input; 
				param26.SourceVersion=System.Data.DataRowVersion.Original; 
				System.Data.IDataParameter[] param_Array3=DAC.CreateParameterArray(1) ;
				param_Array3[0]=param26 ;
				for(int i=0;i<param_Array3.Length;i++)
				{
					cmdDelete.Parameters.Add(param_Array3[i]) ;
				}
				// Rows with IsDel "1" become real deletes. Their user accounts are deleted first
				// through DealUser, and then the employee row itself is marked Deleted so that the
				// delete command removes it. Rows the caller deleted go to the delete command as
				// they are.
				foreach(System.Data.DataRow dataRow in employeeData.Tables["T_E_Sys_Employee"].Rows)
				{
					// Only rows not already deleted and with IsDel "1" are turned into deletions
					// here. A row the caller deleted keeps its state and is sent straight to
					// cmdDelete without removing its users first.
					if(dataRow.RowState!=System.Data.DataRowState.Deleted && dataRow["IsDel"].ToString()=="1")
					{
						// The employee ID links to the user rows that must go first;
						// Utility.GetUserDataByEmpID finds them by this value.
						string empID=dataRow["EmployeeID"].ToString() ;
						// The user rows are fetched outside this transaction. DealUser then writes
						// their deletion in this method's transaction, which it takes as the
						// shared one for that call, so they are committed or rolled back with the
						// employees.
						UserData userData=Utility.GetUserDataByEmpID(empID) ;
						foreach(System.Data.DataRow dr in userData.Tables["T_E_Sys_User"].Rows)
						{
							dr.Delete() ;
						}
						// The caller's value is saved from the field, not the property. A shared
						// transaction whose connection has since closed is therefore put back
						// exactly as it was set.
						System.Data.IDbTransaction shared=transaction ;
						transaction=trans ;
						// DealUser returns false both when its write fails and when this manager's
						// CanCreateUser flag is false. It checks the flag before anything else, so
						// an employee with no user rows at all still cannot be deleted without
						// that flag.
						bool usersDeleted=DealUser(userData) ;
						transaction=shared ;
						// Failure aborts the batch. On the private path the transaction, including
						// user deletions already sent for earlier employees, is rolled back.
						// Employee rows marked Deleted in earlier iterations stay marked in the
						// caller's dataset.
						if(usersDeleted==false)
						{
							if(Transaction==null)
							{
								trans.Rollback() ;
								conn.Close() ;
							}
							return(false) ;
						}
						// Delete on an Unchanged or Modified row keeps it in the collection with
						// state Deleted, so the foreach continues over the same rows. The delete
						// command then removes the row using its Original EmployeeID.
						dataRow.Delete() ;
					}
				}
				
				// By the time this runs, every employee flagged in the loop has already had its
				// user accounts deleted within trans.
				if(Transaction==null)
				{
					try
					{
						DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,employeeData,"T_E_Sys_Employee");
						trans.Commit() ;
						return(true) ;
					}
					catch(Exception e)
					{
						ApplicationAssert.CheckCondition(true,"Manager类中的员工数据维护方法出现异常,具体信息:"  + e.Message,ApplicationAssert.LineNumber) ;
						trans.Rollback() ;
						return(false) ;
					}
					finally
					{
						conn.Close() ;
					}
				}
				else
				{
					// Shared path: the user deletions and employee writes both wait for the
					// caller's commit or rollback.
					DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,employeeData,"T_E_Sys_Employee");
					return(true) ;
				}
			}
			catch(Exception e)
			{
				// Also reached when the loop itself throws, for example from GetUserDataByEmpID.
				// The transaction field may then still hold this method's private transaction
				// rather than the caller's.
				if(Transaction==null)
				{
					conn.Close();
				}
				ApplicationAssert.CheckCondition(true,"数据源操作发生错误："  + e.Message,ApplicationAssert.LineNumber) ;
				return(false) ;
			}
		}
		
		/// <summary>
		/// 处理角色数据（新增、更新、删除）
		/// </summary>
		/// <param name="roleData">角色数据集</param>
		/// <returns>操作成功时返回真值</returns>
		public bool DealRole(RoleData roleData)
		{
			// Gated by the CanCreateGroup flag, exposed here as CanDealGroup.
			if(this.CanDealGroup)
			{
				System.Data.IDbConnection conn=DAC.CreateConnection(Utility.ConnectString);
				System.Data.IDbTransaction trans=DAC.CreateTransaction();
				System.Data.IDbCommand cmdInsert,cmdDelete,cmdUpdate;
				System.Data.IDataParameter param1=DAC.CreateParameter();
				System.Data.IDataParameter param2=DAC.CreateParameter();
				System.Data.IDataParameter param3=DAC.CreateParameter();
				System.Data.IDataParameter param4=DAC.CreateParameter();
				System.Data.IDataParameter param5=DAC.CreateParameter();
				System.Data.IDataParameter param6=DAC.CreateParameter();
				System.Data.IDataParameter param7=DAC.CreateParameter();
				System.Data.IDataParameter param8=DAC.CreateParameter();
				
				if(Transaction==null)
				{
					conn.Open();
					trans=conn.BeginTransaction();
				}
				else
				{
					conn=Transaction.Connection ;
					trans=Transaction ;
				}
				try
				{
					cmdInsert=DAC.CreateCommand();
					cmdInsert.Connection=conn ;
					// The insert constant's name is spelled ROLE_INSERT_COMMNAND and is used as it
					// stands.
					cmdInsert.CommandText=ROLE_INSERT_COMMNAND;

					cmdUpdate=DAC.CreateCommand();
					cmdUpdate.Connection=conn ;
					cmdUpdate.CommandText=ROLE_UPDATE_COMMAND;

					cmdDelete=DAC.CreateCommand();
					cmdDelete.Connection=conn ;
					cmdDelete.CommandText=ROLE_DELETE_COMMAND;

					cmdInsert.Transaction=trans ;
					cmdUpdate.Transaction=trans ;
					cmdDelete.Transaction=trans ;

					// Roles have four columns, all sent as strings, RoleState included.
					param1.ParameterName="@RoleID";
					param1.DbType=System.Data.DbType.String;
					param1.SourceColumn="RoleID";
					param1.Direction=System.Data.ParameterDirection.Input; 
					param1.SourceVersion=System.Data.DataRowVersion.Current; 

					param2.ParameterName="@RoleName";
					param2.DbType=System.Data.DbType.String;
					param2.SourceColumn="RoleName";
					param2.Direction=System.Data.ParameterDirection.Input; 
					param2.SourceVersion=System.Data.DataRowVersion.Current; 

					param3.ParameterName="@RoleState";
					param3.DbType=System.Data.DbType.String;
					param3.SourceColumn="RoleState";
					param3.Direction=System.Data.ParameterDirection.Input; 
					param3.SourceVersion=System.Data.DataRowVersion.Current; 

					param4.ParameterName="@RoleNotes";
					param4.DbType=System.Data.DbType.String;
					param4.SourceColumn="RoleNotes";
					param4.Direction=System.Data.ParameterDirection.Input; 
					param4.SourceVersion=System.Data.DataRowVersion.Current; 

					System.Data.IDataParameter[] param_Array1=DAC.CreateParameterArray(4) ;
					param_Array1[0]=param1 ;
					param_Array1[1]=param2 ;
					param_Array1[2]=param3 ;
					param_Array1[3]=param4 ;

					for(int i=0;i<param_Array1.Length;i++)
					{
						cmdInsert.Parameters.Add(param_Array1[i]) ;
					}

					// param5 to param8 are separate objects from the insert set, so no parameter
					// is shared between the two commands.
					param5.ParameterName="@RoleID";
					param5.DbType=System.Data.DbType.String;
					param5.SourceColumn="RoleID";
					param5.Direction=System.Data.ParameterDirection.Input; 
					param5.SourceVersion=System.Data.DataRowVersion.Current; 

					param6.ParameterName="@RoleName";
					param6.DbType=System.Data.DbType.String;
					param6.SourceColumn="RoleName";
					param6.Direction=System.Data.ParameterDirection.Input; 
					param6.SourceVersion=System.Data.DataRowVersion.Current; 

					param7.ParameterName="@RoleState";
					param7.DbType=System.Data.DbType.String;
					param7.SourceColumn="RoleState";
					param7.Direction=System.Data.ParameterDirection.Input; 
					param7.SourceVersion=System.Data.DataRowVersion.Current; 

					param8.ParameterName="@RoleNotes";
					param8.DbType=System.Data.DbType.String;
					param8.SourceColumn="RoleNotes";
					param8.Direction=System.Data.ParameterDirection.Input; 
					param8.SourceVersion=System.Data.DataRowVersion.Current; 

					System.Data.IDataParameter[] param_Array2=DAC.CreateParameterArray(4) ;
					param_Array2[0]=param5 ;
					param_Array2[1]=param6 ;
					param_Array2[2]=param7 ;
					param_Array2[3]=param8 ;
				
					for(int i=0;i<param_Array2.Length;i++)
					{
						cmdUpdate.Parameters.Add(param_Array2[i]) ;
					}

					// Deletions match on the Original RoleID, as in the other Deal methods.
					System.Data.IDataParameter paramx=DAC.CreateParameter();
					paramx.ParameterName="@RoleID";
					paramx.DbType=System.Data.DbType.String;
					paramx.SourceColumn="RoleID";
					paramx.Direction=System.Data.ParameterDirection.Input; 
					paramx.SourceVersion=System.Data.DataRowVersion.Original; 
					System.Data.IDataParameter[] param_Array3=DAC.CreateParameterArray(1) ;
					param_Array3[0]=paramx ;
					for(int i=0;i<param_Array3.Length;i++)
					{
						cmdDelete.Parameters.Add(param_Array3[i]) ;
					}
				
					// Unlike DealDepartment, which checks IsDel, this loop checks rows the caller
					// has already deleted. A role still tied to any employee blocks the whole
					// batch.
					foreach(System.Data.DataRow dataRow in roleData.Tables["T_E_Sys_Role"].Rows)
					{
						if(dataRow.RowState==System.Data.DataRowState.Deleted)
						{
							// RejectChanges turns the Deleted row back to Unchanged with its
							// original values, so Role can read its columns; reading a Deleted
							// row's Current values would throw. Any edits made before the deletion
							// are discarded here.
							dataRow.RejectChanges() ;
							Role role=new Role(dataRow) ;
							// The employee lookup goes through Role and is not part of this
							// method's transaction. A single returned row is enough to refuse the
							// deletion.
							EmployeeData employeeData=role.GetEmployee() ;
							if(employeeData.Tables["T_E_Sys_Employee"].Rows.Count>0)
							{
								ApplicationAssert.CheckCondition(true,"角色存在员工,删除员工后才能删除本角色!",ApplicationAssert.LineNumber) ;
								// The caller's row is left deleted, as it came in.
								dataRow.Delete() ;
								if(Transaction==null)
								{
									trans.Rollback() ;
									conn.Close() ;
								}
								return(false) ;
							}
							// The row is deleted again so that cmdDelete still sees it. A row that
							// was Added and then deleted never reaches this loop, because deleting
							// an Added row removes it from the table.
							dataRow.Delete() ;
						}
					}
					// Every deleted role has been checked and restored to Deleted, so the dataset
					// now reaches the adapter in the state the caller gave it.
					if(Transaction==null)
					{
						try
						{
							DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,roleData,"T_E_Sys_Role");
							trans.Commit() ;
							return(true) ;
						}
						catch(Exception e)
						{
							ApplicationAssert.CheckCondition(true,"Manager类中的角色(岗位)数据维护方法出现异常,具体信息:"  + e.Message,ApplicationAssert.LineNumber) ;
							trans.Rollback() ;
							return(false) ;
						}
						finally
						{
							conn.Close() ;
						}
					}
					else
					{
						DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,roleData,"T_E_Sys_Role");
						return(true) ;
					}
				}
				catch(Exception e)
				{
					if(Transaction==null)
					{
						conn.Close();
					}
					ApplicationAssert.CheckCondition(true,"数据源操作发生错误："  + e.Message,ApplicationAssert.LineNumber) ;
					return(false) ;
				}
			}
			// Reached only when CanDealGroup is false; the role table is not touched.
			return(false) ;
		}

		/// <summary>
		/// 处理用户数据（新增、更新、删除）
		/// </summary>
		/// <param name="userData">用户数据集</param>
		/// <returns>操作成功时返回真值</returns>
		public bool DealUser(UserData userData)
		{
			// Gated by CanCreateUser. DealEmployee calls this with the transaction field pointing
			// at its own transaction, so in that case the shared branch is taken and nothing is
			// committed here.
			if(this.CanDealUser)
			{
				System.Data.IDbConnection conn=DAC.CreateConnection(Utility.ConnectString);
				System.Data.IDbTransaction trans=DAC.CreateTransaction();
				System.Data.IDbCommand cmdInsert,cmdDelete,cmdUpdate;
				System.Data.IDataParameter param1=DAC.CreateParameter();
				System.Data.IDataParameter param2=DAC.CreateParameter();
				System.Data.IDataParameter param3=DAC.CreateParameter();
				System.Data.IDataParameter param4=DAC.CreateParameter();
				System.Data.IDataParameter param5=DAC.CreateParameter();
				System.Data.IDataParameter param6=DAC.CreateParameter();
				System.Data.IDataParameter param7=DAC.CreateParameter();
				System.Data.IDataParameter param8=DAC.CreateParameter();
				System.Data.IDataParameter param9=DAC.CreateParameter();
				System.Data.IDataParameter param10=DAC.CreateParameter();
				System.Data.IDataParameter param11=DAC.CreateParameter();
				System.Data.IDataParameter param12=DAC.CreateParameter();
				System.Data.IDataParameter param13=DAC.CreateParameter();
				System.Data.IDataParameter param14=DAC.CreateParameter();
				
				// When called from DealEmployee, the lent transaction's connection is open, so
				// Transaction returns it and this branch reuses that connection.
				if(Transaction==null)
				{
					conn.Open();
					trans=conn.BeginTransaction();
				}
				else
				{
					conn=Transaction.Connection ;
					trans=Transaction ;
				}
				try
				{
					cmdInsert=DAC.CreateCommand();
					cmdInsert.Connection=conn ;
					cmdInsert.CommandText=USER_INSERT_COMMAND;

					cmdUpdate=DAC.CreateCommand();
					cmdUpdate.Connection=conn ;
					cmdUpdate.CommandText=USER_UPDATE_COMMAND;

					cmdDelete=DAC.CreateCommand();
					cmdDelete.Connection=conn ;
					cmdDelete.CommandText=USER_DELETE_COMMAND;

					cmdInsert.Transaction=trans ;
					cmdUpdate.Transaction=trans ;
					cmdDelete.Transaction=trans ;

					// Fifteen columns of T_E_Sys_User are bound for inserts, in the same order as
					// USER_INSERT_COMMAND.
					param1.ParameterName="@UserName";
					param1.DbType=System.Data.DbType.String;
					param1.SourceColumn="UserName";
					param1.Direction=System.Data.ParameterDirection.Input; 
					param1.SourceVersion=System.Data.DataRowVersion.Current; 

					param2.ParameterName="@LoginPass";
					param2.DbType=System.Data.DbType.String;
					param2.SourceColumn="LoginPass";
					param2.Direction=System.Data.ParameterDirection.Input; 
					param2.SourceVersion=System.Data.DataRowVersion.Current; 

					param3.ParameterName="@EmployeeID";
					param3.DbType=System.Data.DbType.String;
					param3.SourceColumn="EmployeeID";
					param3.Direction=System.Data.ParameterDirection.Input; 
					param3.SourceVersion=System.Data.DataRowVersion.Current; 

					// isOnline, ISLock, RePass, ISDefault, LoginType and CanMultiLogin are sent as
					// Int32 flags or codes; the password and name fields are strings.
					param4.ParameterName="@isOnline";
					param4.DbType=System.Data.DbType.Int32;
					param4.SourceColumn="isOnline";
					param4.Direction=System.Data.ParameterDirection.Input; 
					param4.SourceVersion=System.Data.DataRowVersion.Current; 

					param5.ParameterName="@ISLock";
					param5.DbType=System.Data.DbType.Int32;
					param5.SourceColumn="ISLock";
					param5.Direction=System.Data.ParameterDirection.Input; 
					param5.SourceVersion=System.Data.DataRowVersion.Current; 

					param6.ParameterName="@RePass";
					param6.DbType=System.Data.DbType.Int32;
					param6.SourceColumn="RePass";
					param6.Direction=System.Data.ParameterDirection.Input; 
					param6.SourceVersion=System.Data.DataRowVersion.Current; 

					param7.ParameterName="@ISDefault";
					param7.DbType=System.Data.DbType.Int32;
					param7.SourceColumn="ISDefault";
					param7.Direction=System.Data.ParameterDirection.Input; 
					param7.SourceVersion=System.Data.DataRowVersion.Current; 

					// CreateDate and RecentDate are bound as DateTime from the row as they are;
					// nothing here fills them in.
					param8.ParameterName="@CreateDate";
					param8.DbType=System.Data.DbType.DateTime;
					param8.SourceColumn="CreateDate";
					param8.Direction=System.Data.ParameterDirection.Input; 
					param8.SourceVersion=System.Data.DataRowVersion.Current; 

					param9.ParameterName="@RecentDate";
					param9.DbType=System.Data.DbType.DateTime;
					param9.SourceColumn="RecentDate";
					param9.Direction=System.Data.ParameterDirection.Input; 
					param9.SourceVersion=System.Data.DataRowVersion.Current; 

					param10.ParameterName="@LockReason";
					param10.DbType=System.Data.DbType.String;
					param10.SourceColumn="LockReason";
					param10.Direction=System.Data.ParameterDirection.Input; 
					param10.SourceVersion=System.Data.DataRowVersion.Current; 

					param11.ParameterName="@LoginType";
					param11.DbType=System.Data.DbType.Int32;
					param11.SourceColumn="LoginType";
					param11.Direction=System.Data.ParameterDirection.Input; 
					param11.SourceVersion=System.Data.DataRowVersion.Current; 

					param12.ParameterName="@SignPWD";
					param12.DbType=System.Data.DbType.String;
					param12.SourceColumn="SignPWD";
					param12.Direction=System.Data.ParameterDirection.Input; 
					param12.SourceVersion=System.Data.DataRowVersion.Current; 

					param13.ParameterName="@LoginIP";
					param13.DbType=System.Data.DbType.String;
					param13.SourceColumn="LoginIP";
					param13.Direction=System.Data.ParameterDirection.Input; 
					param13.SourceVersion=System.Data.DataRowVersion.Current; 

					param14.ParameterName="@CanMultiLogin";
					param14.DbType=System.Data.DbType.Int32;
					param14.SourceColumn="CanMultiLogin";
					param14.Direction=System.Data.ParameterDirection.Input; 
					param14.SourceVersion=System.Data.DataRowVersion.Current; 

					// Remark is declared inside the try, unlike the other fourteen, and completes
					// the insert list.
					System.Data.IDataParameter param15=DAC.CreateParameter();
					param15.ParameterName="@Remark";
					param15.DbType=System.Data.DbType.String;
					param15.SourceColumn="Remark";
					param15.Direction=System.Data.ParameterDirection.Input; 
					param15.SourceVersion=System.Data.DataRowVersion.Current; 

					// Fifteen slots for fifteen INSERT columns; the update array below needs one
					// more.
					System.Data.IDataParameter[] param_Array1=DAC.CreateParameterArray(15) ;
					param_Array1[0]=param1 ;
					param_Array1[1]=param2 ;
					param_Array1[2]=param3 ;
					param_Array1[3]=param4 ;
					param_Array1[4]=param5 ;
					param_Array1[5]=param6 ;
					param_Array1[6]=param7 ;
					param_Array1[7]=param8 ;
					param_Array1[8]=param9 ;
					param_Array1[9]=param10 ;
					param_Array1[10]=param11 ;
					param_Array1[11]=param12 ;
					param_Array1[12]=param13 ;
					param_Array1[13]=param14 ;
					param_Array1[14]=param15 ;

					for(int i=0;i<param_Array1.Length;i++)
					{
						cmdInsert.Parameters.Add(param_Array1[i]) ;
					}

					// The update set is rebuilt so none of its objects belongs to cmdInsert.
					param1=DAC.CreateParameter();
					param1.ParameterName="@UserName";
					param1.DbType=System.Data.DbType.String;
					param1.SourceColumn="UserName";
					param1.Direction=System.Data.ParameterDirection.Input; 
					param1.SourceVersion=System.Data.DataRowVersion.Current; 

					// @UserName2 reads UserName from the Original version, so USER_UPDATE_COMMAND
					// finds the row under its old name while @UserName writes the new one.
					// Example: a row renamed from "old" to "new" runs SET UserName = "new" WHERE
					// UserName = "old".
					System.Data.IDataParameter paramx=DAC.CreateParameter();
					paramx.ParameterName="@UserName2";
					paramx.DbType=System.Data.DbType.String;
					paramx.SourceColumn="UserName";
					paramx.Direction=System.Data.ParameterDirection.Input; 
					paramx.SourceVersion=System.Data.DataRowVersion.Original; 

					param2=DAC.CreateParameter();
					param2.ParameterName="@LoginPass";
					param2.DbType=System.Data.DbType.String;
					param2.SourceColumn="LoginPass";
					param2.Direction=System.Data.ParameterDirection.Input; 
					param2.SourceVersion=System.Data.DataRowVersion.Current; 

					param3=DAC.CreateParameter();
					param3.ParameterName="@EmployeeID";
					param3.DbType=System.Data.DbType.String;
					param3.SourceColumn="EmployeeID";
					param3.Direction=System.Data.ParameterDirection.Input; 
					param3.SourceVersion=System.Data.DataRowVersion.Current; 

					param4=DAC.CreateParameter();
					param4.ParameterName="@isOnline";
					param4.DbType=System.Data.DbType.Int32;
					param4.SourceColumn="isOnline";
					param4.Direction=System.Data.ParameterDirection.Input; 
					param4.SourceVersion=System.Data.DataRowVersion.Current; 

					param5=DAC.CreateParameter();
					param5.ParameterName="@ISLock";
					param5.DbType=System.Data.DbType.Int32;
					param5.SourceColumn="ISLock";
					param5.Direction=System.Data.ParameterDirection.Input; 
					param5.SourceVersion=System.Data.DataRowVersion.Current; 

					param6=DAC.CreateParameter();
					param6.ParameterName="@RePass";
					param6.DbType=System.Data.DbType.Int32;
					param6.SourceColumn="RePass";
					param6.Direction=System.Data.ParameterDirection.Input; 
					param6.SourceVersion=System.Data.DataRowVersion.Current; 

					param7=DAC.CreateParameter();
					param7.ParameterName="@ISDefault";
					param7.DbType=System.Data.DbType.Int32;
					param7.SourceColumn="ISDefault";
					param7.Direction=System.Data.ParameterDirection.Input; 
					param7.SourceVersion=System.Data.DataRowVersion.Current; 

					param8=DAC.CreateParameter();
					param8.ParameterName="@CreateDate";
					param8.DbType=System.Data.DbType.DateTime;
					param8.SourceColumn="CreateDate";
					param8.Direction=System.Data.ParameterDirection.Input; 
					param8.SourceVersion=System.Data.DataRowVersion.Current; 

					param9=DAC.CreateParameter();
					param9.ParameterName="@RecentDate";
					param9.DbType=System.Data.DbType.DateTime;
					param9.SourceColumn="RecentDate";
					param9.Direction=System.Data.ParameterDirection.Input; 
					param9.SourceVersion=System.Data.DataRowVersion.Current; 

					param10=DAC.CreateParameter();
					param10.ParameterName="@LockReason";
					param10.DbType=System.Data.DbType.String;
					param10.SourceColumn="LockReason";
					param10.Direction=System.Data.ParameterDirection.Input; 
					param10.SourceVersion=System.Data.DataRowVersion.Current; 

					param11=DAC.CreateParameter();
					param11.ParameterName="@LoginType";
					param11.DbType=System.Data.DbType.Int32;
					param11.SourceColumn="LoginType";
					param11.Direction=System.Data.ParameterDirection.Input; 
					param11.SourceVersion=System.Data.DataRowVersion.Current; 

					param12=DAC.CreateParameter();
					param12.ParameterName="@SignPWD";
					param12.DbType=System.Data.DbType.String;
					param12.SourceColumn="SignPWD";
					param12.Direction=System.Data.ParameterDirection.Input; 
					param12.SourceVersion=System.Data.DataRowVersion.Current; 

					param13=DAC.CreateParameter();
					param13.ParameterName="@LoginIP";
					param13.DbType=System.Data.DbType.String;
					param13.SourceColumn="LoginIP";
					param13.Direction=System.Data.ParameterDirection.Input; 
					param13.SourceVersion=System.Data.DataRowVersion.Current; 

					param14=DAC.CreateParameter();
					param14.ParameterName="@CanMultiLogin";
					param14.DbType=System.Data.DbType.Int32;
					param14.SourceColumn="CanMultiLogin";
					param14.Direction=System.Data.ParameterDirection.Input; 
					param14.SourceVersion=System.Data.DataRowVersion.Current; 

					param15=DAC.CreateParameter();
					param15.ParameterName="@Remark";
					param15.DbType=System.Data.DbType.String;
					param15.SourceColumn="Remark";
					param15.Direction=System.Data.ParameterDirection.Input; 
					param15.SourceVersion=System.Data.DataRowVersion.Current; 

					// Sixteen slots: the fifteen SET values plus @UserName2 for the WHERE clause.
					System.Data.IDataParameter[] param_Array2=DAC.CreateParameterArray(16) ;
					param_Array2[0]=param1 ;
					param_Array2[1]=param2 ;
					param_Array2[2]=param3 ;
					param_Array2[3]=param4 ;
					param_Array2[4]=param5 ;
					param_Array2[5]=param6 ;
					param_Array2[6]=param7 ;
					param_Array2[7]=param8 ;
					param_Array2[8]=param9 ;
					param_Array2[9]=param10 ;
					param_Array2[10]=param11 ;
					param_Array2[11]=param12 ;
					param_Array2[12]=param13 ;
					param_Array2[13]=param14 ;
					param_Array2[14]=param15 ;
					// paramx goes last; with parameters bound by name its position does not
					// matter, only its name.
					param_Array2[15]=paramx ;

					for(int i=0;i<param_Array2.Length;i++)
					{
						cmdUpdate.Parameters.Add(param_Array2[i]) ;
					}

					// The delete uses the Original UserName, so a row renamed and then deleted in
					// the same batch is removed under the name it has in the database.
					System.Data.IDataParameter param16=DAC.CreateParameter();
					param16.ParameterName="@UserName";
					param16.DbType=System.Data.DbType.String;
					param16.SourceColumn="UserName";
					param16.Direction=System.Data.ParameterDirection.Input; 
					param16.SourceVersion=System.Data.DataRowVersion.Original; 
					System.Data.IDataParameter[] param_Array3=DAC.CreateParameterArray(1) ;
					param_Array3[0]=param16 ;
					for(int i=0;i<param_Array3.Length;i++)
					{
						cmdDelete.Parameters.Add(param_Array3[i]) ;
					}
					
					// As elsewhere, Transaction is read again. In DealEmployee's call it still
					// returns the lent transaction, so this branch is skipped.
					if(Transaction==null)
					{
						try
						{
							DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,userData,"T_E_Sys_User");
							trans.Commit() ;
							return(true) ;
						}
						catch(Exception e)
						{
							ApplicationAssert.CheckCondition(true,"Manager类中的用户数据维护方法出现异常,具体信息:"  + e.Message,ApplicationAssert.LineNumber) ;
							trans.Rollback() ;
							return(false) ;
						}
						finally
						{
							conn.Close() ;
						}
					}
					else
					{
						// Used by DealEmployee's call. A failure here reaches the outer catch,
						// which returns false without closing the lent connection.
						DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,userData,"T_E_Sys_User");
						return(true) ;
					}
				}
				catch(Exception e)
				{
					if(Transaction==null)
					{
						conn.Close();
					}
					ApplicationAssert.CheckCondition(true,"数据源操作发生错误："  + e.Message,ApplicationAssert.LineNumber) ;
					return(false) ;
				}
			}
			// Reached only when CanCreateUser is false. DealEmployee treats this the same as a
			// failed write.
			return(false) ;
		}

		/// <summary>
		/// 处理角色员工数据（新增、更新、删除）
		/// </summary>
		/// <param name="role_employee_Data">角色员工数据集</param>
		/// <returns>操作成功时返回真值</returns>
		public bool Deal_Role_Employee(Role_Employee_Data role_employee_Data)
		{
			// Writes T_E_Sys_Role_Employee rows, which link roles to employees. No capability flag
			// is checked.
			System.Data.IDbConnection conn=DAC.CreateConnection(Utility.ConnectString);
			System.Data.IDbTransaction trans=DAC.CreateTransaction();
			System.Data.IDbCommand cmdInsert,cmdDelete,cmdUpdate;
			System.Data.IDataParameter param2=DAC.CreateParameter();
			System.Data.IDataParameter param3=DAC.CreateParameter();
			System.Data.IDataParameter param4=DAC.CreateParameter();
			System.Data.IDataParameter param5=DAC.CreateParameter();
			System.Data.IDataParameter param6=DAC.CreateParameter();
			System.Data.IDataParameter param7=DAC.CreateParameter();
			System.Data.IDataParameter param8=DAC.CreateParameter();
			System.Data.IDataParameter param9=DAC.CreateParameter();
			System.Data.IDataParameter param10=DAC.CreateParameter();
			
			if(Transaction==null)
			{
				conn.Open();
				trans=conn.BeginTransaction();
			}
			else
			{
				conn=Transaction.Connection ;
				trans=Transaction ;
			}
			try
			{
				cmdInsert=DAC.CreateCommand();
				cmdInsert.Connection=conn ;
				cmdInsert.CommandText=ROLE_EMPLOYEE_INSERT_COMMAND;

				cmdUpdate=DAC.CreateCommand();
				cmdUpdate.Connection=conn ;
				cmdUpdate.CommandText=ROLE_EMPLOYEE_UPDATE_COMMAND;

				cmdDelete=DAC.CreateCommand();
				cmdDelete.Connection=conn ;
				cmdDelete.CommandText=ROLE_EMPLOYEE_DELETE_COMMAND;

				cmdInsert.Transaction=trans ;
				cmdUpdate.Transaction=trans ;
				cmdDelete.Transaction=trans ;

				// Both IDs and EmployeeID are strings; RoleEmployeeType is the only numeric
				// column, bound as Int32.
				param2.ParameterName="@RoleEmployeeID";
				param2.DbType=System.Data.DbType.String;
				param2.SourceColumn="RoleEmployeeID";
				param2.Direction=System.Data.ParameterDirection.Input; 
				param2.SourceVersion=System.Data.DataRowVersion.Current; 

				param3.ParameterName="@RoleID";
				param3.DbType=System.Data.DbType.String;
				param3.SourceColumn="RoleID";
				param3.Direction=System.Data.ParameterDirection.Input; 
				param3.SourceVersion=System.Data.DataRowVersion.Current; 

				param4.ParameterName="@EmployeeID";
				param4.DbType=System.Data.DbType.String;
				param4.SourceColumn="EmployeeID";
				param4.Direction=System.Data.ParameterDirection.Input; 
				param4.SourceVersion=System.Data.DataRowVersion.Current; 

				// RoleEmployeeType goes as Int32 for both insert and update.
				param5.ParameterName="@RoleEmployeeType";
				param5.DbType=System.Data.DbType.Int32;
				param5.SourceColumn="RoleEmployeeType";
				param5.Direction=System.Data.ParameterDirection.Input; 
				param5.SourceVersion=System.Data.DataRowVersion.Current; 

				System.Data.IDataParameter[] param_Array1=DAC.CreateParameterArray(4) ;
				param_Array1[0]=param2 ;
				param_Array1[1]=param3 ;
				param_Array1[2]=param4 ;
				param_Array1[3]=param5 ;

				for(int i=0;i<param_Array1.Length;i++)
				{
					cmdInsert.Parameters.Add(param_Array1[i]) ;
				}

				// Update parameters are separate objects; @RoleEmployeeID fills both the SET list
				// and the WHERE clause with the Current value.
				param6.ParameterName="@RoleEmployeeID";
				param6.DbType=System.Data.DbType.String;
				param6.SourceColumn="RoleEmployeeID";
				param6.Direction=System.Data.ParameterDirection.Input; 
				param6.SourceVersion=System.Data.DataRowVersion.Current; 

				param7.ParameterName="@RoleID";
				param7.DbType=System.Data.DbType.String;
				param7.SourceColumn="RoleID";
				param7.Direction=System.Data.ParameterDirection.Input; 
				param7.SourceVersion=System.Data.DataRowVersion.Current; 

				param8.ParameterName="@EmployeeID";
				param8.DbType=System.Data.DbType.String;
				param8.SourceColumn="EmployeeID";
				param8.Direction=System.Data.ParameterDirection.Input; 
				param8.SourceVersion=System.Data.DataRowVersion.Current; 

				param9.ParameterName="@RoleEmployeeType";
				param9.DbType=System.Data.DbType.Int32;
				param9.SourceColumn="RoleEmployeeType";
				param9.Direction=System.Data.ParameterDirection.Input; 
				param9.SourceVersion=System.Data.DataRowVersion.Current; 

				System.Data.IDataParameter[] param_Array2=DAC.CreateParameterArray(4) ;
				param_Array2[0]=param6 ;
				param_Array2[1]=param7 ;
				param_Array2[2]=param8 ;
				param_Array2[3]=param9 ;
				for(int i=0;i<param_Array2.Length;i++)
				{
					cmdUpdate.Parameters.Add(param_Array2[i]) ;
				}
				// Deleted links are matched by their Original RoleEmployeeID.
				param10.ParameterName="@RoleEmployeeID";
				param10.DbType=System.Data.DbType.String;
				param10.SourceColumn="RoleEmployeeID";
				param10.Direction=System.Data.ParameterDirection.Input; 
				param10.SourceVersion=System.Data.DataRowVersion.Original; 
				System.Data.IDataParameter[] param_Array3=DAC.CreateParameterArray(1) ;
				param_Array3[0]=param10 ;
				for(int i=0;i<param_Array3.Length;i++)
				{
					cmdDelete.Parameters.Add(param_Array3[i]) ;
				}
				
				// No pre-checks here: the batch goes straight to UpdateDataset once the commands
				// are ready.
				if(Transaction==null)
				{
					try
					{
						DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,role_employee_Data,"T_E_Sys_Role_Employee");
						trans.Commit() ;
						return(true) ;
					}
					catch(Exception e)
					{
						ApplicationAssert.CheckCondition(true,"Manager类中的角色员工数据维护方法出现异常,具体信息:"  + e.Message,ApplicationAssert.LineNumber) ;
						trans.Rollback() ;
						return(false) ;
					}
					finally
					{
						conn.Close() ;
					}
				}
				else
				{
					DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,role_employee_Data,"T_E_Sys_Role_Employee");
					return(true) ;
				}
			}
			catch(Exception e)
			{
				if(Transaction==null)
				{
					conn.Close();
				}
				ApplicationAssert.CheckCondition(true,"数据源操作发生错误："  + e.Message,ApplicationAssert.LineNumber) ;
				return(false) ;
			}

		}

		/// <summary>
		/// 处理角色授权数据（新增、更新、删除）
		/// </summary>
		/// <param name="rolelimitData">角色授权数据集</param>
		/// <returns>操作成功时返回真值</returns>
		public bool Deal_Role_Limit(Role_Limit_Data rolelimitData)
		{
			// Gated by CanDealSonDept rather than by any CanCreate flag. Also unlike the other
			// Deal methods, it writes only the rows GetChanges returns and sends a narrower
			// update.
			if(this.DealSonDept)
			{
				System.Data.IDbConnection conn=DAC.CreateConnection(Utility.ConnectString);
				System.Data.IDbTransaction trans=DAC.CreateTransaction();
				System.Data.IDbCommand cmdInsert,cmdDelete,cmdUpdate;
				System.Data.IDataParameter param1=DAC.CreateParameter();
				System.Data.IDataParameter param3=DAC.CreateParameter();
				System.Data.IDataParameter param4=DAC.CreateParameter();
				System.Data.IDataParameter param6=DAC.CreateParameter();
				
				if(Transaction==null)
				{
					conn.Open();
					trans=conn.BeginTransaction();
				}
				else
				{
					conn=Transaction.Connection ;
					trans=Transaction ;
				}
				try
				{
					cmdInsert=DAC.CreateCommand();
					cmdInsert.Connection=conn ;
					cmdInsert.CommandText=ROLE_LIMIT_INSERT_COMMAND;

					cmdUpdate=DAC.CreateCommand();
					cmdUpdate.Connection=conn ;
					cmdUpdate.CommandText=ROLE_LIMIT_UPDATE_COMMAND;

					cmdDelete=DAC.CreateCommand();
					cmdDelete.Connection=conn ;
					cmdDelete.CommandText=ROLE_LIMIT_DELETE_COMMAND;

					cmdInsert.Transaction=trans ;
					cmdUpdate.Transaction=trans ;
					cmdDelete.Transaction=trans ;

					// Parameters are declared in an order that skips numbers, but the array below
					// puts them in the INSERT column order.
					param1.ParameterName="@RoleFunctionID";
					param1.DbType=System.Data.DbType.String;
					param1.SourceColumn="RoleFunctionID";
					param1.Direction=System.Data.ParameterDirection.Input; 
					param1.SourceVersion=System.Data.DataRowVersion.Current; 

					param3.ParameterName="@FunNo";
					param3.DbType=System.Data.DbType.String;
					param3.SourceColumn="FunNo";
					param3.Direction=System.Data.ParameterDirection.Input; 
					param3.SourceVersion=System.Data.DataRowVersion.Current; 

					param4.ParameterName="@RoleID";
					param4.DbType=System.Data.DbType.String;
					param4.SourceColumn="RoleID";
					param4.Direction=System.Data.ParameterDirection.Input; 
					param4.SourceVersion=System.Data.DataRowVersion.Current; 

					param6.ParameterName="@FunLimit";
					param6.DbType=System.Data.DbType.String;
					param6.SourceColumn="FunLimit";
					param6.Direction=System.Data.ParameterDirection.Input; 
					param6.SourceVersion=System.Data.DataRowVersion.Current; 

					// DeptLimit and IsDealOwen are bound as Int16, unlike the Int32 flags in the
					// other tables.
					System.Data.IDataParameter param2=DAC.CreateParameter();
					param2.ParameterName="@DeptLimit";
					param2.DbType=System.Data.DbType.Int16;
					param2.SourceColumn="DeptLimit";
					param2.Direction=System.Data.ParameterDirection.Input; 
					param2.SourceVersion=System.Data.DataRowVersion.Current; 

					System.Data.IDataParameter param5=DAC.CreateParameter();
					param5.ParameterName="@IsDealOwen";
					param5.DbType=System.Data.DbType.Int16;
					param5.SourceColumn="IsDealOwen";
					param5.Direction=System.Data.ParameterDirection.Input; 
					param5.SourceVersion=System.Data.DataRowVersion.Current; 

					// Six slots matching the six INSERT columns: RoleFunctionID, FunNo, RoleID,
					// FunLimit, DeptLimit and IsDealOwen.
					System.Data.IDataParameter[] param_Array1=DAC.CreateParameterArray(6) ;
					param_Array1[0]=param1 ;
					param_Array1[1]=param3 ;
					param_Array1[2]=param4 ;
					param_Array1[3]=param6 ;
					param_Array1[4]=param2 ;
					param_Array1[5]=param5 ;
				
					for(int i=0;i<param_Array1.Length;i++)
					{
						cmdInsert.Parameters.Add(param_Array1[i]) ;
					}

					// ROLE_LIMIT_UPDATE_COMMAND sets only FunLimit and IsDealOwen and finds the
					// row by Original FunNo and RoleID plus the literal DeptLimit = 0. Example: a
					// modified row with DeptLimit 1 matches nothing, and edits to RoleFunctionID
					// or DeptLimit are never written.
					System.Data.IDataParameter param8=DAC.CreateParameter();
					param8.ParameterName="@FunNo";
					param8.DbType=System.Data.DbType.String;
					param8.SourceColumn="FunNo";
					param8.Direction=System.Data.ParameterDirection.Input; 
					param8.SourceVersion=System.Data.DataRowVersion.Original; 

					System.Data.IDataParameter param9=DAC.CreateParameter();
					param9.ParameterName="@RoleID";
					param9.DbType=System.Data.DbType.String;
					param9.SourceColumn="RoleID";
					param9.Direction=System.Data.ParameterDirection.Input; 
					param9.SourceVersion=System.Data.DataRowVersion.Original; 

					// FunLimit uses the Current value because it is a SET target, not a key.
					System.Data.IDataParameter param10=DAC.CreateParameter();
					param10.ParameterName="@FunLimit";
					param10.DbType=System.Data.DbType.String;
					param10.SourceColumn="FunLimit";
					param10.Direction=System.Data.ParameterDirection.Input; 
					param10.SourceVersion=System.Data.DataRowVersion.Current; 

					System.Data.IDataParameter param11=DAC.CreateParameter();
					param11.ParameterName="@IsDealOwen";
					param11.DbType=System.Data.DbType.Int16;
					param11.SourceColumn="IsDealOwen";
					param11.Direction=System.Data.ParameterDirection.Input; 
					param11.SourceVersion=System.Data.DataRowVersion.Current; 

					// Four slots: two keys from the Original version and two SET values from
					// Current.
					System.Data.IDataParameter[] param_Array2=DAC.CreateParameterArray(4) ;
					param_Array2[0]=param8 ;
					param_Array2[1]=param9 ;
					param_Array2[2]=param10 ;
					param_Array2[3]=param11 ;
				
					for(int i=0;i<param_Array2.Length;i++)
					{
						cmdUpdate.Parameters.Add(param_Array2[i]) ;
					}

					// Deletions are keyed by RoleFunctionID, not by FunNo and RoleID as updates
					// are.
					System.Data.IDataParameter param12=DAC.CreateParameter();
					param12.ParameterName="@RoleFunctionID";
					param12.DbType=System.Data.DbType.String;
					param12.SourceColumn="RoleFunctionID";
					param12.Direction=System.Data.ParameterDirection.Input; 
					param12.SourceVersion=System.Data.DataRowVersion.Original; 
					System.Data.IDataParameter[] param_Array3=DAC.CreateParameterArray(1) ;
					param_Array3[0]=param12 ;
					for(int i=0;i<param_Array3.Length;i++)
					{
						cmdDelete.Parameters.Add(param_Array3[i]) ;
					}
				
					if(Transaction==null)
					{
						try
						{
							// Only the rows returned by GetChanges are written, as a separate
							// dataset. The caller's own rows therefore keep their Added, Modified
							// or Deleted states after a successful commit.
							DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,rolelimitData.GetChanges(),"T_E_Sys_Rolelimit");
							trans.Commit() ;
							return(true) ;
						}
						catch(Exception e)
						{
							ApplicationAssert.CheckCondition(true,"Manager类中的角色授权数据维护方法出现异常,具体信息:"  + e.Message,ApplicationAssert.LineNumber) ;
							trans.Rollback() ;
							return(false) ;
						}
						finally
						{
							conn.Close() ;
						}
					}
					else
					{
						// Shared path with the same GetChanges call. The caller's rows keep their
						// pending states here too.
						DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,rolelimitData.GetChanges(),"T_E_Sys_Rolelimit");
						return(true) ;
					}
				}
				catch(Exception e)
				{
					if(Transaction==null)
					{
						conn.Close();
					}
					ApplicationAssert.CheckCondition(true,"数据源操作发生错误："  + e.Message,ApplicationAssert.LineNumber) ;
					return(false) ;
				}
			}
			return(false) ;
		}

		/// <summary>
		/// 处理管理员数据（新增、更新、删除）
		/// </summary>
		/// <param name="managerData">管理员数据集</param>
		/// <returns>操作成功时返回真值</returns>
		public bool DealManager(ManagerData managerData)
		{
			// Gated by canDealManager, read from the field.
			if(this.canDealManager)
			{
				System.Data.IDbConnection conn=DAC.CreateConnection(Utility.ConnectString);
				System.Data.IDbTransaction trans=DAC.CreateTransaction();
				System.Data.IDbCommand cmdInsert,cmdDelete,cmdUpdate;
				System.Data.IDataParameter param1=DAC.CreateParameter();
				System.Data.IDataParameter param2=DAC.CreateParameter();
				System.Data.IDataParameter param3=DAC.CreateParameter();
				System.Data.IDataParameter param4=DAC.CreateParameter();
				System.Data.IDataParameter param5=DAC.CreateParameter();
				System.Data.IDataParameter param6=DAC.CreateParameter();
				System.Data.IDataParameter param7=DAC.CreateParameter();
				System.Data.IDataParameter param8=DAC.CreateParameter();
				System.Data.IDataParameter param9=DAC.CreateParameter();
				if(Transaction==null)
				{
					conn.Open();
					trans=conn.BeginTransaction();
				}
				else
				{
					conn=Transaction.Connection ;
					trans=Transaction ;
				}
				try
				{
					cmdInsert=DAC.CreateCommand();
					cmdInsert.Connection=conn ;
					cmdInsert.CommandText=MANAGER_INSERT_COMMAND;

					cmdUpdate=DAC.CreateCommand();
					cmdUpdate.Connection=conn ;
					cmdUpdate.CommandText=MANAGER_UPDATE_COMMAND;

					cmdDelete=DAC.CreateCommand();
					cmdDelete.Connection=conn ;
					cmdDelete.CommandText=MANAGER_DELETE_COMMAND;

					cmdInsert.Transaction=trans ;
					cmdUpdate.Transaction=trans ;
					cmdDelete.Transaction=trans ;

					// The five capability flags are sent as Int32, so true and false are stored as
					// numbers, which the constructors turn back into bools.
					param1.ParameterName="@UserName";
					param1.DbType=System.Data.DbType.String;
					param1.SourceColumn="UserName";
					param1.Direction=System.Data.ParameterDirection.Input; 
					param1.SourceVersion=System.Data.DataRowVersion.Current; 

					param2.ParameterName="@DeptID";
					param2.DbType=System.Data.DbType.String;
					param2.SourceColumn="DeptID";
					param2.Direction=System.Data.ParameterDirection.Input; 
					param2.SourceVersion=System.Data.DataRowVersion.Current; 

					// CanDealSonDept is the column both constructors read into dealSonDept, the
					// gate of Deal_Role_Limit.
					param3.ParameterName="@CanDealSonDept";
					param3.DbType=System.Data.DbType.Int32;
					param3.SourceColumn="CanDealSonDept";
					param3.Direction=System.Data.ParameterDirection.Input; 
					param3.SourceVersion=System.Data.DataRowVersion.Current; 

					param4.ParameterName="@CanCreateUser";
					param4.DbType=System.Data.DbType.Int32;
					param4.SourceColumn="CanCreateUser";
					param4.Direction=System.Data.ParameterDirection.Input; 
					param4.SourceVersion=System.Data.DataRowVersion.Current; 

					param5.ParameterName="@CanCreateDept";
					param5.DbType=System.Data.DbType.Int32;
					param5.SourceColumn="CanCreateDept";
					param5.Direction=System.Data.ParameterDirection.Input; 
					param5.SourceVersion=System.Data.DataRowVersion.Current; 

					param6.ParameterName="@CanCreateGroup";
					param6.DbType=System.Data.DbType.Int32;
					param6.SourceColumn="CanCreateGroup";
					param6.Direction=System.Data.ParameterDirection.Input; 
					param6.SourceVersion=System.Data.DataRowVersion.Current; 

					param7.ParameterName="@CanCreateManager";
					param7.DbType=System.Data.DbType.Int32;
					param7.SourceColumn="CanCreateManager";
					param7.Direction=System.Data.ParameterDirection.Input; 
					param7.SourceVersion=System.Data.DataRowVersion.Current; 

					param8.ParameterName="@Impower_Group";
					param8.DbType=System.Data.DbType.String;
					param8.SourceColumn="Impower_Group";
					param8.Direction=System.Data.ParameterDirection.Input; 
					param8.SourceVersion=System.Data.DataRowVersion.Current; 

					param9.ParameterName="@ImPower_User";
					param9.DbType=System.Data.DbType.String;
					param9.SourceColumn="ImPower_User";
					param9.Direction=System.Data.ParameterDirection.Input; 
					param9.SourceVersion=System.Data.DataRowVersion.Current; 

					System.Data.IDataParameter[] param_Array1=DAC.CreateParameterArray(9) ;
					param_Array1[0]=param1 ;
					param_Array1[1]=param2 ;
					param_Array1[2]=param3 ;
					param_Array1[3]=param4 ;
					param_Array1[4]=param5 ;
					param_Array1[5]=param6 ;
					param_Array1[6]=param7 ;
					param_Array1[7]=param8 ;
					param_Array1[8]=param9 ;

					for(int i=0;i<param_Array1.Length;i++)
					{
						cmdInsert.Parameters.Add(param_Array1[i]) ;
					}

					param1=DAC.CreateParameter();
					param1.ParameterName="@UserName";
					param1.DbType=System.Data.DbType.String;
					param1.SourceColumn="UserName";
					param1.Direction=System.Data.ParameterDirection.Input; 
					param1.SourceVersion=System.Data.DataRowVersion.Current; 

					param2=DAC.CreateParameter();
					param2.ParameterName="@DeptID";
					param2.DbType=System.Data.DbType.String;
					param2.SourceColumn="DeptID";
					param2.Direction=System.Data.ParameterDirection.Input; 
					param2.SourceVersion=System.Data.DataRowVersion.Current; 

					// @DeptID2 carries the Original DeptID for the WHERE clause, while @DeptID
					// sets the new one, so a manager row can move between departments. UserName in
					// the WHERE clause uses the Current value. Example: editing DeptID from D1 to
					// D2 updates the row stored under D1 for the current user name.
					param3=DAC.CreateParameter();
					param3.ParameterName="@DeptID2";
					param3.DbType=System.Data.DbType.String;
					param3.SourceColumn="DeptID";
					param3.Direction=System.Data.ParameterDirection.Input; 
					param3.SourceVersion=System.Data.DataRowVersion.Original; 

					param4=DAC.CreateParameter();
					param4.ParameterName="@CanDealSonDept";
					param4.DbType=System.Data.DbType.Int32;
					param4.SourceColumn="CanDealSonDept";
					param4.Direction=System.Data.ParameterDirection.Input; 
					param4.SourceVersion=System.Data.DataRowVersion.Current; 

					param5=DAC.CreateParameter();
					param5.ParameterName="@CanCreateUser";
					param5.DbType=System.Data.DbType.Int32;
					param5.SourceColumn="CanCreateUser";
					param5.Direction=System.Data.ParameterDirection.Input; 
					param5.SourceVersion=System.Data.DataRowVersion.Current; 

					param6=DAC.CreateParameter();
					param6.ParameterName="@CanCreateDept";
					param6.DbType=System.Data.DbType.Int32;
					param6.SourceColumn="CanCreateDept";
					param6.Direction=System.Data.ParameterDirection.Input; 
					param6.SourceVersion=System.Data.DataRowVersion.Current; 

					param7=DAC.CreateParameter();
					param7.ParameterName="@CanCreateGroup";
					param7.DbType=System.Data.DbType.Int32;
					param7.SourceColumn="CanCreateGroup";
					param7.Direction=System.Data.ParameterDirection.Input; 
					param7.SourceVersion=System.Data.DataRowVersion.Current; 

					param8=DAC.CreateParameter();
					param8.ParameterName="@CanCreateManager";
					param8.DbType=System.Data.DbType.Int32;
					param8.SourceColumn="CanCreateManager";
					param8.Direction=System.Data.ParameterDirection.Input; 
					param8.SourceVersion=System.Data.DataRowVersion.Current; 

					param9=DAC.CreateParameter();
					param9.ParameterName="@Impower_Group";
					param9.DbType=System.Data.DbType.String;
					param9.SourceColumn="Impower_Group";
					param9.Direction=System.Data.ParameterDirection.Input; 
					param9.SourceVersion=System.Data.DataRowVersion.Current; 

					System.Data.IDataParameter param10=DAC.CreateParameter();
					param10.ParameterName="@ImPower_User";
					param10.DbType=System.Data.DbType.String;
					param10.SourceColumn="ImPower_User";
					param10.Direction=System.Data.ParameterDirection.Input; 
					param10.SourceVersion=System.Data.DataRowVersion.Current; 

					// Ten slots: nine SET values plus @DeptID2, placed last.
					System.Data.IDataParameter[] param_Array2=DAC.CreateParameterArray(10) ;
					param_Array2[0]=param1 ;
					param_Array2[1]=param2 ;
					param_Array2[2]=param4 ;
					param_Array2[3]=param5 ;
					param_Array2[4]=param6 ;
					param_Array2[5]=param7 ;
					param_Array2[6]=param8 ;
					param_Array2[7]=param9 ;
					param_Array2[8]=param10 ;
					param_Array2[9]=param3 ;
				
					for(int i=0;i<param_Array2.Length;i++)
					{
						cmdUpdate.Parameters.Add(param_Array2[i]) ;
					}

					// A manager row is identified by the pair UserName and DeptID, both taken from
					// the Original version for deletions.
					System.Data.IDataParameter param11=DAC.CreateParameter();
					param11.ParameterName="@UserName";
					param11.DbType=System.Data.DbType.String;
					param11.SourceColumn="UserName";
					param11.Direction=System.Data.ParameterDirection.Input; 
					param11.SourceVersion=System.Data.DataRowVersion.Original; 

					System.Data.IDataParameter param12=DAC.CreateParameter();
					param12.ParameterName="@DeptID";
					param12.DbType=System.Data.DbType.String;
					param12.SourceColumn="DeptID";
					param12.Direction=System.Data.ParameterDirection.Input; 
					param12.SourceVersion=System.Data.DataRowVersion.Original; 
					System.Data.IDataParameter[] param_Array3=DAC.CreateParameterArray(2) ;
					param_Array3[0]=param11 ;
					param_Array3[1]=param12 ;
					for(int i=0;i<param_Array3.Length;i++)
					{
						cmdDelete.Parameters.Add(param_Array3[i]) ;
					}
				
					// Same commit-or-defer choice as the other Deal methods.
					if(Transaction==null)
					{
						try
						{
							DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,managerData,"T_E_Sys_Manager");
							trans.Commit() ;
							return(true) ;
						}
						catch(Exception e)
						{
							ApplicationAssert.CheckCondition(true,"Manager类中的管理员数据维护方法出现异常,具体信息:"  + e.Message,ApplicationAssert.LineNumber) ;
							trans.Rollback() ;
							return(false) ;
						}
						finally
						{
							conn.Close() ;
						}
					}
					else
					{
						DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,managerData,"T_E_Sys_Manager");
						return(true) ;
					}
				}
				catch(Exception e)
				{
					if(Transaction==null)
					{
						conn.Close();
					}
					ApplicationAssert.CheckCondition(true,"数据源操作发生错误："  + e.Message,ApplicationAssert.LineNumber) ;
					return(false) ;
				}
			}
			return(false) ;
		}

		/// <summary>
		/// 处理模版权限数据（新增、更新、删除）
		/// </summary>
		/// <param name="TemlateLimitData">模版权限数据集</param>
		/// <returns>操作成功时返回真值</returns>
		public bool Deal_TemplateLimit_Data(Template_Limit_Data TemlateLimitData)
		{
			// Writes the template limit table through a SqlDataAdapter whose commands a
			// SqlCommandBuilder generates, instead of hand-written SQL. No capability flag is
			// checked. It needs SqlClient objects: the casts below turn any other provider's
			// connection or transaction into null.
			System.Data.IDbConnection conn=DAC.CreateConnection(Utility.ConnectString);
			System.Data.IDbTransaction trans=DAC.CreateTransaction();
			// Only the SELECT is written by hand; the builder derives insert, update and delete
			// from it.
			SqlCommand cmd ;
			SqlDataAdapter sadap ;
			SqlCommandBuilder cmdBuilder ;
			// The transaction is chosen before the SELECT command exists, because that command
			// must carry the transaction from the start.
			if(Transaction==null)
			{
				conn.Open();
				trans=conn.BeginTransaction();
			}
			else
			{
				conn=Transaction.Connection ;
				trans=Transaction ;
			}
			try
			{
				// The SELECT carries the transaction because the builder runs it to read the
				// table's schema. SqlClient would refuse that command on a connection with a
				// pending transaction if it had no transaction set.
				cmd=new SqlCommand("Select * from T_E_SYS_TemplateLimit",conn as System.Data.SqlClient.SqlConnection,trans as SqlTransaction) ;
				sadap=new SqlDataAdapter(cmd) ;
				// The builder derives its commands from the adapter's SelectCommand, so the SELECT
				// must return the table's key columns or update and delete generation fails.
				cmdBuilder=new SqlCommandBuilder(sadap);

				// The three commands are generated here, inside the try, so a schema failure such
				// as a table with no key reaches the outer catch. The generated update and delete
				// compare the original column values, so a row changed in the database since it
				// was loaded fails with DBConcurrencyException.
				sadap.InsertCommand=cmdBuilder.GetInsertCommand() ;
				sadap.UpdateCommand=cmdBuilder.GetUpdateCommand() ;
				sadap.DeleteCommand=cmdBuilder.GetDeleteCommand() ;
				
				if(Transaction==null)
				{
					try
					{
						 // The dataset must contain a table named exactly T_E_SYS_TemplateLimit,
						 // or Update throws InvalidOperationException. The adapter runs the
						 // generated commands for each changed row.
						 sadap.Update(TemlateLimitData,"T_E_SYS_TemplateLimit") ;
						trans.Commit() ;
						return(true) ;
					}
					catch(Exception e)
					{
						ApplicationAssert.CheckCondition(true,"Manager类中的模版信息数据维护方法出现异常,具体信息:"  + e.Message,ApplicationAssert.LineNumber) ;
						trans.Rollback() ;
						return(false) ;
					}
					finally
					{
						conn.Close() ;
					}
				}
				else
				{
					// Shared path: the generated commands run in the caller's transaction and
					// nothing is committed here.
					sadap.Update(TemlateLimitData,"T_E_SYS_TemplateLimit") ;
					return(true) ;
				}
			}
			catch(Exception e)
			{
				if(Transaction==null)
				{
					conn.Close();
				}
				ApplicationAssert.CheckCondition(true,"数据源操作发生错误："  + e.Message,ApplicationAssert.LineNumber) ;
				return(false) ;
			}

		}

		/// <summary>
		/// 处理部门功能数据（新增、更新、删除）
		/// </summary>
		/// <param name="departmentLimitData">部门功能数据集</param>
		/// <returns>操作成功时返回真值</returns>
		public bool Deal_Department_Limit_Data(Department_Limit_Data departmentLimitData)
		{
			// Writes T_E_Sys_DeptLimit rows, keyed by TreeNo together with DeptID. No capability
			// flag is checked.
			System.Data.IDbConnection conn=DAC.CreateConnection(Utility.ConnectString);
			System.Data.IDbTransaction trans=DAC.CreateTransaction();
			System.Data.IDbCommand cmdInsert,cmdDelete,cmdUpdate;
			System.Data.IDataParameter param1=DAC.CreateParameter();
			System.Data.IDataParameter param2=DAC.CreateParameter();
			System.Data.IDataParameter param3=DAC.CreateParameter();
			System.Data.IDataParameter param4=DAC.CreateParameter();
			System.Data.IDataParameter param5=DAC.CreateParameter();
			System.Data.IDataParameter param6=DAC.CreateParameter();
			System.Data.IDataParameter param7=DAC.CreateParameter();
			System.Data.IDataParameter param8=DAC.CreateParameter();
			if(Transaction==null)
			{
				conn.Open();
				trans=conn.BeginTransaction();
			}
			else
			{
				conn=Transaction.Connection ;
				trans=Transaction ;
			}
			try
			{
				cmdInsert=DAC.CreateCommand();
				cmdInsert.Connection=conn ;
				cmdInsert.CommandText=DEPARTMENTLIMIT_INSERT_COMMAND;

				cmdUpdate=DAC.CreateCommand();
				cmdUpdate.Connection=conn ;
				cmdUpdate.CommandText=DEPARTMENTLIMIT_UPDATE_COMMAND;

				cmdDelete=DAC.CreateCommand();
				cmdDelete.Connection=conn ;
				cmdDelete.CommandText=DEPARTMENTLIMIT_DELETE_COMMAND;

				cmdInsert.Transaction=trans ;
				cmdUpdate.Transaction=trans ;
				cmdDelete.Transaction=trans ;

				// The SQL placeholder is @TreeNO while the source column is TreeNo. Only the
				// placeholder must match the SQL; SourceColumn must match the DataTable column
				// name.
				param1.ParameterName="@TreeNO";
				param1.DbType=System.Data.DbType.String;
				param1.SourceColumn="TreeNo";
				param1.Direction=System.Data.ParameterDirection.Input; 
				param1.SourceVersion=System.Data.DataRowVersion.Current; 

				param2.ParameterName="@DeptID";
				param2.DbType=System.Data.DbType.String;
				param2.SourceColumn="DeptID";
				param2.Direction=System.Data.ParameterDirection.Input; 
				param2.SourceVersion=System.Data.DataRowVersion.Current; 

				param3.ParameterName="@Limit";
				param3.DbType=System.Data.DbType.String;
				param3.SourceColumn="Limit";
				param3.Direction=System.Data.ParameterDirection.Input; 
				param3.SourceVersion=System.Data.DataRowVersion.Current; 

				System.Data.IDataParameter[] param_Array1=DAC.CreateParameterArray(3) ;
				param_Array1[0]=param1 ;
				param_Array1[1]=param2 ;
				param_Array1[2]=param3 ;

				for(int i=0;i<param_Array1.Length;i++)
				{
					cmdInsert.Parameters.Add(param_Array1[i]) ;
				}

				// The update parameters are created anew, replacing the objects made at the top.
				// DEPARTMENTLIMIT_UPDATE_COMMAND uses the Current TreeNo and DeptID both to set
				// and to find the row, so in effect only Limit changes on an existing row.
				param4=DAC.CreateParameter();
				param4.ParameterName="@TreeNO";
				param4.DbType=System.Data.DbType.String;
				param4.SourceColumn="TreeNo";
				param4.Direction=System.Data.ParameterDirection.Input; 
				param4.SourceVersion=System.Data.DataRowVersion.Current; 

				param5=DAC.CreateParameter();
				param5.ParameterName="@DeptID";
				param5.DbType=System.Data.DbType.String;
				param5.SourceColumn="DeptID";
				param5.Direction=System.Data.ParameterDirection.Input; 
				param5.SourceVersion=System.Data.DataRowVersion.Current; 

				param6=DAC.CreateParameter();
				param6.ParameterName="@Limit";
				param6.DbType=System.Data.DbType.String;
				param6.SourceColumn="Limit";
				param6.Direction=System.Data.ParameterDirection.Input; 
				param6.SourceVersion=System.Data.DataRowVersion.Current; 

				System.Data.IDataParameter[] param_Array2=DAC.CreateParameterArray(3) ;
				param_Array2[0]=param4 ;
				param_Array2[1]=param5 ;
				param_Array2[2]=param6 ;

				for(int i=0;i<param_Array2.Length;i++)
				{
					cmdUpdate.Parameters.Add(param_Array2[i]) ;
				}

				// Deletes match both key columns from the Original version.
				param7.ParameterName="@TreeNO";
				param7.DbType=System.Data.DbType.String;
				param7.SourceColumn="TreeNo";
				param7.Direction=System.Data.ParameterDirection.Input; 
				param7.SourceVersion=System.Data.DataRowVersion.Original; 

				param8.ParameterName="@DeptID";
				param8.DbType=System.Data.DbType.String;
				param8.SourceColumn="DeptID";
				param8.Direction=System.Data.ParameterDirection.Input; 
				param8.SourceVersion=System.Data.DataRowVersion.Original; 

				System.Data.IDataParameter[] param_Array3=DAC.CreateParameterArray(2) ;
				param_Array3[0]=param7 ;
				param_Array3[1]=param8 ;
				for(int i=0;i<param_Array3.Length;i++)
				{
					cmdDelete.Parameters.Add(param_Array3[i]) ;
				}
				
				if(Transaction==null)
				{
					try
					{
						// The table name passed here must match the DataTable inside
						// departmentLimitData.
						DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,departmentLimitData,"T_E_Sys_DeptLimit");
						trans.Commit() ;
						return(true) ;
					}
					catch(Exception e)
					{
						ApplicationAssert.CheckCondition(true,"Manager类中的部门功能数据维护方法出现异常,具体信息:"  + e.Message,ApplicationAssert.LineNumber) ;
						trans.Rollback() ;
						return(false) ;
					}
					finally
					{
						conn.Close() ;
					}
				}
				else
				{
					DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,departmentLimitData,"T_E_Sys_DeptLimit");
					return(true) ;
				}
			}
			catch(Exception e)
			{
				if(Transaction==null)
				{
					conn.Close();
				}
				ApplicationAssert.CheckCondition(true,"数据源操作发生错误："  + e.Message,ApplicationAssert.LineNumber) ;
				return(false) ;
			}
		}

		/// <summary>
		/// 处理职务信息数据（新增、更新、删除）
		/// </summary>
		/// <param name="headshipData">职务信息数据集</param>
		/// <returns>操作成功时返回真值</returns>
		public bool Deal_Headship_Data(HeadshipData headshipData)
		{
			// Writes T_E_Sys_Headship rows, which hold only an ID and a name. No capability flag
			// is checked.
			System.Data.IDbConnection conn=DAC.CreateConnection(Utility.ConnectString);
			System.Data.IDbTransaction trans=DAC.CreateTransaction();
			System.Data.IDbCommand cmdInsert,cmdDelete,cmdUpdate;
			System.Data.IDataParameter param1=DAC.CreateParameter();
			System.Data.IDataParameter param2=DAC.CreateParameter();
			System.Data.IDataParameter param3=DAC.CreateParameter();

			if(Transaction==null)
			{
				conn.Open();
				trans=conn.BeginTransaction();
			}
			else
			{
				conn=Transaction.Connection ;
				trans=Transaction ;
			}
			try
			{
				cmdInsert=DAC.CreateCommand();
				cmdInsert.Connection=conn ;
				cmdInsert.CommandText=HEADSHIP_INSERT_COMMAND;

				cmdUpdate=DAC.CreateCommand();
				cmdUpdate.Connection=conn ;
				cmdUpdate.CommandText=HEADSHIP_UPDATE_COMMAND;

				cmdDelete=DAC.CreateCommand();
				cmdDelete.Connection=conn ;
				cmdDelete.CommandText=HEADSHIP_DELETE_COMMAND;

				cmdInsert.Transaction=trans ;
				cmdUpdate.Transaction=trans ;
				cmdDelete.Transaction=trans ;

				// The placeholder is @HeadshipId while the column is HeadshipID; the placeholder
				// follows the SQL text and SourceColumn follows the DataTable.
				param1.ParameterName="@HeadshipId";
				param1.DbType=System.Data.DbType.String;
				param1.SourceColumn="HeadshipID";
				param1.Direction=System.Data.ParameterDirection.Input; 
				param1.SourceVersion=System.Data.DataRowVersion.Current; 

				param2.ParameterName="@HeadshipName";
				param2.DbType=System.Data.DbType.String;
				param2.SourceColumn="HeadshipName";
				param2.Direction=System.Data.ParameterDirection.Input; 
				param2.SourceVersion=System.Data.DataRowVersion.Current; 

				System.Data.IDataParameter[] param_Array1=DAC.CreateParameterArray(2) ;
				param_Array1[0]=param1 ;
				param_Array1[1]=param2 ;

				for(int i=0;i<param_Array1.Length;i++)
				{
					cmdInsert.Parameters.Add(param_Array1[i]) ;
				}

				// HEADSHIP_UPDATE_COMMAND sets only HeadshipName and finds the row by the Current
				// HeadshipID. Renaming a headship works, but a changed ID is only used to look the
				// row up.
				param1=DAC.CreateParameter();
				param1.ParameterName="@HeadshipId";
				param1.DbType=System.Data.DbType.String;
				param1.SourceColumn="HeadshipID";
				param1.Direction=System.Data.ParameterDirection.Input; 
				param1.SourceVersion=System.Data.DataRowVersion.Current; 

				param2=DAC.CreateParameter();
				param2.ParameterName="@HeadshipName";
				param2.DbType=System.Data.DbType.String;
				param2.SourceColumn="HeadshipName";
				param2.Direction=System.Data.ParameterDirection.Input; 
				param2.SourceVersion=System.Data.DataRowVersion.Current; 

				System.Data.IDataParameter[] param_Array2=DAC.CreateParameterArray(2) ;
				param_Array2[0]=param1 ;
				param_Array2[1]=param2 ;
			
				for(int i=0;i<param_Array2.Length;i++)
				{
					cmdUpdate.Parameters.Add(param_Array2[i]) ;
				}

				// Deletions use the Original HeadshipID, the only value a Deleted row still
				// exposes.
				param3=DAC.CreateParameter();
				param3.ParameterName="@HeadshipId";
				param3.DbType=System.Data.DbType.String;
				param3.SourceColumn="HeadshipID";
				param3.Direction=System.Data.ParameterDirection.Input; 
				param3.SourceVersion=System.Data.DataRowVersion.Original; 
				System.Data.IDataParameter[] param_Array3=DAC.CreateParameterArray(1) ;
				param_Array3[0]=param3 ;

				for(int i=0;i<param_Array3.Length;i++)
				{
					cmdDelete.Parameters.Add(param_Array3[i]) ;
				}
				
				if(Transaction==null)
				{
					try
					{
						// One call writes all inserts, renames and deletions of the batch under
						// the private transaction.
						DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,headshipData,"T_E_Sys_Headship");
						trans.Commit() ;
						return(true) ;
					}
					catch(Exception e)
					{
						ApplicationAssert.CheckCondition(true,"Manager类中的职务信息数据维护方法出现异常,具体信息:"  + e.Message,ApplicationAssert.LineNumber) ;
						trans.Rollback() ;
						return(false) ;
					}
					finally
					{
						conn.Close() ;
					}
				}
				else
				{
					DAC.UpdateDataset(cmdInsert,cmdDelete,cmdUpdate,headshipData,"T_E_Sys_Headship");
					return(true) ;
				}
			}
			catch(Exception e)
			{
				if(Transaction==null)
				{
					conn.Close();
				}
				ApplicationAssert.CheckCondition(true,"数据源操作发生错误："  + e.Message,ApplicationAssert.LineNumber) ;
				return(false) ;
			}
		}
		#endregion
		#region 数据成员

		/// <summary>
		/// 获得管理员可以赋予权限的管理员
		/// </summary>
		public Manager ImPowerManager
		{
			// Returns the field as it stands; no code in this class assigns it a value.
			get 
			{
				return(imPowerManager) ;
			}
		}

		/// <summary>
		/// 获得可以赋予权限的角色
		/// </summary>
		public Role ImPowerRole
		{
			// Calls GetImPowerRole on every access, so each read builds a new Role from the data
			// RoleInfo provides at that moment.
			get
			{
				return(GetImPowerRole()) ;
			}
		}

		/// <summary>
		/// 判断管理员是否拥有分类
		/// </summary>
		public bool CanDealGroup
		{
			get
			{
				// Backed by the CanCreateGroup column; DealRole checks it.
				return(canDealGroup) ;
			}
		}

		/// <summary>
		/// 判断管理员是否管理其他管理员
		/// </summary>
		public bool CanDealManager
		{
			get
			{
				// Backed by the CanCreateManager column; DealManager reads the field directly.
				return(canDealManager) ;
			}
		}

		/// <summary>
		/// 判断管理员是否还允许管理用户
		/// </summary>
		public bool CanDealUser
		{
			get
			{
				// Backed by the CanCreateUser column; gates DealUser and, through it, employee
				// deletions in DealEmployee.
				return(canDealUser) ;
			}
		}

		/// <summary>
		/// 判断管理员是否管理子部门内容
		/// </summary>
		public bool DealSonDept
		{
			get
			{				
				// Backed by the CanDealSonDept column; the only gate on Deal_Role_Limit.
				return(dealSonDept) ;
			}
		}

		/// <summary>
		/// 获得所属部门的管理权限
		/// </summary>
		public bool CanDealDept
		{
			get
			{
				// Backed by the CanCreateDept column; gates DealDepartment.
				return(canDealDept) ;
			}
		}		

		/// <summary>
		/// 获得所属部门ID
		/// </summary>
		public string DeptID
		{
			get
			{
				// The department ID taken from the manager row as text. It is empty when the
				// name-based constructor found no row.
				return this.deptID;
			}
		}
		#endregion

		#region  私有方法

		/// <summary>
		/// 取得管理员具有权限的部门信息
		/// </summary>
		/// <returns>具有权限的部门信息</returns>
		private Role GetImPowerRole()
		{
			// Takes the first row of T_E_Sys_Role from RoleInfo. If that table is empty, Rows[0]
			// throws IndexOutOfRangeException, and that exception reaches whoever read
			// ImPowerRole.
			RoleData roleData=RoleInfo ;
			Role role=new Role(roleData.Tables["T_E_Sys_Role"].Rows[0]) ;
			return(role) ;
		}
		#endregion

		#region 事物隔离级别

		/// <summary>
		/// 设置或获得管理员进行数据维护操作时的数据库事物
		/// </summary>
		public System.Data.IDbTransaction Transaction
		{
			get
			{
				// A transaction whose connection is closed or broken, or that was committed or
				// rolled back and so has no connection, is reported as null, so the Deal* methods
				// fall back to their own private transaction.
				if(this.transaction!=null)
				{
					if(this.transaction.Connection==null || this.transaction.Connection.State!=System.Data.ConnectionState.Open)
					{
						return(null) ;
					}
				}
				return(this.transaction) ;
			}
			set
			{
				// Setting null clears the shared transaction, so each Deal method goes back to
				// opening and committing its own.
				if(value!=null)
				{
					// A non-null transaction must still hold a connection. A committed or
					// rolled-back transaction has none and is refused here with ArgumentException.
					if(value.Connection==null)
					{
						throw new ArgumentException("事务的数据库连接为空！必须为事务设置一个活动的数据库连接。") ;
					}
				}
				// The value is stored as given. Whether it is used is decided later by the getter,
				// each time a Deal method reads Transaction.
				transaction=value ;
			}
		}
		#endregion
	}
}
