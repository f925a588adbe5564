/*
 * Represents one department row and reads data related to it. The DataRow constructor copies
 * DeptID, DeptName, DeptType and DT_WBS into private fields, and the read-only properties return
 * them; nothing else assigns these fields. Each query method binds the stored department ID as
 * @DeptID, runs one SQL constant through DAC.FillDataSet into a new typed data set under a single
 * table name, and returns that set. The All queries and the level queries match the department's
 * whole subtree by DT_WBS prefix, while the others match DeptID directly. The _Normal and _Del
 * variants add an IsDel = 0 or IsDel = 1 filter.
 */
using System;
using SYVIZA.DB;
using System.Data;

namespace SYVIZA.Permission
{
	/// <summary>
	/// 部门类
	/// </summary>
	public class Department
	{
		/// <summary>
		/// Leaves all four fields null. The level queries read deptDTWBS.Length, so they need an
		/// instance built from a DataRow.
		/// </summary>
		public Department()
		{
		}

		/// <summary>
		/// Reads the four columns by name, so the row must come from a query that selects DeptID,
		/// DeptName, DeptType and DT_WBS. A missing column makes the indexer throw, and a DBNull
		/// value becomes an empty string through ToString.
		/// </summary>
		public Department(DataRow drDepartment)
		{
			deptID = drDepartment["DeptID"].ToString();
			deptName = drDepartment["DeptName"].ToString();
			deptType = drDepartment["DeptType"].ToString();
			// DT_WBS is the hierarchy code. The subtree queries treat every department whose code
			// starts with this one as this department or one below it.
			deptDTWBS = drDepartment["DT_WBS"].ToString();
		}

		#region 属性


		
		#region 所属函数--获取部门ID
		/// <summary>
		/// 获取部门ID
		/// </summary>
		/// <returns>部门ID</returns>
		public string DepartmentID
		{
			get
			{
				return deptID;
			}
		}
		#endregion
		#region 所属函数--获取部门名称
		/// <summary>
		/// 获取部门名称
		/// </summary>
		/// <returns>部门名称</returns>
		public string DepartmentName
		{
			get
			{
				return deptName;
			}
		}
		#endregion
		#region 所属函数--获取部门类型
		/// <summary>
		/// 获取部门类型
		/// </summary>
		/// <returns>部门类型</returns>
		public string DepartmentType
		{		
			get
			{
				return deptType;
			}
		}
		#endregion
		#region 所属函数--获取部门DT_WBS
		/// <summary>
		/// 获取部门DT_WBS
		/// </summary>
		/// <returns>部门DT_WBS</returns>
		public string DepartmentWBS
		{		
			get
			{
				return deptDTWBS;
			}
		}
		#endregion

		#endregion

		#region SQL语句
		/// <summary>
		/// 获取所有的职员
		/// </summary>
		private const string ALLEMPLOYEESELECTSTR	=	@"SELECT EmployeeID, EmployeeName, Sex, Birthday, Folk, Marriage, IDcard, Address, City, ZipCode, Degree, TechTitle, Political, HeadShip, Homephone, Cellphone, Officephone1, Officephone2, EnglishLevel, Speciality, Major, GraduateSchool, Remark FROM T_E_Sys_Employee WHERE EmployeeID in ( SELECT EmployeeID FROM T_E_Sys_Role_Employee WHERE RoleEmployeeType = 0  AND RoleID in ( SELECT RoleID FROM T_E_Sys_Dept_Role WHERE DeptID in ( SELECT DeptID FROM T_E_Sys_Department WHERE DT_WBS LIKE ( SELECT DT_WBS FROM T_E_Sys_Department WHERE DeptID = @DeptID ) + '%' ) ) )";

