/*
 * Loads one account row from T_E_Sys_User by user name and then answers permission questions for
 * that account against the role, employee, department, manager and function tables. The
 * constructors fill the account fields once. The employee, role and department properties run a
 * fresh query on every read. The permission methods first read RoleInfo, turn the returned role
 * IDs into a quoted SQL list, and append it to one of the prefix strings below, whose open
 * brackets the method then closes. A FunLimit column holds one digit per permission type, and the
 * permission type's integer value picks which digit is tested or summed.
 */
using System;
using System.Data;
using System.Data.OleDb;
using SYVIZA.DB;
using SYVIZA.SystemFramework;
namespace SYVIZA.Permission
{
	public class User
	{
		/// <summary>
		/// Set only by the constructors from the first matching row; nothing in the class changes
		/// these account fields afterwards.
		/// </summary>
		private bool isLock;
		private string password;
		private string signPWD;
		private string userName;
		private bool isOnLine;

		/// <summary>
		/// Each read runs the department query again, so callers that use the result more than once
		/// should keep it in a local.
		/// </summary>
		public DepartmentData DepartmentInfo
		{
			get
			{
				return GetDepartment();
			}
		}
		public RoleData RoleInfo
		{
			get
			{
				return GetRole();
			}
		}
		public bool IsLock
		{
			get
			{
				return isLock;
			}
		}

		/// <summary>
		/// Each read runs the manager query.
		/// </summary>
		public bool IsManager
		{
			get
			{
				return isManager();
			}
		}
		
		public bool IsOnLine
		{
			get
			{
				return isOnLine;
			}
		}

		public string UserName
		{
			get
			{
				return userName;
			}
		}

		public EmployeeData EmployeeInfo
		{
			get
			{
				return GetEmployeeInfo();
			}
		}
		public string SignPWD
		{
			get
			{
				return signPWD;
			}
		}
		public string PassWord
		{
			get
			{
				return password;
			}
		}
	