		/// <summary>
		/// Employees are found by chaining subqueries. The innermost reads this department's
		/// DT_WBS, and LIKE code + '%' matches that department and every department whose code
		/// extends it. Their role links come from T_E_Sys_Dept_Role, and employees holding those
		/// roles with RoleEmployeeType = 0 are selected. For example, code 001 matches 001, 001002
		/// and 001002003 but not 002001. This variant keeps only rows with IsDel = 0.
		/// </summary>
		private const string ALLEMPLOYEESELECTSTRNORMAL	=	@"SELECT EmployeeID, EmployeeName, Sex, Birthday, Folk, Marriage, IDcard, Address, City, ZipCode, Degree, TechTitle, Political, HeadShip, Homephone, Cellphone, Officephone1, Officephone2, EnglishLevel, Speciality, Major, GraduateSchool, Remark FROM T_E_Sys_Employee WHERE EmployeeID in ( SELECT EmployeeID FROM T_E_Sys_Role_Employee WHERE RoleEmployeeType = 0 AND RoleID in ( SELECT RoleID FROM T_E_Sys_Dept_Role WHERE DeptID in ( SELECT DeptID FROM T_E_Sys_Department WHERE DT_WBS LIKE ( SELECT DT_WBS FROM T_E_Sys_Department WHERE DeptID = @DeptID ) + '%' ) ) ) AND IsDel = 0";

		/// <summary>
		/// Uses the same subtree match as the IsDel = 0 variant above but keeps only employees with
		/// IsDel = 1. GetAllEmployee_Del runs it.
		/// </summary>
		private const string ALLEMPLOYEESELECTSTRDEL	=	@"SELECT EmployeeID, EmployeeName, Sex, Birthday, Folk, Marriage, IDcard, Address, City, ZipCode, Degree, TechTitle, Political, HeadShip, Homephone, Cellphone, Officephone1, Officephone2, EnglishLevel, Speciality, Major, GraduateSchool, Remark FROM T_E_Sys_Employee WHERE EmployeeID in ( SELECT EmployeeID FROM T_E_Sys_Role_Employee WHERE RoleEmployeeType = 0 AND RoleID in ( SELECT RoleID FROM T_E_Sys_Dept_Role WHERE DeptID in ( SELECT DeptID FROM T_E_Sys_Department WHERE DT_WBS LIKE ( SELECT DT_WBS FROM T_E_Sys_Department WHERE DeptID = @DeptID ) + '%' ) ) ) AND IsDel = 1";


		/// <summary>
		/// 获取所有的用户
		/// </summary>
		private const string ALLUSERSELECTSTR			=	@"SELECT UserName, LoginPass, EmployeeID, isOnline, ISLock, RePass, ISDefault, CreateDate, LockReason, LoginType, SignPWD, LoginIP, CanMultiLogin, Remark FROM T_E_Sys_User WHERE EmployeeID IN ( SELECT EmployeeID FROM T_E_Sys_Role_Employee WHERE RoleEmployeeType = 0 AND RoleID IN ( SELECT RoleID FROM T_E_Sys_Dept_Role WHERE DeptID IN ( SELECT DeptID FROM T_E_Sys_Department WHERE DT_WBS LIKE ( SELECT DT_WBS FROM T_E_Sys_Department WHERE DeptID = @DeptID ) + '%' ) ) )";


		/// <summary>
		/// 取得当前部门的用户列表
		/// </summary>
		public const string USERSELECTSTR				=	@"SELECT UserName, LoginPass, EmployeeID, isOnline, ISLock, RePass, ISDefault, CreateDate, LockReason, LoginType, SignPWD, LoginIP, CanMultiLogin, Remark FROM T_E_Sys_User WHERE EmployeeID IN ( SELECT EmployeeID FROM T_E_Sys_Role_Employee WHERE RoleEmployeeType = 0 AND RoleID IN ( SELECT RoleID FROM T_E_Sys_Dept_Role WHERE DeptID=@DeptID))";


		/// <summary>
		/// 查询部门职员
		/// </summary>
		public const string EMPLOYEESELECTSTR			=	@"SELECT EmployeeID, EmployeeName, Sex, Birthday, Folk, Marriage, IDcard, Address, City, ZipCode, Degree, TechTitle, Political, HeadShip, Homephone, Cellphone, Officephone1, Officephone2, EnglishLevel, Speciality, Major, GraduateSchool, Remark FROM T_E_Sys_Employee WHERE EmployeeID in ( SELECT EmployeeID FROM T_E_Sys_Role_Employee WHERE RoleEmployeeType = 0 AND RoleID in ( SELECT RoleID FROM T_E_Sys_Dept_Role WHERE DeptID = @DeptID ) )";

        public const string EMPLOYEESELECTSTRNORMAL = @"SELECT EmployeeID, EmployeeName, Sex, Birthday, Folk, Marriage, IDcard, Address, City, ZipCode, Degree, TechTitle, Political, HeadShip, Homephone, Cellphone, Officephone1, Officephone2, EnglishLevel, Speciality, Major, GraduateSchool, Remark FROM T_E_Sys_Employee WHERE EmployeeID in ( SELECT EmployeeID FROM T_E_Sys_Role_Employee WHERE RoleEmployeeType = 0 AND RoleID in ( SELECT RoleID FROM T_E_Sys_Dept_Role WHERE DeptID = @DeptID ) ) AND IsDel = 0";

        /// <summary>
        /// Returns direct-department employees with IsDel = 1 and is used by GetEmployee_Del.
        /// </summary>
        public const string EMPLOYEESELECTSTRDEL = @"SELECT EmployeeID, EmployeeName, Sex, Birthday, Folk, Marriage, IDcard, Address, City, ZipCode, Degree, TechTitle, Political, HeadShip, Homephone, Cellphone, Officephone1, Officephone2, EnglishLevel, Speciality, Major, GraduateSchool, Remark FROM T_E_Sys_Employee WHERE EmployeeID in ( SELECT EmployeeID FROM T_E_Sys_Role_Employee WHERE RoleEmployeeType = 0 AND RoleID in ( SELECT RoleID FROM T_E_Sys_Dept_Role WHERE DeptID = @DeptID ) ) AND IsDel = 1";

		/// <summary>
		/// 查询部门角色
		/// </summary>
		private const string ROLESELECTSTR				=	@"SELECT RoleID,RoleName,RoleState,RoleNotes FROM T_E_Sys_Role WHERE RoleID IN (SELECT RoleID FROM T_E_Sys_Dept_Role WHERE DeptID=@DeptID)";

		/// <summary>
		/// 查询部门管理员的sql语句
		/// </summary>
		public const string MANAGERSELECTSTR			=	"SELECT UserName, DeptID, CanDealSonDept, CanCreateUser, CanCreateDept, CanCreateGroup, CanCreateManager, Impower_Group, ImPower_User FROM T_E_Sys_Manager WHERE DeptID = @DeptID";

		/// <summary>
		/// 取得指定级数的子部门
		/// </summary>		
		private const string SQL_GETSONDEPARTMENTWITHLEVEL	=	"SELECT DeptCode,DeptDuty,DeptFlag,DeptID,DeptName,DeptState,DeptType,DT_PWBS,DT_WBS,IsDel,Remark FROM T_E_Sys_Department WHERE DT_WBS LIKE  (SELECT DT_WBS FROM T_E_Sys_Department WHERE DeptID = @DeptID)+ '%'  AND LEN(DT_WBS)=@wbsLength";

		private const string SQL_GETSONDEPARTMENTWITHLEVELNORMAL	=	"SELECT DeptCode,DeptDuty,DeptFlag,DeptID,DeptName,DeptState,DeptType,DT_PWBS,DT_WBS,IsDel,Remark FROM T_E_Sys_Department WHERE DT_WBS LIKE  (SELECT DT_WBS FROM T_E_Sys_Department WHERE DeptID = @DeptID)+ '%'  AND LEN(DT_WBS)=@wbsLength AND IsDel = 0";