		/// <summary>
		/// UserSelectStr is used by both the user-name constructor and GetUserDataByUserName, so
		/// their column lists stay the same.
		/// </summary>
		private string UserSelectStr="select UserName,LoginPass,EmployeeID,isOnline,ISLock,RePass,ISDefault,CreateDate,LockReason,LoginType,SignPWD,Remark,LoginIP,CanMultiLogin,RecentDate from T_E_Sys_User where UserName=@UserName";
		/// <summary>
		/// The employee is found through the user row's EmployeeID. The "=" subquery expects at
		/// most one user per name.
		/// </summary>
		private string EmployeeSelectStr="select EmployeeID,EmployeeName,Sex,Birthday,Folk,Marriage,IDcard,Address,City,ZipCode,Degree,TechTitle,Political,Picture,HeadShip,Homephone,Cellphone,Officephone1,Officephone2,EnglishLevel,Speciality,Major,GraduateSchool,Remark,IsDel from T_E_Sys_Employee where EmployeeID=(select EmployeeID  from T_E_Sys_User where UserName=@UserName)";
		private string ManagerSelectStr="select UserName from T_E_Sys_Manager where UserName=@UserName";
		/// <summary>
		/// Lists every role linked to the user's employee through T_E_Sys_Role_Employee, whatever
		/// the link type.
		/// </summary>
		private string RoleSelectStr="select RoleID,RoleName,RoleState,RoleNotes from T_E_Sys_Role where RoleID in (select RoleID from T_E_Sys_Role_Employee where EmployeeID in (select EmployeeID from T_E_Sys_Employee where EmployeeID=(select EmployeeID  from T_E_Sys_User where UserName=@UserName)))";
		/// <summary>
		/// Unlike the role query, only role-employee links with RoleEmployeeType=0 count here, so a
		/// user can have roles whose departments this query does not return.
		/// </summary>
		private string DepartmentSelectStr="select DeptID,DT_WBS,DT_PWBS,DeptCode,DeptName,DeptType,DeptFlag,DeptCode,DeptDuty,DeptState,Remark,IsDel from T_E_Sys_Department where DeptID in(select DeptID from T_E_Sys_Dept_Role where RoleID in (select RoleID from T_E_Sys_Role where RoleID in (select RoleID from T_E_Sys_Role_Employee where RoleEmployeeType=0 and EmployeeID in (select EmployeeID from T_E_Sys_Employee where EmployeeID=(select EmployeeID  from T_E_Sys_User where UserName=@UserName)))))";
		/// <summary>
		/// Ends inside an opened "('" so that the role ID list and its closing bracket can be
		/// appended; the caller then adds GROUP BY and HAVING.
		/// </summary>
		private string FunlimitSelectStr="select FunNo from T_E_Sys_Rolelimit where RoleID in ('";
		/// <summary>
		/// For each function, adds up digits 1 to 10 of FunLimit over all the user's role rows and
		/// joins the ten sums as text. For example, "1100000000" and "0110000000" give
		/// "1210000000". A sum above 9 makes that position two characters wide.
		/// </summary>
		private string FunlimitSumSelectStr="select FunNo AS RoleFunctionID,FunNo,(CONVERT(varchar(3),SUM(CAST(SUBSTRING(FunLimit,1,1) AS int)))+CONVERT(varchar(3),SUM(CAST(SUBSTRING(FunLimit,2,1) AS int)))+CONVERT(varchar(3),SUM(CAST(SUBSTRING(FunLimit,3,1) AS int)))+CONVERT(varchar(3),SUM(CAST(SUBSTRING(FunLimit,4,1) AS int)))+CONVERT(varchar(3),SUM(CAST(SUBSTRING(FunLimit,5,1) AS int)))+CONVERT(varchar(3),SUM(CAST(SUBSTRING(FunLimit,6,1) AS int)))+CONVERT(varchar(3),SUM(CAST(SUBSTRING(FunLimit,7,1) AS int)))+CONVERT(varchar(3),SUM(CAST(SUBSTRING(FunLimit,8,1) AS int)))+CONVERT(varchar(3),SUM(CAST(SUBSTRING(FunLimit,9,1) AS int)))+CONVERT(varchar(3),SUM(CAST(SUBSTRING(FunLimit,10,1) AS int)))) AS FunLimit,SUM(IsDealOwen) AS IsDealOwen from T_E_Sys_Rolelimit where RoleID in ('";
		/// <summary>
		/// Leaves both the FunNo filter's "in('" and the outer DeptID "in (" open; the
		/// FunlimitWhere strings in the two department methods close them.
		/// </summary>
		private string FunlimitDepartmentSelectStr="select DeptID,DT_WBS,DT_PWBS,DeptCode,DeptName,DeptType,DeptFlag,DeptCode,DeptDuty,DeptState,Remark,IsDel from T_E_Sys_Department where DeptID in (select DeptID from T_E_Sys_Dept_Role where RoleID in(select RoleID from T_E_Sys_Rolelimit where FunNo=@Funno and RoleID in('";
		/// <summary>
		/// The caller appends a complete FunNo subquery and must then add ")" to close this "in (".
		/// </summary>
		private string FunNodeSelectStr="select DispState,DispStyle,FunName,FunNo,FunType,IsNavMenu,LinkFile,LinkState,OrderId,ParamCollection,TreeNo_WBS,TreeNo_PWBS,Ws_WebID  from T_E_Sys_FunNode where FunNo in (";