		/// <summary>
		/// The deleted-department counterpart, keeping rows with IsDel = 1.
		/// </summary>
		private const string SQL_GETSONDEPARTMENTWITHLEVELDEL	=	"SELECT DeptCode,DeptDuty,DeptFlag,DeptID,DeptName,DeptState,DeptType,DT_PWBS,DT_WBS,IsDel,Remark FROM T_E_Sys_Department WHERE DT_WBS LIKE  (SELECT DT_WBS FROM T_E_Sys_Department WHERE DeptID = @DeptID)+ '%'  AND LEN(DT_WBS)=@wbsLength AND IsDel = 1";

		/// <summary>
		/// 从部门权限得到部门的权限
		/// </summary>
		private const string DEPARTMENTLIMITSELECTSTR	=	@"SELECT DeptID,TreeNo,Limit FROM T_E_Sys_DeptLimit  WHERE DeptID = @DeptID";

		/// <summary>
		/// 从角色权限得到部门的权限
		/// </summary>
		private const string ROLELIMITBYDEPARTMENTSELECTSTR	=	"select RoleFunctionID,RoleID,IsDealOwen,FunNo,FunLimit,DeptLimit  from T_E_Sys_Rolelimit where DeptLimit=1 and exists (SELECT RoleID FROM T_E_Sys_Dept_Role WHERE RoleID=T_E_Sys_Rolelimit.RoleID And DeptID=@DeptID)";

		#endregion

		#region 私有变量

		private string                   deptID;			//部门ID
		private string                   deptName;		//部门名称
		private string                   deptType;		//部门类型
		/// <summary>
		/// Only its length is read, in the level queries. The SQL takes the prefix from the DT_WBS
		/// stored in the database for DeptID, so this copy and the stored code must agree for the
		/// computed length to land on the intended level.
		/// </summary>
		private string                   deptDTWBS;		//部门DT_WBS

		#endregion

		#region 方法
		#region 所属函数--获取部门的所有职员
		/// <summary>
		/// 获取本部门及子部门的职员
		/// </summary>
		public EmployeeData GetAllEmployee()
		{
			//声明一个连接
			IDbConnection conn = DAC.CreateConnection(Utility.ConnectString);

			//声明一个参数
			IDataParameter paramDeptID		= DAC.CreateParameter();
			// Named to match the single @DeptID placeholder in the query text.
			paramDeptID.ParameterName		= "@DeptID";
			paramDeptID.Value				= deptID;

			//生成参数数组
			IDataParameter [] parmArr		= DAC.CreateParameterArray(1);
			parmArr[0]						= paramDeptID;

			//别名数组
			string [] sourceTableAlias		= new string[1];
			// Passed to FillDataSet as the name of the single result table. Each employee method
			// passes this same name.
			sourceTableAlias[0]				= "T_E_Sys_Employee";

			//定义返回结果
			EmployeeData result				= new EmployeeData();

			//执行方法
			DAC.FillDataSet(conn,CommandType.Text,ALLEMPLOYEESELECTSTR,result,sourceTableAlias,parmArr);

			//返回结果
			return result;
		}
		#endregion
		/// <summary>
		/// Same steps as GetAllEmployee but with the IsDel = 0 query.
		/// </summary>
		public EmployeeData GetAllEmployee_Normal()
		{
			//声明一个连接
			IDbConnection conn = DAC.CreateConnection(Utility.ConnectString);
			
			//声明一个参数
			IDataParameter paramDeptID		= DAC.CreateParameter();
			paramDeptID.ParameterName		= "@DeptID";
			paramDeptID.Value				= deptID;
			
			//生成参数数组
			IDataParameter [] parmArr		= DAC.CreateParameterArray(1);
			parmArr[0]						= paramDeptID;
			
			//别名数组
			string [] sourceTableAlias		= new string[1];
			sourceTableAlias[0]				= "T_E_Sys_Employee";
			
			//定义返回结果
			EmployeeData result				= new EmployeeData();
			
			//执行方法
			DAC.FillDataSet(conn,CommandType.Text,ALLEMPLOYEESELECTSTRNORMAL,result,sourceTableAlias,parmArr);
			
			//返回结果
			return result;
		}
		/// <summary>
		/// Same steps with the IsDel = 1 query. Rows whose IsDel is NULL, or any value other than 0
		/// or 1, appear only in GetAllEmployee and in neither variant.
		/// </summary>
		public EmployeeData GetAllEmployee_Del()
		{
			//声明一个连接
			IDbConnection conn = DAC.CreateConnection(Utility.ConnectString);
			
			//声明一个参数
			IDataParameter paramDeptID		= DAC.CreateParameter();
			paramDeptID.ParameterName		= "@DeptID";
			paramDeptID.Value				= deptID;
			
			//生成参数数组
			IDataParameter [] parmArr		= DAC.CreateParameterArray(1);
			parmArr[0]						= paramDeptID;
			
			//别名数组
			string [] sourceTableAlias		= new string[1];
			sourceTableAlias[0]				= "T_E_Sys_Employee";
			
			//定义返回结果
			EmployeeData result				= new EmployeeData();
			
			//执行方法
			DAC.FillDataSet(conn,CommandType.Text,ALLEMPLOYEESELECTSTRDEL,result,sourceTableAlias,parmArr);
			
			//返回结果
			return result;
		}

		#region 所属函数--得到所有的人员
		/// <summary>
		/// 获取本部门及子部门的用户
		/// </summary>
		public UserData GetAllUser()
		{
			//声明一个连接
			IDbConnection conn = DAC.CreateConnection(Utility.ConnectString);

			//声明一个参数
			IDataParameter paramDeptID		= DAC.CreateParameter();
			paramDeptID.ParameterName		= "@DeptID";
			// The user query follows the same subtree path as the employee query but returns
			// T_E_Sys_User rows whose EmployeeID falls in it. Employees without a user row are
			// absent, and an employee with several user rows yields several rows.
			paramDeptID.Value				= deptID;

			//生成参数数组
			IDataParameter [] parmArr		= DAC.CreateParameterArray(1);
			parmArr[0]						= paramDeptID;

			//别名数组
			string [] sourceTableAlias		= new string[1];
			sourceTableAlias[0]				= "T_E_Sys_User";

			//定义返回结果
			UserData result				= new UserData();

			//执行方法
			DAC.FillDataSet(conn,CommandType.Text,ALLUSERSELECTSTR,result,sourceTableAlias,parmArr);

			//返回结果
			return result;
		}
		#endregion

		#region 部门权限相关属性
		#region 所属函数--从部门权限表获得该部门的权限
		/// <summary>
		/// 从部门权限表获得该部门的权限
		/// </summary>
        public Department_Limit_Data GetDepartmentLimit()
		{
			//声明一个连接
			IDbConnection conn = DAC.CreateConnection(Utility.ConnectString);

			//声明一个参数
			IDataParameter paramDeptID		= DAC.CreateParameter();
			paramDeptID.ParameterName		= "@DeptID";
			paramDeptID.Value				= deptID;

			//生成参数数组
			IDataParameter [] parmArr		= DAC.CreateParameterArray(1);
			parmArr[0]						= paramDeptID;

			//别名数组
			string [] sourceTableAlias		= new string[1];
			// Reads only rows stored against this exact DeptID. Limits of parent or child
			// departments are not merged in.
			sourceTableAlias[0]				= "T_E_Sys_DeptLimit";

			//定义返回结果
			Department_Limit_Data result				= new Department_Limit_Data();

			//执行方法
			DAC.FillDataSet(conn,CommandType.Text,DEPARTMENTLIMITSELECTSTR,result,sourceTableAlias,parmArr);

			//返回结果
			return result;
		}
		#endregion