		/// <summary>
		/// Read once per instance when it is constructed, so all queries made through one User use
		/// the same connection string.
		/// </summary>
		private string ConStr=Utility.ConnectString;
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="userName">用户名</param>
		public User(string userName)
		{			
			//构造出DAC,DAC是访问数据库用的类
			IDbConnection con = SYVIZA.DB.DAC.CreateConnection(ConStr);
	
			// The user name goes in as a parameter, not as text inside the SQL.
			IDataParameter param = SYVIZA.DB.DAC.CreateParameter();
			param.ParameterName = "@UserName";
			param.Value = userName;
			IDataParameter[] paramArray = SYVIZA.DB.DAC.CreateParameterArray(1);
			paramArray[0] = param;
			string[] tableNames=new string[]{"T_E_Sys_User"}; 
			DataSet ds = new DataSet("ds1");
			// 填充数据集
			SYVIZA.DB.DAC.FillDataSet(con, CommandType.Text, UserSelectStr, ds, tableNames,paramArray);

			// Only the first returned row is read; when there is none, the fields keep their
			// default values of false and null.
			if(ds.Tables["T_E_Sys_User"].Rows.Count>0)
			{
				this.isLock=Convert.ToBoolean(ds.Tables["T_E_Sys_User"].Rows[0]["ISLock"]);
				this.isOnLine=Convert.ToBoolean(ds.Tables["T_E_Sys_User"].Rows[0]["isOnline"]);
				this.userName=ds.Tables["T_E_Sys_User"].Rows[0]["UserName"].ToString ();
				this.password=ds.Tables["T_E_Sys_User"].Rows[0]["LoginPass"].ToString();
				this.signPWD=ds.Tables["T_E_Sys_User"].Rows[0]["SignPWD"].ToString();
			}
			else
			{
				// The first argument is the literal true, not a test of a row count.
				ApplicationAssert.CheckCondition(true,"指定的用户："+userName+"不存在！",ApplicationAssert.LineNumber);
			}
		}
		/// <summary>
		/// Builds the user from a row already loaded elsewhere, which must have the same column
		/// names that UserSelectStr returns.
		/// </summary>
		public User(DataRow drUser)
		{
			if(drUser!=null)
			{
				// The flags are converted from their text form, so the column text must parse as a
				// boolean, such as "True" or "False".
				this.isLock=Convert.ToBoolean(drUser["ISLock"].ToString());
				this.isOnLine=Convert.ToBoolean(drUser["isOnline"].ToString());
				this.userName=drUser["UserName"].ToString ();
				this.password=drUser["LoginPass"].ToString();
				this.signPWD=drUser["SignPWD"].ToString();
			}
			else
			{
				ApplicationAssert.CheckCondition(true,"传入的用户数据为空！",ApplicationAssert.LineNumber);
			}
		}
		/// <summary>
		/// Reports whether the user name appears in T_E_Sys_Manager.
		/// </summary>
		private bool isManager()
		{
			IDbConnection con = SYVIZA.DB.DAC.CreateConnection(ConStr);
			IDataParameter param = SYVIZA.DB.DAC.CreateParameter();
			param.ParameterName = "@UserName";
			param.Value = this.UserName;
			IDataParameter[] paramArray = SYVIZA.DB.DAC.CreateParameterArray(1);
			paramArray[0] = param;
			string s=(string)SYVIZA.DB.DAC.ExecuteScalar(con, CommandType.Text, ManagerSelectStr ,paramArray);
			// A null or empty scalar, meaning no matching row or a blank value, counts as not a
			// manager.
			if (s==null||s=="") return false;
			else return true;
		}                                 
		/// <summary>
		/// 获取用户本身的信息，如用户名，性别，生日等等
		/// </summary>
		/// <returns>返回用户信息类</returns>
		private EmployeeData GetEmployeeInfo()
		{
			IDbConnection con = SYVIZA.DB.DAC.CreateConnection(ConStr);
			IDataParameter param = SYVIZA.DB.DAC.CreateParameter();
			param.ParameterName = "@UserName";
			param.Value = this.UserName;
			IDataParameter[] paramArray = SYVIZA.DB.DAC.CreateParameterArray(1);
			paramArray[0] = param;
			string[] tableNames=new string[]{"T_E_Sys_Employee"}; 
			// EmployeeData is filled directly as the DataSet, with the result placed in a table
			// named T_E_Sys_Employee.
			EmployeeData ds=new EmployeeData();
			// 填充数据集
			SYVIZA.DB.DAC.FillDataSet(con, CommandType.Text, EmployeeSelectStr, ds, tableNames,paramArray);
			return ds;
		}
		/// <summary>
		/// 获取用户帐号信息
		/// </summary>
		/// <returns>返回用户帐号数据集合</returns>
		public UserData GetUserDataByUserName(string userName)
		{
			// Uses the name passed in, not this instance's UserName, so it can load any account.
			IDbConnection con = SYVIZA.DB.DAC.CreateConnection(ConStr);
			IDataParameter param = SYVIZA.DB.DAC.CreateParameter();
			param.ParameterName = "@UserName";
			param.Value = userName;
			IDataParameter[] paramArray = SYVIZA.DB.DAC.CreateParameterArray(1);
			paramArray[0] = param;
			string[] tableNames=new string[]{"T_E_Sys_User"}; 
			UserData ds=new UserData();
			// 填充数据集
			SYVIZA.DB.DAC.FillDataSet(con, CommandType.Text, UserSelectStr, ds, tableNames,paramArray);
			return ds;
		}
		/// <summary>
		/// 获取用户角色信息
		/// </summary>
		/// <returns>返回角色信息集合</returns>
		private RoleData GetRole()
		{
			IDbConnection con = SYVIZA.DB.DAC.CreateConnection(ConStr);
			IDataParameter param = SYVIZA.DB.DAC.CreateParameter();
			param.ParameterName = "@UserName";
			param.Value = this.UserName;
			IDataParameter[] paramArray = SYVIZA.DB.DAC.CreateParameterArray(1);
			paramArray[0] = param;
			string[] tableNames=new string[]{"T_E_Sys_Role"}; 
			// Every permission method reads the role list through RoleInfo and looks for the table
			// name set here.
			RoleData ds=new RoleData();
			// 填充数据集
			SYVIZA.DB.DAC.FillDataSet(con, CommandType.Text, RoleSelectStr, ds, tableNames,paramArray);
			return ds;
		}