		#region 所属函数--获取受本部门影响的所有角色的权限
		/// <summary>
		/// 获取受本部门影响的所有角色的权限
		/// </summary>
		/// <returns>Role_Limit_Data</returns>
		public Role_Limit_Data GetRoleLimitByDepartment()
		{
			//声明一个连接
			IDbConnection conn = DAC.CreateConnection(Utility.ConnectString);

			//声明一个参数
			IDataParameter paramDeptID		= DAC.CreateParameter();
			paramDeptID.ParameterName		= "@DeptID";
			paramDeptID.Value				= deptID;

			//生成参数数组
			IDataParameter [] parmArr		= DAC.CreateParameterArray(1);
			parmArr[0]						= paramDeptID;

			//别名数组
			string [] sourceTableAlias		= new string[1];
			// Keeps role limit rows with DeptLimit = 1 whose role is linked to this department
			// itself. Each row appears once even if the role links to the department more than
			// once, because EXISTS only tests for a match.
			sourceTableAlias[0]				= "T_E_Sys_Rolelimit";

			//定义返回结果
			Role_Limit_Data result				= new Role_Limit_Data();

			//执行方法
			DAC.FillDataSet(conn,CommandType.Text,ROLELIMITBYDEPARTMENTSELECTSTR,result,sourceTableAlias,parmArr);

			//返回结果
			return result;
		}
		#endregion

		#endregion

		#region 所属函数--读取本部门的下属职员
		/// <summary>
		/// 读取本部门的下属职员
		/// </summary>
		/// <returns> Employee_Data object</returns>
		public EmployeeData GetEmployee()
		{
			//声明一个连接
			IDbConnection conn = DAC.CreateConnection(Utility.ConnectString);

			//声明一个参数
			IDataParameter paramDeptID		= DAC.CreateParameter();
			paramDeptID.ParameterName		= "@DeptID";
			paramDeptID.Value				= deptID;

			//生成参数数组
			IDataParameter [] parmArr		= DAC.CreateParameterArray(1);
			parmArr[0]						= paramDeptID;

			//别名数组
			string [] sourceTableAlias		= new string[1];
			// Unlike GetAllEmployee, the query matches roles linked to this DeptID alone, so
			// employees of child departments are left out.
			sourceTableAlias[0]				= "T_E_Sys_Employee";

			//定义返回结果
			EmployeeData result				= new EmployeeData();

			//执行方法
			DAC.FillDataSet(conn,CommandType.Text,EMPLOYEESELECTSTR,result,sourceTableAlias,parmArr);

			//返回结果
			return result;
		}
		/// <summary>
		/// Same steps as GetEmployee with EMPLOYEESELECTSTRNORMAL, keeping rows with IsDel = 0.
		/// </summary>
		public EmployeeData GetEmployee_Normal()
		{
			//声明一个连接
			IDbConnection conn = DAC.CreateConnection(Utility.ConnectString);
			
			//声明一个参数
			IDataParameter paramDeptID		= DAC.CreateParameter();
			paramDeptID.ParameterName		= "@DeptID";
			paramDeptID.Value				= deptID;
			
			//生成参数数组
			IDataParameter [] parmArr		= DAC.CreateParameterArray(1);
			parmArr[0]						= paramDeptID;
			
			//别名数组
			string [] sourceTableAlias		= new string[1];
			sourceTableAlias[0]				= "T_E_Sys_Employee";
			
			//定义返回结果
			EmployeeData result				= new EmployeeData();
			
			//执行方法
			DAC.FillDataSet(conn,CommandType.Text,EMPLOYEESELECTSTRNORMAL,result,sourceTableAlias,parmArr);

			
			//返回结果
			return result;
		}
		/// <summary>
		/// Same steps with EMPLOYEESELECTSTRDEL, keeping rows with IsDel = 1.
		/// </summary>
		public EmployeeData GetEmployee_Del()
		{
			//声明一个连接
			IDbConnection conn = DAC.CreateConnection(Utility.ConnectString);
			
			//声明一个参数
			IDataParameter paramDeptID		= DAC.CreateParameter();
			paramDeptID.ParameterName		= "@DeptID";
			paramDeptID.Value				= deptID;
			
			//生成参数数组
			IDataParameter [] parmArr		= DAC.CreateParameterArray(1);
			parmArr[0]						= paramDeptID;
			
			//别名数组
			string [] sourceTableAlias		= new string[1];
			sourceTableAlias[0]				= "T_E_Sys_Employee";
			
			//定义返回结果
			EmployeeData result				= new EmployeeData();
			
			//执行方法
			DAC.FillDataSet(conn,CommandType.Text,EMPLOYEESELECTSTRDEL,result,sourceTableAlias,parmArr);
			
			//返回结果
			return result;
		}