		/// <summary>
		/// 获取用户机构信息
		/// </summary>
		/// <returns>返回机构信息数据集合</returns>
		public DepartmentData GetDepartment()
		{
			IDbConnection con = SYVIZA.DB.DAC.CreateConnection(ConStr);
			IDataParameter param = SYVIZA.DB.DAC.CreateParameter();
			param.ParameterName = "@UserName";
			param.Value = this.UserName;
			IDataParameter[] paramArray = SYVIZA.DB.DAC.CreateParameterArray(1);
			paramArray[0] = param;
			string[] tableNames=new string[]{"T_E_Sys_Department"}; 
			// The returned set is empty, not null, when the user has no departments.
			DepartmentData ds=new DepartmentData();
			// 填充数据集
			SYVIZA.DB.DAC.FillDataSet(con, CommandType.Text, DepartmentSelectStr, ds, tableNames,paramArray);
			return ds;
		}

		/// <summary>
		/// 返回基于当前功能模块的具有所传参数类型中具有数据权限的机构
		/// </summary>
		/// <param name="funNo">数据权限存在的功能</param>
		/// <param name="permissionType">某些权限（新建，编辑，删除）</param>
		/// <returns>存在这种权限的机构</returns>
		public DepartmentData GetAllDataDeptWithFunPermission(string funNo,PermissionType permissionType)
		{
			//先得到用户的角色权限
			RoleData rd=this.RoleInfo ;
			//接着，如果用户的角色存在则读出角色ID和查询此角色具有的具有有权限检测的功能模块的数据权限对应的机构
			if(rd.Tables["T_E_Sys_Role"].Rows.Count>0)
			{
				
				//检索出用户所有权限的FunNo
				string strSql="";
				// With roles R1 and R2 the loop builds R1','R2',' and the next two lines trim it
				// to R1','R2'). Appended after the prefix's "('", this gives ('R1','R2').
				for(int i=0;i<rd.Tables["T_E_Sys_Role"].Rows.Count;i++)
				{
					strSql+=rd.Tables["T_E_Sys_Role"].Rows[i]["RoleID"].ToString()+"','";
				}
				// The row count check above keeps this Substring from getting a negative length
				// when there are no roles.
				strSql=strSql.Substring(0,strSql.Length-2);
				strSql+=")";

				IDbConnection con = SYVIZA.DB.DAC.CreateConnection(ConStr);
				IDataParameter param = SYVIZA.DB.DAC.CreateParameter();
				param.ParameterName = "@FunNo";
				param.Value = funNo;
				IDataParameter[] paramArray = SYVIZA.DB.DAC.CreateParameterArray(1);
				paramArray[0] = param;
				// IsDealOwen=0 keeps only limit rows not restricted to the user's own department.
				// The permission type's integer value is the 1-based character position inside
				// FunLimit, so a type of 2 tests the second digit. A role and function pair
				// qualifies when that digit, summed over its rows, is above zero. The closing "))"
				// ends both nested "in (" subqueries opened in FunlimitDepartmentSelectStr.
				string FunlimitWhere=" and IsDealOwen=0 GROUP by RoleID,FunNo HAVING sum(cast(substring(FunLimit,"+Convert.ToString((int)permissionType)+",1) as int) )>0))";
				
				// The finished SQL holds the role list as text, and only @FunNo is bound as a
				// parameter.
				string strDept=FunlimitDepartmentSelectStr+strSql+FunlimitWhere;

				string[] tableNames=new string[]{"T_E_Sys_Department"}; 
				DepartmentData ds=new DepartmentData();
				// 填充数据集
				SYVIZA.DB.DAC.FillDataSet(con, CommandType.Text, strDept, ds, tableNames,paramArray);
				return ds;
			}
			else
			{
				// With no roles, an empty DepartmentData is returned and no query runs.
				return new DepartmentData();
			}
		}
		/// <summary>
		/// 返回基于当前功能模块的具有所传参数类型中具有本机构数据权限
		/// </summary>
		/// <param name="funNo">数据权限存在的功能</param>
		/// <param name="permissionType">某些权限（新建，编辑，删除）</param>
		/// <returns>拥有本机构权限的机构</returns>
		public DepartmentData GetOwnDataDeptWithFunPermission(string funNo,PermissionType permissionType)
		{
			//先得到用户的角色权限
			RoleData rd=this.RoleInfo ;
			//接着，如果用户的角色存在则读出角色ID和查询此角色具有的具有有权限检测的功能模块的数据权限对应的机构
			if(rd.Tables["T_E_Sys_Role"].Rows.Count>0)
			{
				
				//检索出用户所有权限的FunNo
				string strSql="";
				for(int i=0;i<rd.Tables["T_E_Sys_Role"].Rows.Count;i++)
				{
					strSql+=rd.Tables["T_E_Sys_Role"].Rows[i]["RoleID"].ToString()+"','";
				}
				strSql=strSql.Substring(0,strSql.Length-2);
				strSql+=")";

				IDbConnection con = SYVIZA.DB.DAC.CreateConnection(ConStr);
				IDataParameter param = SYVIZA.DB.DAC.CreateParameter();
				param.ParameterName = "@FunNo";
				param.Value = funNo;
				IDataParameter[] paramArray = SYVIZA.DB.DAC.CreateParameterArray(1);
				paramArray[0] = param;

				// Same query as GetAllDataDeptWithFunPermission, except that IsDealOwen=1 keeps
				// only limit rows marked for the user's own department.
				string FunlimitWhere=" and IsDealOwen=1 GROUP by RoleID,FunNo HAVING sum(cast(substring(FunLimit,"+Convert.ToString((int)permissionType)+",1) as int) )>0))";

				string strDept=FunlimitDepartmentSelectStr+strSql+FunlimitWhere;

				string[] tableNames=new string[]{"T_E_Sys_Department"}; 
				DepartmentData ds=new DepartmentData();
				// 填充数据集
				SYVIZA.DB.DAC.FillDataSet(con, CommandType.Text, strDept, ds, tableNames,paramArray);
				return ds;
			}
			else
			{
				return new DepartmentData();
			}
		}
		/// <summary>
		/// 获取在一定权限模式下的使用权限。先得到用户的所有角色对该功能
		/// 的权限而取出的功能记录集，然后再另外检索出权限合适的功能记录集
		/// </summary>
		/// <returns>具有一定权限的功能结点数据集合</returns>
		public FunNodeData GetPermissionFunNode(PermissionType permissionType,string ParentWBS,string webID)
		{
			// Returns the user's function nodes under a tree branch whose summed permission digit,
			// over all the user's roles, is above zero.
			RoleData rd=this.RoleInfo ;
			//接着，如果用户的角色存在则读出角色ID和查询此角色具有的具有有权限检测的功能模块的功能机构
			if(rd.Tables["T_E_Sys_Role"].Rows.Count>0)
			{
				//检索出用户所有权限的FunNo
				string strSql="";
				for(int i=0;i<rd.Tables["T_E_Sys_Role"].Rows.Count;i++)
				{
					strSql+=rd.Tables["T_E_Sys_Role"].Rows[i]["RoleID"].ToString()+"','";
				}
				strSql=strSql.Substring(0,strSql.Length-2);
				strSql+=")";

				IDbConnection con = SYVIZA.DB.DAC.CreateConnection(ConStr);
				// The grouping here is by FunNo alone, so a function passes when the digit summed
				// over all the user's roles is above zero, even if no single role grants it.
				string FunlimitWhere=" GROUP by FunNo HAVING sum(cast(substring(FunLimit,"+Convert.ToString((int)permissionType)+",1) as int) )>0";
				string strFunlimit=FunlimitSelectStr+strSql+FunlimitWhere;

				string[] tableNames=new string[]{"T_E_Sys_FunNode"}; 
				string strFun="";
				IDataParameter paramWBS = SYVIZA.DB.DAC.CreateParameter();
				paramWBS.ParameterName = "@ParentWBS";
				// The trailing "%" makes LIKE a prefix match. For example, "01" matches
				// TreeNo_PWBS values "01" and "0102".
				paramWBS.Value = ParentWBS+"%";
				IDataParameter[] paramArray;
				// The value "9999" means no site filter, so the Ws_WebID condition and its
				// parameter are left out.
				if(webID=="9999")
				{
					strFun=FunNodeSelectStr+strFunlimit+") AND TreeNo_PWBS like @ParentWBS  Order by OrderId";
					paramArray = SYVIZA.DB.DAC.CreateParameterArray(1);
					paramArray[0] = paramWBS;
				}
				else
				{
					strFun=FunNodeSelectStr+strFunlimit+") AND TreeNo_PWBS like @ParentWBS and Ws_WebID=@WebID  Order by OrderId";
					IDataParameter paramWeb = SYVIZA.DB.DAC.CreateParameter();
					paramWeb.ParameterName = "@WebID";
					// A null webID is sent as an empty string and so matches only rows whose
					// Ws_WebID is empty.
					paramWeb.Value = webID==null?"":webID;
					paramArray = SYVIZA.DB.DAC.CreateParameterArray(2);
					paramArray[0] = paramWBS;
					paramArray[1] = paramWeb;
				}
				FunNodeData ds=new FunNodeData();
				// 填充数据集
				SYVIZA.DB.DAC.FillDataSet(con,CommandType.Text,strFun, ds, tableNames,paramArray);
				return ds;
			}
			else
			{
				return new FunNodeData();
			}
		}
		/// <summary>
		/// Same selection as the overload above, but across the whole tree and every site, with no
		/// parameters.
		/// </summary>
		public FunNodeData GetPermissionFunNode(PermissionType permissionType)
		{
			RoleData rd=this.RoleInfo ;
			//接着，如果用户的角色存在则读出角色ID和查询此角色具有的具有有权限检测的功能模块的功能机构
			if(rd.Tables["T_E_Sys_Role"].Rows.Count>0)
			{
				//检索出用户所有权限的FunNo
				string strSql="";
				for(int i=0;i<rd.Tables["T_E_Sys_Role"].Rows.Count;i++)
				{
					strSql+=rd.Tables["T_E_Sys_Role"].Rows[i]["RoleID"].ToString()+"','";
				}
				strSql=strSql.Substring(0,strSql.Length-2);
				strSql+=")";

				IDbConnection con = SYVIZA.DB.DAC.CreateConnection(ConStr);
				string FunlimitWhere=" GROUP by FunNo HAVING sum(cast(substring(FunLimit,"+Convert.ToString((int)permissionType)+",1) as int) )>0";
				string strFunlimit=FunlimitSelectStr+strSql+FunlimitWhere;

				string[] tableNames=new string[]{"T_E_Sys_FunNode"}; 
				string strFun="";

				// The ")" closes FunNodeSelectStr's "FunNo in (".
				strFun=FunNodeSelectStr+strFunlimit+") Order by OrderId";

				FunNodeData ds=new FunNodeData();
				// 填充数据集
				SYVIZA.DB.DAC.FillDataSet(con,CommandType.Text,strFun, ds, tableNames);
				return ds;
			}
			else
			{
				return new FunNodeData();
			}
		}
		/// <summary>
		/// 判断指定的某层权限下用户是否拥有某功能模块的某权限
		/// </summary>
		/// <param name="permissionType">权限序列号</param>
		/// <param name="funNo">功能模块编号</param>
		/// <returns>返回是否含有权限（true or false）</returns>
		public bool GetPermissionByFunNodeAndType(PermissionType permissionType,string funNo)
		{
			RoleData rd=this.RoleInfo ;

			//接着，如果用户的角色存在则读出角色ID和查询此角色具有的具有有权限检测的功能模块的功能机构
			if(rd.Tables["T_E_Sys_Role"].Rows.Count>0)
			{
				//检索出用户所有角色的FunNo
				string strSql="";
				for(int i=0;i<rd.Tables["T_E_Sys_Role"].Rows.Count;i++)
				{
					strSql+=rd.Tables["T_E_Sys_Role"].Rows[i]["RoleID"].ToString()+"','";
				}
				strSql=strSql.Substring(0,strSql.Length-2);
				strSql+=")";
				IDbConnection con = SYVIZA.DB.DAC.CreateConnection(ConStr);
				string FunlimitWhere=" GROUP by FunNo HAVING sum(cast(substring(FunLimit,"+Convert.ToString((int)permissionType)+",1) as int) )>0";
				string strFunlimit=FunlimitSelectStr+strSql+FunlimitWhere;

				string[] tableNames=new string[]{"T_E_Sys_FunNode"}; 
				string strFun="";

				// The extra FunNo condition narrows the allowed functions to the one being asked
				// about.
				strFun=FunNodeSelectStr+strFunlimit+") AND FunNo=@FunNo Order by OrderId";

				IDataParameter param = SYVIZA.DB.DAC.CreateParameter();
				param.ParameterName = "@FunNo";
				// A null funNo is sent as an empty string, which normally matches no function and
				// gives false.
				param.Value = funNo==null?"":funNo;
				IDataParameter[] paramArray = SYVIZA.DB.DAC.CreateParameterArray(1);
				paramArray[0] = param;

				FunNodeData ds=new FunNodeData();
				// 填充数据集
				SYVIZA.DB.DAC.FillDataSet(con,CommandType.Text,strFun, ds, tableNames,paramArray);
				// Any matching node row means the permission is granted.
				if(ds.Tables[0].Rows.Count>0) return true;
				else return false;
			}
			else
			{
				return false;
			}
		}
			/// <summary>
		/// 获取一定权限模式下的权限明细
		/// 权限格式：例：110100001000
		/// </summary>
		/// <returns>权限明细</returns>
		public Role_Limit_Data GetPermissionDetail()
		{
			//先得到用户的角色权限
			RoleData rd=this.RoleInfo ;
			//接着，如果用户的角色存在则读出角色ID和查询此角色具有的具有有权限检测的功能模块的功能机构
			if(rd.Tables["T_E_Sys_Role"].Rows.Count>0)
			{
				
				//检索出用户所有权限的FunNo
				string strSql="";
				for(int i=0;i<rd.Tables["T_E_Sys_Role"].Rows.Count;i++)
				{
					strSql+=rd.Tables["T_E_Sys_Role"].Rows[i]["RoleID"].ToString()+"','";
				}
				strSql=strSql.Substring(0,strSql.Length-2);
				strSql+=")";

				IDbConnection con = SYVIZA.DB.DAC.CreateConnection(ConStr);
				// Grouping by FunNo alone merges all the user's roles into one row per function,
				// so the digit sums in FunlimitSumSelectStr cover every role.
				string FunlimitWhere=" GROUP by FunNo";
				
				// No permission type is applied here; the caller reads the needed digit from the
				// summed FunLimit text. A non-zero digit grants that permission.
				string strFunlimit=FunlimitSumSelectStr+strSql+FunlimitWhere;

				string[] tableNames=new string[]{"T_E_Sys_Rolelimit"}; 
				Role_Limit_Data ds=new Role_Limit_Data();
				// 填充数据集
				SYVIZA.DB.DAC.FillDataSet(con, CommandType.Text, strFunlimit, ds, tableNames);
				// IsDealOwen in each row is also a sum over roles, so any value above zero means
				// at least one role had it set.
				return ds;
			}
			else
			{
				return new Role_Limit_Data();
			}
			
		}
	}
}