		#endregion
		#region 所属函数--读取本部门的管理员
		/// <summary>
		/// 读取本部门的管理员
		/// </summary>
		/// <returns> manager object</returns>
		public ManagerData GetManager()
		{
			//声明一个连接
			IDbConnection conn = DAC.CreateConnection(Utility.ConnectString);

			//声明一个参数
			IDataParameter paramDeptID		= DAC.CreateParameter();
			paramDeptID.ParameterName		= "@DeptID";
			paramDeptID.Value				= deptID;

			//生成参数数组
			IDataParameter [] parmArr		= DAC.CreateParameterArray(1);
			parmArr[0]						= paramDeptID;

			//别名数组
			string [] sourceTableAlias		= new string[1];
			// Returns every T_E_Sys_Manager row for this DeptID with its capability flags.
			// Managers of child departments are not included, whatever CanDealSonDept holds.
			sourceTableAlias[0]				= "T_E_Sys_Manager";

			//定义返回结果
			ManagerData result				= new ManagerData();

			//执行方法
			DAC.FillDataSet(conn,CommandType.Text,MANAGERSELECTSTR,result,sourceTableAlias,parmArr);

			//返回结果
			return result;
		}
		#endregion
		#region 所属函数--读取本部门的下属角色
		/// <summary>
		/// 读取本部门的下属角色
		/// </summary>
		/// <returns>role object</returns>
		public RoleData GetRole()
		{
			//声明一个连接
			IDbConnection conn = DAC.CreateConnection(Utility.ConnectString);

			//声明一个参数
			IDataParameter paramDeptID		= DAC.CreateParameter();
			paramDeptID.ParameterName		= "@DeptID";
			paramDeptID.Value				= deptID;

			//生成参数数组
			IDataParameter [] parmArr		= DAC.CreateParameterArray(1);
			parmArr[0]						= paramDeptID;

			//别名数组
			string [] sourceTableAlias		= new string[1];
			// Roles come through the T_E_Sys_Dept_Role link table for this department only. A role
			// linked several times is still returned once, because IN only tests membership.
			sourceTableAlias[0]				= "T_E_Sys_Role";

			//定义返回结果
			RoleData result				= new RoleData();

			//执行方法
			DAC.FillDataSet(conn,CommandType.Text,ROLESELECTSTR,result,sourceTableAlias,parmArr);

			//返回结果
			return result;
		}
		#endregion
		#region 所属函数--取得部门的所有下级部门(指定级数)
		/// <summary>
		/// 取得部门的所有下级部门(指定级数)
		/// </summary>
		public DepartmentData GetSonDepartmentWithLevel(int deptLever)
		{
			// The target DT_WBS length is computed from the department's own DT_WBS, so the rule
			// assumes each level adds three characters to DT_WBS.
			DepartmentData dept = new DepartmentData();
         
			// These parameters set DbType explicitly, unlike the other methods in this class,
			// which leave it unset.
			IDataParameter pDeptId = DAC.CreateParameter();
			pDeptId.ParameterName = "@DeptID";
			pDeptId.Value         = this.deptID;
			pDeptId.DbType        = DbType.String;

			IDataParameter pWbsLength = DAC.CreateParameter();
			pWbsLength.ParameterName = "@wbsLength";
			// Example: DT_WBS "001" with deptLever 2 gives 3 + 2 * 3 = 9, matching DT_WBS values
			// nine characters long.
			pWbsLength.Value         = this.deptDTWBS.Length + deptLever * 3;
			// Int16 caps the length at 32767. A negative deptLever gives a length shorter than the
			// department's own code, which no prefix match can satisfy, so the set comes back
			// empty. Zero returns the department's own row.
			pWbsLength.DbType        = DbType.Int16;

			IDataParameter[] parms = DAC.CreateParameterArray(2);
			parms[0] = pDeptId;
			parms[1] = pWbsLength;

			System.String[] tables = new string[]{"T_E_Sys_Department"};

			// This FillDataSet overload takes the connection string instead of a connection
			// object. The SQL reads @DeptID for the prefix and @wbsLength for the exact length.
			DAC.FillDataSet(Utility.ConnectString,CommandType.Text,SQL_GETSONDEPARTMENTWITHLEVEL,dept,tables,parms);

			return dept;
		}
		/// <summary>
		/// Same computation as GetSonDepartmentWithLevel, running the IsDel = 0 query.
		/// </summary>
		public DepartmentData GetSonDepartmentWithLevel_Normal(int deptLever)
		{
			DepartmentData dept = new DepartmentData();
			
			IDataParameter pDeptId = DAC.CreateParameter();
			pDeptId.ParameterName = "@DeptID";
			pDeptId.Value         = this.deptID;
			pDeptId.DbType        = DbType.String;
			
			IDataParameter pWbsLength = DAC.CreateParameter();
			pWbsLength.ParameterName = "@wbsLength";
			pWbsLength.Value         = this.deptDTWBS.Length + deptLever * 3;
			pWbsLength.DbType        = DbType.Int16;
			
			IDataParameter[] parms = DAC.CreateParameterArray(2);
			parms[0] = pDeptId;
			parms[1] = pWbsLength;
			
			System.String[] tables = new string[]{"T_E_Sys_Department"};
			
			DAC.FillDataSet(Utility.ConnectString,CommandType.Text,SQL_GETSONDEPARTMENTWITHLEVELNORMAL,dept,tables,parms);
			
			return dept;
		}
		/// <summary>
		/// Same computation, running the IsDel = 1 query.
		/// </summary>
		public DepartmentData GetSonDepartmentWithLevel_Del(int deptLever)
		{
			DepartmentData dept = new DepartmentData();
			
			IDataParameter pDeptId = DAC.CreateParameter();
			pDeptId.ParameterName = "@DeptID";
			pDeptId.Value         = this.deptID;
			pDeptId.DbType        = DbType.String;
			
			IDataParameter pWbsLength = DAC.CreateParameter();
			pWbsLength.ParameterName = "@wbsLength";
			pWbsLength.Value         = this.deptDTWBS.Length + deptLever * 3;
			pWbsLength.DbType        = DbType.Int16;
			
			IDataParameter[] parms = DAC.CreateParameterArray(2);
			parms[0] = pDeptId;
			parms[1] = pWbsLength;
			
			System.String[] tables = new string[]{"T_E_Sys_Department"};
			
			DAC.FillDataSet(Utility.ConnectString,CommandType.Text,SQL_GETSONDEPARTMENTWITHLEVELDEL,dept,tables,parms);
			
			return dept;
		}
		#endregion
		#region 所属函数--读取本部门的下属用户
		/// <summary>
		/// 读取本部门的下属用户
		/// </summary>
		/// <returns>user object</returns>
		public UserData GetUser()
		{
			//声明一个连接
			IDbConnection conn = DAC.CreateConnection(Utility.ConnectString);

			//声明一个参数
			IDataParameter paramDeptID		= DAC.CreateParameter();
			paramDeptID.ParameterName		= "@DeptID";
			paramDeptID.Value				= deptID;

			//生成参数数组
			IDataParameter [] parmArr		= DAC.CreateParameterArray(1);
			parmArr[0]						= paramDeptID;

			//别名数组
			string [] sourceTableAlias		= new string[1];
			// Direct-department counterpart of GetAllUser. It returns users whose employee holds a
			// role linked to this DeptID alone.
			sourceTableAlias[0]				= "T_E_Sys_User";

			//定义返回结果
			UserData result				= new UserData();

			//执行方法
			DAC.FillDataSet(conn,CommandType.Text,USERSELECTSTR,result,sourceTableAlias,parmArr);
			
			//返回结果
			return result;
		}
		#endregion
	


		#endregion
	}
}
