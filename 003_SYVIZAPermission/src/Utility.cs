/*
 * Static data-access helpers for the permission module, covering departments, roles, employees,
 * users, managers, function nodes and templates. Almost every reader follows one pattern: build a
 * connection from the shared ConnectString, wrap each input in a named parameter, and pass a SQL
 * constant to DAC.FillDataSet or DAC.ExecuteScalar, returning the filled typed or plain data set.
 * Tree data rests on WBS codes built from three-digit segments. Two helpers compute the next child
 * code, and the tree queries sort by that text so parents come before children. Writes either send
 * a SQL batch through DAC.ExecuteNonQuery or edit a data set and push it through DAC.UpdateDataset
 * in a transaction on an opened connection. ConnectString must be assigned before the first call.
 */
using System;
using System.Data;
using System.ComponentModel;
using SYVIZA.DB;
using SYVIZA.SystemFramework;

namespace SYVIZA.Permission
{
    /// <summary>
    /// 用于权限管理模块的公共类
    /// </summary>
    public class Utility
    {
        #region 常数定义
        //获取部门表的数据
        private const string SELECT_BY_DEPTID = "SELECT DeptID,  DT_WBS,  DT_PWBS,  DeptCode,  DeptName,  DeptType,  DeptFlag,  DeptDuty,  DeptState,  IsDel,  Remark FROM T_E_Sys_Department WHERE DeptID = @DeptID";

        //获取部门下面子部门的WBS号
        private const string SQL_GETSONDEPARTMENTWBS = "SELECT ISNULL(MAX(CAST(RIGHT(DT_WBS,3) AS int)),0)+1 FROM T_E_Sys_Department WHERE LEFT(DT_WBS,LEN(@parentWBS))=@parentWBS";
        /// <summary>
        /// Used only when the parent code is "0". It takes the highest last-three-digit segment
        /// over every department, whatever its parent, so a new top-level code continues after the
        /// largest segment found anywhere. With codes 001, 002 and 002005 the segments are 1, 2 and
        /// 5, and the query returns 6.
        /// </summary>
        private const string SQL_GETSONDEPARTMENTWBS_MAX = "SELECT ISNULL(MAX(CAST(RIGHT(DT_WBS,3) AS int)),0)+1 FROM T_E_Sys_Department";

        //获取和节点下面子节点的WBS号
        private const string SQL_GETSONFUNCTIONNODEWBS = "SELECT ISNULL(MAX(CAST(RIGHT(TreeNo_WBS,3) AS int)),0)+1 FROM T_E_Sys_FunNode WHERE LEFT(TreeNo_WBS,LEN(@parentWBS))=@parentWBS";

        //根据角色ID获取部门数据
        private const string SQL_GETDEPTDATABYROLEID = "Select * from T_E_Sys_Department where DeptID in (SELECT DeptID FROM T_E_Sys_Dept_Role where RoleID = @RoleID) ";
        /// <summary>
        /// Unfiltered read of every department row, including rows with IsDel set. Only the tree
        /// queries used by GetDeptTree, GetDeptRoleTree and GetLimitDeptTree drop rows with IsDel
        /// set.
        /// </summary>
        private const string SQL_GETALLDEPT = "Select * from T_E_Sys_Department";

        /// <summary>
        /// Every method in the class reads this value and passes it to DAC directly or through
        /// DAC.CreateConnection. It is static, so one value serves all callers in the process and
        /// must be assigned before the first query.
        /// </summary>
        public static string ConnectString
        {
            get { return m_connectstring; }
            set { m_connectstring = value; }
        }

        /// <summary>
        /// Backing store for ConnectString; the shown code writes it only through that property's
        /// setter.
        /// </summary>
        private static string m_connectstring;
        #endregion

        #region 公共静态方法
        /// <summary>
        /// 根据部门ID获取部门信息
        /// </summary>
        /// <param name="deptID">部门ID</param>
        /// <returns>部门数据</returns>
        public static DepartmentData GetDeptDataByDeptID(string deptID)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@DeptID";
            // The department ID goes in as a parameter value rather than being spliced into the
            // SQL text. A DeptID that matches no row gives an empty table, not an exception from
            // the query itself.
            parm.Value = deptID;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            // The name given here is the table name the result is filled under. The same string
            // T_E_Sys_Department is used by every department reader in this class, so callers can
            // read the table by that one name.
            string[] tables = { "T_E_Sys_Department" };
            DepartmentData deptData = new DepartmentData();

            DAC.FillDataSet(dbConn, CommandType.Text, SELECT_BY_DEPTID, deptData, tables, parms);
            return deptData;
        }

        /// <summary>
        /// 根据父部门WBS号获取其下级部门的WBS码
        /// </summary>
        /// <param name="parentDepartmentWBS">父部门WBS号</param>
        /// <returns>返回父部门下级部门的WBS号</returns>
        public static string GetSonDepartmentWBS(string parentDepartmentWBS)
        {
            string returnStr = "";

            //设定SQL参数
            IDataParameter parm = DAC.CreateParameter();
            parm.DbType = DbType.String;
            parm.Value = parentDepartmentWBS;
            parm.ParameterName = "@parentWBS";

            //设定参数数组
            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string returnValue = "";
            if (parentDepartmentWBS == "0")
            {
                // The parameter array is still passed on this branch, although
                // SQL_GETSONDEPARTMENTWBS_MAX contains no @parentWBS placeholder. ISNULL turns an
                // empty department table into 0, so the scalar is 1 and ToString never sees a null
                // here.
                returnValue = DAC.ExecuteScalar(ConnectString, CommandType.Text, SQL_GETSONDEPARTMENTWBS_MAX, parms).ToString();
            }
            else
            {
                // The filter LEFT(DT_WBS, LEN(parent)) = parent matches the parent row itself and
                // every deeper descendant, not just direct children. The maximum is taken over the
                // last three digits of all of them. For parent 001002 with rows 001002, 001002001
                // and 001002003, the segments are 2, 1 and 3, so the query returns 4.
                returnValue = DAC.ExecuteScalar(ConnectString, CommandType.Text, SQL_GETSONDEPARTMENTWBS, parms).ToString();
            }
            // Left-pads the number to three digits. 4 becomes "0004", and the last three
            // characters give "004"; 27 gives "027". A value of 1000 or more keeps only its last
            // three digits, so 1000 becomes "000".
            returnValue = "000" + returnValue;
            returnStr = returnValue.Substring(returnValue.Length - 3, 3);
            // At the top level the bare segment is the whole code, for example "006". Any other
            // parent gets the segment appended below, so each tree level adds exactly three
            // characters.
            if (parentDepartmentWBS == "0")
                return returnStr;
            // Parent 001002 and segment 004 give 001002004. The department tree queries order by
            // this text, so the new code sorts after its siblings 001002001 to 001002003.
            return parentDepartmentWBS + returnStr;
        }

        /// <summary>
        /// 获取全部部门的数据
        /// </summary>
        /// <returns>部门数据集</returns>
        public static DepartmentData GetAllDepartment()
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);

            string[] tables = { "T_E_Sys_Department" };
            DepartmentData deptData = new DepartmentData();
            // No parameter array is passed, as for every unfiltered read in this class. The typed
            // DepartmentData is filled with all department rows.
            DAC.FillDataSet(dbConn, CommandType.Text, SQL_GETALLDEPT, deptData, tables);
            return deptData;
        }

        /// <summary>
        /// 根据角色ID获取部门数据
        /// </summary>
        /// <param name="RoleID">角色ID</param>
        /// <returns>返回所有部门数据</returns>
        public static DepartmentData GetDeptDataByRoleID(string RoleID)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@RoleID";
            parm.Value = RoleID;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "T_E_Sys_Department" };
            DepartmentData deptData = new DepartmentData();
            // The IN subquery selects the departments linked to the role in T_E_Sys_Dept_Role. A
            // role linked to several departments yields each department once, because IN does not
            // repeat outer rows even when the link table holds duplicates.
            DAC.FillDataSet(dbConn, CommandType.Text, SQL_GETDEPTDATABYROLEID, deptData, tables, parms);
            return deptData;
        }

        /// <summary>
        /// Reads the whole T_E_Sys_DepartmentType table into a plain DataSet under that same table
        /// name. It has no filter and no typed data set, unlike the department readers above.
        /// </summary>
        public static DataSet GetDepartmentType()
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            string[] tables = { "T_E_Sys_DepartmentType" };
            DataSet deptData = new DataSet();
            string sqlstr = "Select * from T_E_Sys_DepartmentType";
            DAC.FillDataSet(dbConn, CommandType.Text, sqlstr, deptData, tables);
            return deptData;
        }

        /// <summary>
        /// 获取全部员工的数据
        /// </summary>
        /// <returns>员工数据集</returns>
        public static EmployeeData GetAllEmpData()
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            string[] tables = { "T_E_Sys_Employee" };
            EmployeeData empData = new EmployeeData();
            // Same column list as SELECT_BY_EMPID but without its WHERE clause, so employees with
            // IsDel set are included as well.
            DAC.FillDataSet(dbConn, CommandType.Text,"SELECT EmployeeID, EmployeeName, Sex, Birthday, Folk, Marriage, IDcard, Address, City, ZipCode, Degree, TechTitle, Political, Picture, HeadShip, Homephone, Cellphone, Officephone1, Officephone2, EnglishLevel, Speciality, Major, GraduateSchool, IsDel, Remark FROM T_E_Sys_Employee", empData, tables);
            return empData;
        }

        /// <summary>
        /// 根据员工ID取得该员工的数据
        /// </summary>
        /// <param name="empID">员工ID</param>
        /// <returns>员工数据</returns>
        public static EmployeeData GetEmpDataByEmpID(string empID)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@EmpID";
            parm.Value = empID;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "T_E_Sys_Employee" };
            EmployeeData empData = new EmployeeData();
            // SELECT_BY_EMPID is declared near the end of the class, but it is a static field. C#
            // runs static field initializers before any static method of the class executes, so
            // the field is set by the time this line runs.
            DAC.FillDataSet(dbConn, CommandType.Text, SELECT_BY_EMPID, empData, tables, parms);
            return empData;
        }

        /// <summary>
        /// Searches users by department name, role name and employee name together, returning a
        /// plain DataSet with one table named TempSet. All three values are always sent, and each
        /// is used in a LIKE '%' + value + '%' test, so each acts as a contains filter. For
        /// example, "Sales" matches "East Sales Dept".
        /// </summary>
        public static DataSet GetUserData(string DeptName, string RoleName, string EmployeeName)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);

            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@DeptName";
            parm.Value = DeptName;

            IDataParameter parm2 = DAC.CreateParameter();
            parm2.ParameterName = "@RoleName";
            parm2.Value = RoleName;

            IDataParameter parm3 = DAC.CreateParameter();
            parm3.ParameterName = "@EmployeeName";
            parm3.Value = EmployeeName;

            IDataParameter[] parms = DAC.CreateParameterArray(3);
            parms[0] = parm;
            parms[1] = parm2;
            parms[2] = parm3;

            string[] tables = { "TempSet" };
            DataSet EmpData = new DataSet();
            // strGetUserList starts from the department-role-employee inner-join chain and
            // right-joins T_E_Sys_User. Its WHERE then tests the department, role and employee
            // columns, so a user row is kept only when those columns exist and contain the search
            // text. A user linked to several matching roles appears once per link.
            string SqlStr = strGetUserList;
            DAC.FillDataSet(dbConn, CommandType.Text, SqlStr, EmpData, tables, parms);
            return EmpData;
        }

        /// <summary>
        /// 根据角色名称和部门名称获取其所属的用户数据
        /// </summary>
        /// <param name="roleName">角色名称</param>
        /// <param name="DeptName">部门名称</param>
        /// <returns>用户数据集</returns>
        public static DataSet GetEmpData(string roleName, string DeptName)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@roleName";
            parm.Value = roleName;

            IDataParameter parmDeptName = DAC.CreateParameter();
            parmDeptName.ParameterName = "@DeptName";
            parmDeptName.Value = DeptName;

            IDataParameter[] parms = DAC.CreateParameterArray(2);
            parms[0] = parm;
            parms[1] = parmDeptName;

            string[] tables = { "TempSet" };
            DataSet EmpData = new DataSet();
            // EmployeeSelectStrByRoleName matches @roleName against T_E_Sys_Role.RoleName and
            // @DeptName against T_E_Sys_Department.DeptName, both as substrings. Each returned row
            // is tagged with SearchRole, SearchRoleID, SearchDeptID and SearchDept, so an employee
            // holding two matching roles appears twice.
            string Query = EmployeeSelectStrByRoleName;
            DAC.FillDataSet(dbConn, CommandType.Text, Query, EmpData, tables, parms);
            return EmpData;
        }

        /// <summary>
        /// Reads all of T_E_SYS_Template into a plain DataSet under the generic table name tb1. The
        /// tree methods use the same name, so callers read it as Tables["tb1"].
        /// </summary>
        public static DataSet GetTempleteData()
        {
            string mystr = "Select * from T_E_SYS_Template";
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            string[] tables = { "tb1" };
            DataSet EmpData = new DataSet();
            DAC.FillDataSet(dbConn, CommandType.Text, mystr, EmpData, tables);
            return EmpData;
        }

        /// <summary>
        /// 根据部门ID获取其角色属于员工的数据
        /// </summary>
        /// <param name="deptID">部门ID</param>
        /// <returns>员工数据集</returns>
        public static EmployeeData GetEmpDataByDeptID(string deptID)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@DeptID";
            parm.Value = deptID;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "T_E_Sys_Employee" };
            EmployeeData empData = new EmployeeData();
            // The query walks from department to roles to employees. DeptID selects role IDs from
            // T_E_Sys_Dept_Role; those select employee IDs from T_E_Sys_Role_Employee, limited to
            // RoleEmployeeType 0; those select the employees. GetAllEmployeeDataByDeptId uses the
            // same chain without the type filter, so it can return more people. Picture and IsDel
            // are not in this column list.
            string str = "SELECT EmployeeID, EmployeeName, Sex, Birthday, Folk, Marriage, IDcard, Address, City, ZipCode, Degree, TechTitle, Political, HeadShip, Homephone, Cellphone, Officephone1, Officephone2, EnglishLevel, Speciality, Major, GraduateSchool, Remark FROM T_E_Sys_Employee WHERE EmployeeID in ( SELECT EmployeeID FROM T_E_Sys_Role_Employee WHERE RoleEmployeeType = 0 AND RoleID in ( SELECT RoleID FROM T_E_Sys_Dept_Role WHERE DeptID = @DeptID ) )";
            DAC.FillDataSet(dbConn, CommandType.Text, str, empData, tables, parms);
            return empData;
        }

        /// <summary>
        /// 根据角色ID获取员工数据
        /// </summary>
        /// <param name="roleID">角色ID</param>
        /// <returns>员工数据集</returns>
        public static EmployeeData GetEmpDataByRoleID(string roleID)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@RoleId";
            parm.Value = roleID;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "T_E_Sys_Employee" };
            EmployeeData empData = new EmployeeData();
            // EmployeeSelectStr filters on @RoleId only. It has no department condition and no
            // RoleEmployeeType test, so every employee linked to the role is returned.
            string sqlStr = EmployeeSelectStr;
            DAC.FillDataSet(dbConn, CommandType.Text, sqlStr, empData, tables, parms);
            return empData;
        }

        /// <summary>
        /// 根据角色编号获取角色的信息
        /// </summary>
        /// <param name="roleID">角色编号</param>
        /// <returns>角色数据</returns>
        public static RoleData GetRoleDataByRoleID(string roleID)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@RoleID";
            parm.Value = roleID;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "T_E_Sys_Role" };
            RoleData roleData = new RoleData();
            // SELECT_BY_ROLEID returns at most the rows whose RoleID equals the parameter, with
            // RoleName, RoleState and RoleNotes.
            DAC.FillDataSet(dbConn, CommandType.Text, SELECT_BY_ROLEID, roleData, tables, parms);
            return roleData;
        }

        /// <summary>
        /// 根据员工ID获取其所在的所有角色(岗位)数据集
        /// </summary>
        /// <param name="EmpID">员工ID</param>
        /// <returns>角色(岗位)数据集</returns>
        [Description("根据员工ID获取其所在的所有角色(岗位)数据集")]
        public static DataSet GetRoleDataByEmpID(string EmpID)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@EmpID";
            parm.Value = EmpID;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "T_E_Sys_Role" };
            DataSet RoleData = new DataSet();
            // strGetRoleDataByEmpID inner-joins role, role-employee, dept-role and department. A
            // role therefore appears once per department it is linked to, and a role with no
            // department link is left out. The extra DeptID and Deptname columns sit beside the
            // role columns in the table named T_E_Sys_Role.
            DAC.FillDataSet(dbConn, CommandType.Text, strGetRoleDataByEmpID, RoleData, tables, parms);
            return RoleData;
        }

        /// <summary>
        /// Returns the department-to-role link rows for one department, filled into the typed
        /// Department_Role_Data under the T_E_Sys_Dept_Role name.
        /// </summary>
        public static Department_Role_Data GetDeptRoleByDeptID(string deptId)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@deptID";
            parm.Value = deptId;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "T_E_Sys_Dept_Role" };
            Department_Role_Data deptRoleData = new Department_Role_Data();
            DAC.FillDataSet(dbConn, CommandType.Text, strGetDeptRoleByDeptID, deptRoleData, tables, parms);
            return deptRoleData;
        }

        /// <summary>
        /// 获取全部的职务数据集(T_E_Sys_Headship)
        /// </summary>
        /// <returns>获取全部的职务数据集(T_E_Sys_Headship)</returns>
        public static HeadshipData GetAllHeadshipData()
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            string[] tables = { "T_E_Sys_Headship" };
            HeadshipData headShipData = new HeadshipData();
            // strGetAllHeadshipData selects every row and column of T_E_Sys_Headship without a
            // filter.
            DAC.FillDataSet(dbConn, CommandType.Text, strGetAllHeadshipData, headShipData, tables);
            return headShipData;
        }

        /// <summary>
        /// 根据部门ID获取部门下属于部门负责人的用户数据
        /// </summary>
        /// <param name="deptID">部门ID</param>
        /// <returns>用户数据集</returns>
        public static UserData GetUserDataByDeptID(string deptID)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@DeptID";
            parm.Value = deptID;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "T_E_Sys_User" };
            UserData userData = new UserData();
            // Uses the same department-to-role-to-employee chain as GetEmpDataByDeptID, including
            // the RoleEmployeeType 0 filter. It then maps the employees to their user accounts, so
            // an employee without a T_E_Sys_User row contributes nothing.
            string str = "SELECT UserName, LoginPass, EmployeeID, isOnline, ISLock, RePass, ISDefault, CreateDate, LockReason, LoginType, SignPWD, LoginIP, CanMultiLogin, Remark FROM T_E_Sys_User WHERE EmployeeID IN ( SELECT EmployeeID FROM T_E_Sys_Role_Employee WHERE RoleEmployeeType = 0 AND RoleID IN ( SELECT RoleID FROM T_E_Sys_Dept_Role WHERE DeptID=@DeptID))";
            DAC.FillDataSet(dbConn, CommandType.Text, str, userData, tables, parms);
            return userData;
        }

        /// <summary>
        /// 根据角色ID获取用户信息
        /// </summary>
        /// <param name="roleID">角色ID</param>
        /// <returns>用户数据集</returns>
        public static UserData GetUserDataByRoleID(string roleID)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@RoleId";
            parm.Value = roleID;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "T_E_Sys_User" };
            UserData userData = new UserData();
            // UserSelectStr goes from the role to its employees and then to their user accounts.
            // An employee with no account is skipped, and an employee with several accounts
            // contributes each of them.
            string sqlStr = UserSelectStr;
            DAC.FillDataSet(dbConn, CommandType.Text, sqlStr, userData, tables, parms);
            return userData;
        }

        /// <summary>
        /// 根据员工ID获取用户数据
        /// </summary>
        /// <param name="empID">员工ID</param>
        /// <returns>用户数据</returns>
        public static UserData GetUserDataByEmpID(string empID)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@EmpID";
            parm.Value = empID;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "T_E_Sys_User" };
            UserData userData = new UserData();
            // UserSelectStrByEmpID filters T_E_Sys_User directly on EmployeeID. If one employee
            // has several accounts, all of them are returned.
            DAC.FillDataSet(dbConn, CommandType.Text, UserSelectStrByEmpID, userData, tables, parms);
            return userData;
        }
        /// <summary>
        /// 根据用户名获取用户数据
        /// </summary>
        /// <param name="username">用户名</param>
        /// <returns>用户数据</returns>
        public static UserData GetUserDataByUsername(string username)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@username";
            parm.Value = username;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "T_E_Sys_User" };
            UserData userData = new UserData();
            // SELECT_USERDATA_COMMAND selects every column of the user row. It returns an empty
            // table when the name is unknown, which HasUser checks more cheaply with a count.
            DAC.FillDataSet(dbConn, CommandType.Text, SELECT_USERDATA_COMMAND, userData, tables, parms);
            return userData;
        }

        /// <summary>
        /// 修改用户当前状态
        /// </summary>
        /// <param name="objUser">用户数据对象</param>
        /// <returns>是否修改成功</returns>
        public static bool ChageUserState(User objUser)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDbTransaction dbTran = DAC.CreateTransaction();
            dbConn.Open();
            // The connection must be open before BeginTransaction can be called. The transaction
            // begun here is the one committed or rolled back below.
            dbTran = dbConn.BeginTransaction();

            try
            {
                IDbCommand dbInsertCommand = DAC.CreateCommand();
                IDbCommand dbUpdateCommand = DAC.CreateCommand();
                IDbCommand dbDeleteCommand = DAC.CreateCommand();

                // Only the update command gets a connection, SQL text and the transaction. The
                // insert and delete commands go to UpdateDataset as created, because the data set
                // below holds a single existing row that is edited in place.
                dbUpdateCommand.Connection = dbConn;
                dbUpdateCommand.CommandText = ISONLINE_UPDATE_COMMAND;

                dbUpdateCommand.Transaction = dbTran;

                // Reloads the user's current row through the User object. Rows[0] assumes at least
                // one row exists. An unknown user makes that index throw, and the catch then turns
                // this into a false result.
                UserData objUserData = objUser.GetUserDataByUserName(objUser.UserName);
                // Stores the opposite of the in-memory IsOnLine flag. A user currently marked
                // online is written as IsOnLine.False (0), and an offline one as IsOnLine.True
                // (1).
                if (objUser.IsOnLine == true)
                {
                    objUserData.Tables["T_E_Sys_User"].Rows[0]["isOnline"] = (int)IsOnLine.False;
                }
                else
                {
                    objUserData.Tables["T_E_Sys_User"].Rows[0]["isOnline"] = (int)IsOnLine.True;
                }

                // SourceColumn with SourceVersion Current tells the data adapter to take each
                // value from the edited row's current values at update time. For that reason no
                // Value is ever set on these parameters.
                IDataParameter parmUserName = DAC.CreateParameter();
                parmUserName.ParameterName = "@UserName";
                parmUserName.DbType = System.Data.DbType.String;
                parmUserName.SourceColumn = "UserName";
                parmUserName.Direction = System.Data.ParameterDirection.Input;
                parmUserName.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmIsOnline = DAC.CreateParameter();
                parmIsOnline.ParameterName = "@isOnline";
                parmIsOnline.DbType = System.Data.DbType.Int32;
                parmIsOnline.SourceColumn = "isOnline";
                parmIsOnline.Direction = System.Data.ParameterDirection.Input;
                parmIsOnline.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter[] parms = DAC.CreateParameterArray(2);
                parms[0] = parmUserName;
                parms[1] = parmIsOnline;

                for (int i = 0; i < parms.Length; i++)
                    dbUpdateCommand.Parameters.Add(parms[i]);

                // Sends the modified row through the update command, keyed by UserName. The commit
                // below runs only if this call returns without throwing.
                DAC.UpdateDataset(dbInsertCommand, dbDeleteCommand, dbUpdateCommand, objUserData, "T_E_Sys_User");
                dbTran.Commit();
                return true;
            }
            catch (Exception e)
            {
                // Any failure, including the lookup and row index above, has its message passed to
                // ApplicationAssert.CheckCondition. The transaction is then rolled back, and the
                // method returns false instead of throwing.
                ApplicationAssert.CheckCondition(true, "Utility类中的修改用户当前状态的方法出现异常,具体信息:" + e.Message, ApplicationAssert.LineNumber);
                dbTran.Rollback();
                return false;
            }
            finally
            {
                // Runs on every path out of the try, so the connection opened above is always
                // closed.
                dbConn.Close();
            }
        }

        ///<summary>
        /// 修改用户密码
        ///</summary>
        ///<returns>是否修改成功</returns>
        public static bool ChangePassWord(User objUser, string oldPassWord, string newPassWord, out string outMessage)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDbTransaction dbTran = DAC.CreateTransaction();
            dbConn.Open();
            dbTran = dbConn.BeginTransaction();

            try
            {
                IDbCommand dbInsertCommand = DAC.CreateCommand();
                IDbCommand dbUpdateCommand = DAC.CreateCommand();
                IDbCommand dbDeleteCommand = DAC.CreateCommand();

                dbUpdateCommand.Connection = dbConn;
                dbUpdateCommand.CommandText = LOGINPASS_UPDATE_COMMAND;

                dbUpdateCommand.Transaction = dbTran;

                // The row is reloaded by user name in the same way as in ChageUserState. Its
                // LoginPass column is only written, never read for the check below.
                UserData objUserData = objUser.GetUserDataByUserName(objUser.UserName);
                // The old password is compared with the PassWord already held by the User object,
                // not with the reloaded database column. The string comparison is exact and
                // case-sensitive.
                if (objUser.PassWord == oldPassWord)
                {
                    objUserData.Tables["T_E_Sys_User"].Rows[0]["LoginPass"] = newPassWord;
                }
                else
                {
                    // Returns before any database write. outMessage carries the text for the user,
                    // and the finally block still closes the connection.
                    outMessage = "您输入的旧密码错误,操作失败,请重新输入!";
                    return false;
                }

                IDataParameter parmUserName = DAC.CreateParameter();
                parmUserName.ParameterName = "@UserName";
                parmUserName.DbType = System.Data.DbType.String;
                parmUserName.SourceColumn = "UserName";
                parmUserName.Direction = System.Data.ParameterDirection.Input;
                parmUserName.SourceVersion = System.Data.DataRowVersion.Current;

                // The new password reaches the SQL through this parameter's SourceColumn binding
                // to LoginPass. The WHERE clause matches on the current UserName in the same way.
                IDataParameter parmLoginPass = DAC.CreateParameter();
                parmLoginPass.ParameterName = "@LoginPass";
                parmLoginPass.DbType = System.Data.DbType.String;
                parmLoginPass.SourceColumn = "LoginPass";
                parmLoginPass.Direction = System.Data.ParameterDirection.Input;
                parmLoginPass.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter[] parms = DAC.CreateParameterArray(2);
                parms[0] = parmUserName;
                parms[1] = parmLoginPass;

                for (int i = 0; i < parms.Length; i++)
                    dbUpdateCommand.Parameters.Add(parms[i]);

                DAC.UpdateDataset(dbInsertCommand, dbDeleteCommand, dbUpdateCommand, objUserData, "T_E_Sys_User");
                dbTran.Commit();
                // outMessage is an out parameter, so it must be assigned on every return path;
                // success clears it.
                outMessage = "";
                return true;
            }
            catch (Exception e)
            {
                ApplicationAssert.CheckCondition(true, "Utility类中的修改用户密码的方法出现异常,具体信息:" + e.Message, ApplicationAssert.LineNumber);
                // The caller receives the same exception text that is passed to ApplicationAssert,
                // after which the transaction is rolled back.
                outMessage = "Utility类中的修改用户密码的方法出现异常,具体信息:" + e.Message;
                dbTran.Rollback();
                return false;
            }
            finally
            {
                dbConn.Close();
            }
        }

        /// <summary>
        /// 根据用户名获取管理员信息
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <returns>管理员数据</returns>
        public static ManagerData GetManagerDataByUserName(string userName)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@UserName";
            parm.Value = userName;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "T_E_Sys_Manager" };
            ManagerData objManagerData = new ManagerData();
            // SELECT_BY_USERNAME returns the manager's department and its Can* and Impower*
            // columns for that user name.
            DAC.FillDataSet(dbConn, CommandType.Text, SELECT_BY_USERNAME, objManagerData, tables, parms);
            return objManagerData;
        }

        /// <summary>
        /// 根据部门ID获取管理员信息
        /// </summary>
        /// <param name="deptID">部门ID</param>
        /// <returns>管理员数据</returns>
        public static ManagerData GetManagerDataByDeptID(string deptID)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@DeptID";
            parm.Value = deptID;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "T_E_Sys_Manager" };
            ManagerData objManagerData = new ManagerData();
            // This query lists the manager columns explicitly, whereas SELECT_ALL_MANAGER uses *.
            // Every manager assigned to the department is returned, not just one.
            string str = "SELECT UserName, DeptID, CanDealSonDept, CanCreateUser, CanCreateDept, CanCreateGroup, CanCreateManager, Impower_Group, ImPower_User FROM T_E_Sys_Manager WHERE DeptID = @DeptID";
            DAC.FillDataSet(dbConn, CommandType.Text, str, objManagerData, tables, parms);
            return objManagerData;
        }

        /// <summary>
        /// 获取全部管理员信息
        /// </summary>
        /// <returns>管理员数据</returns>
        public static ManagerData GetAllManagerData()
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);

            string[] tables = { "T_E_Sys_Manager" };
            ManagerData objManagerData = new ManagerData();
            // Reads every manager row without filter, under the table name T_E_Sys_Manager.
            DAC.FillDataSet(dbConn, CommandType.Text, SELECT_ALL_MANAGER, objManagerData, tables);
            return objManagerData;
        }

        /// <summary>
        /// 根据功能节点编号获取其下级节点的WBS码
        /// </summary>
        /// <param name="parentFunctionNodeWBS">父节点的WBS码</param>
        /// <returns>返回其下级节点的WBS码</returns>
        public static string GetSonFunctionNodeWBS(string parentFunctionNodeWBS)
        {
            string returnStr = "";
            //设定SQL参数
            IDataParameter parm = DAC.CreateParameter();
            parm.DbType = DbType.String;
            parm.Value = parentFunctionNodeWBS;
            parm.ParameterName = "@parentWBS";

            //设定参数数组
            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            // Applies the same next-code rule as GetSonDepartmentWBS to TreeNo_WBS, but with no
            // "0" branch: the parent code is always used as the prefix and always prepended. For
            // parent 001 with nodes 001, 001001 and 001002, the segments are 1, 1 and 2, so the
            // query returns 3 and the new code is 001003.
            string returnValue = DAC.ExecuteScalar(ConnectString, CommandType.Text, SQL_GETSONFUNCTIONNODEWBS, parms).ToString();
            returnValue = "000" + returnValue;
            returnStr = returnValue.Substring(returnValue.Length - 3, 3);
            return parentFunctionNodeWBS + returnStr;
        }

        /// <summary>
        /// 根据节点号获取节点数据
        /// </summary>
        /// <param name="funNO">节点编号</param>
        /// <returns>功能节点数据</returns>
        public static FunNodeData GetFunDataByFunNO(string funNO)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@FunNO";
            parm.Value = funNO;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "T_E_Sys_FunNode" };
            FunNodeData objFunData = new FunNodeData();
            // SELECT_BY_FUNNO returns the same sixteen columns that Deal_FunNode writes, for the
            // node whose FunNo matches.
            DAC.FillDataSet(dbConn, CommandType.Text, SELECT_BY_FUNNO, objFunData, tables, parms);
            return objFunData;
        }

        /// <summary>
        /// 利用TreeNo_WBS获取对应节点的Funno
        /// </summary>
        /// <param name="strWbs">TreeNo_WBS</param>
        /// <returns>节点信息</returns>
        public static string GetFunnoByTreeNoWbs(string strWbs)
        {
            IDbConnection conn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@TreeNoWbs";
            parm.Value = strWbs;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string sSQL = "Select Funno from T_E_SYS_FunNode where TreeNo_WBS=@TreeNoWbs";
            // Unlike most readers here, this passes a connection object to ExecuteScalar rather
            // than the connection string. It returns the FunNo of the node at that WBS as text.
            string strReturn = DAC.ExecuteScalar(conn, CommandType.Text, sSQL, parms).ToString();
            return strReturn;
        }

        /// <summary>
        /// 处理节点数据 添加/修改/删除
        /// </summary>
        /// <param name="funNodeData">节点功能点数据(包括数据的行状态)</param>
        /// <returns>处理是否成功</returns>
        public static bool Deal_FunNode(FunNodeData funNodeData)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDbTransaction dbTran = DAC.CreateTransaction();
            dbConn.Open();
            // The connection is opened so that a transaction can be begun on it. All three
            // commands below are enlisted in that transaction, so the inserts, updates and deletes
            // in the data set are committed or rolled back together.
            dbTran = dbConn.BeginTransaction();

            try
            {

                #region 初始化Command及参数
                IDbCommand dbInsertCommand = DAC.CreateCommand();
                dbInsertCommand.Connection = dbConn;
                dbInsertCommand.CommandText = FUNNODE_INSERT_COMMAND;

                IDbCommand dbUpdateCommand = DAC.CreateCommand();
                dbUpdateCommand.Connection = dbConn;
                dbUpdateCommand.CommandText = FUNNODE_UPDATE_COMMAND;

                IDbCommand dbDeleteCommand = DAC.CreateCommand();
                dbDeleteCommand.Connection = dbConn;
                dbDeleteCommand.CommandText = FUNNODE_DELETE_COMMAND;

                dbInsertCommand.Transaction = dbTran;
                dbUpdateCommand.Transaction = dbTran;
                dbDeleteCommand.Transaction = dbTran;

                // Each parameter binds by SourceColumn to the same-named column of T_E_Sys_FunNode
                // in the data set, using the row's current values. No Value is set here.
                IDataParameter parmDispState = DAC.CreateParameter();
                parmDispState.ParameterName = "@DispState";
                parmDispState.DbType = System.Data.DbType.Int32;
                parmDispState.SourceColumn = "DispState";
                parmDispState.Direction = System.Data.ParameterDirection.Input;
                parmDispState.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmDispStyle = DAC.CreateParameter();
                parmDispStyle.ParameterName = "@DispStyle";
                parmDispStyle.DbType = System.Data.DbType.Int32;
                parmDispStyle.SourceColumn = "DispStyle";
                parmDispStyle.Direction = System.Data.ParameterDirection.Input;
                parmDispStyle.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmFunName = DAC.CreateParameter();
                parmFunName.ParameterName = "@FunName";
                parmFunName.DbType = System.Data.DbType.String;
                parmFunName.SourceColumn = "FunName";
                parmFunName.Direction = System.Data.ParameterDirection.Input;
                parmFunName.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmFunNo = DAC.CreateParameter();
                parmFunNo.ParameterName = "@FunNo";
                parmFunNo.DbType = System.Data.DbType.String;
                parmFunNo.SourceColumn = "FunNo";
                parmFunNo.Direction = System.Data.ParameterDirection.Input;
                parmFunNo.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmFunType = DAC.CreateParameter();
                parmFunType.ParameterName = "@FunType";
                parmFunType.DbType = System.Data.DbType.Int32;
                parmFunType.SourceColumn = "FunType";
                parmFunType.Direction = System.Data.ParameterDirection.Input;
                parmFunType.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmIsNavMenu = DAC.CreateParameter();
                parmIsNavMenu.ParameterName = "@IsNavMenu";
                parmIsNavMenu.DbType = System.Data.DbType.Int32;
                parmIsNavMenu.SourceColumn = "IsNavMenu";
                parmIsNavMenu.Direction = System.Data.ParameterDirection.Input;
                parmIsNavMenu.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmLinkFile = DAC.CreateParameter();
                parmLinkFile.ParameterName = "@LinkFile";
                parmLinkFile.DbType = System.Data.DbType.String;
                parmLinkFile.SourceColumn = "LinkFile";
                parmLinkFile.Direction = System.Data.ParameterDirection.Input;
                parmLinkFile.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmLinkState = DAC.CreateParameter();
                parmLinkState.ParameterName = "@LinkState";
                parmLinkState.DbType = System.Data.DbType.Int32;
                parmLinkState.SourceColumn = "LinkState";
                parmLinkState.Direction = System.Data.ParameterDirection.Input;
                parmLinkState.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmOrderId = DAC.CreateParameter();
                parmOrderId.ParameterName = "@OrderId";
                parmOrderId.DbType = System.Data.DbType.Int32;
                parmOrderId.SourceColumn = "OrderId";
                parmOrderId.Direction = System.Data.ParameterDirection.Input;
                parmOrderId.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmParamCollection = DAC.CreateParameter();
                parmParamCollection.ParameterName = "@ParamCollection";
                parmParamCollection.DbType = System.Data.DbType.String;
                parmParamCollection.SourceColumn = "ParamCollection";
                parmParamCollection.Direction = System.Data.ParameterDirection.Input;
                parmParamCollection.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmTreeNo_WBS = DAC.CreateParameter();
                parmTreeNo_WBS.ParameterName = "@TreeNo_WBS";
                parmTreeNo_WBS.DbType = System.Data.DbType.String;
                parmTreeNo_WBS.SourceColumn = "TreeNo_WBS";
                parmTreeNo_WBS.Direction = System.Data.ParameterDirection.Input;
                parmTreeNo_WBS.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmWs_webID = DAC.CreateParameter();
                parmWs_webID.ParameterName = "@Ws_WebID";
                parmWs_webID.DbType = System.Data.DbType.String;
                parmWs_webID.SourceColumn = "Ws_WebID";
                parmWs_webID.Direction = System.Data.ParameterDirection.Input;
                parmWs_webID.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmTreeFont = DAC.CreateParameter();
                parmTreeFont.ParameterName = "@TreeFont";
                parmTreeFont.DbType = System.Data.DbType.String;
                parmTreeFont.SourceColumn = "TreeFont";
                parmTreeFont.Direction = System.Data.ParameterDirection.Input;
                parmTreeFont.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmTreeFontSize = DAC.CreateParameter();
                parmTreeFontSize.ParameterName = "@TreeFontSize";
                parmTreeFontSize.DbType = System.Data.DbType.Int32;
                parmTreeFontSize.SourceColumn = "TreeFontSize";
                parmTreeFontSize.Direction = System.Data.ParameterDirection.Input;
                parmTreeFontSize.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmTreeStaticColor = DAC.CreateParameter();
                parmTreeStaticColor.ParameterName = "@TreeStaticColor";
                parmTreeStaticColor.DbType = System.Data.DbType.String;
                parmTreeStaticColor.SourceColumn = "TreeStaticColor";
                parmTreeStaticColor.Direction = System.Data.ParameterDirection.Input;
                parmTreeStaticColor.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmTreeDynamicColor = DAC.CreateParameter();
                parmTreeDynamicColor.ParameterName = "@TreeDynamicColor";
                parmTreeDynamicColor.DbType = System.Data.DbType.String;
                parmTreeDynamicColor.SourceColumn = "TreeDynamicColor";
                parmTreeDynamicColor.Direction = System.Data.ParameterDirection.Input;
                parmTreeDynamicColor.SourceVersion = System.Data.DataRowVersion.Current;

                // Sixteen parameters, one for each placeholder in FUNNODE_INSERT_COMMAND. Adding a
                // column to the node table means extending this list, the update list below and
                // both SQL strings.
                IDataParameter[] parms = DAC.CreateParameterArray(16);
                parms[0] = parmDispState;
                parms[1] = parmDispStyle;
                parms[2] = parmFunName;
                parms[3] = parmFunNo;
                parms[4] = parmFunType;
                parms[5] = parmIsNavMenu;
                parms[6] = parmLinkFile;
                parms[7] = parmLinkState;
                parms[8] = parmOrderId;
                parms[9] = parmParamCollection;
                parms[10] = parmTreeNo_WBS;
                parms[11] = parmWs_webID;
                parms[12] = parmTreeFont;
                parms[13] = parmTreeFontSize;
                parms[14] = parmTreeStaticColor;
                parms[15] = parmTreeDynamicColor;

                for (int i = 0; i < parms.Length; i++)
                    dbInsertCommand.Parameters.Add(parms[i]);


                // A second, separate set of parameter objects for the update command. ADO.NET
                // providers such as SqlClient refuse to add a parameter object that already
                // belongs to another command's collection, so the insert set cannot be reused
                // here.
                IDataParameter parmDispState2 = DAC.CreateParameter();
                parmDispState2.ParameterName = "@DispState";
                parmDispState2.DbType = System.Data.DbType.Int32;
                parmDispState2.SourceColumn = "DispState";
                parmDispState2.Direction = System.Data.ParameterDirection.Input;
                parmDispState2.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmDispStyle2 = DAC.CreateParameter();
                parmDispStyle2.ParameterName = "@DispStyle";
                parmDispStyle2.DbType = System.Data.DbType.Int32;
                parmDispStyle2.SourceColumn = "DispStyle";
                parmDispStyle2.Direction = System.Data.ParameterDirection.Input;
                parmDispStyle2.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmFunName2 = DAC.CreateParameter();
                parmFunName2.ParameterName = "@FunName";
                parmFunName2.DbType = System.Data.DbType.String;
                parmFunName2.SourceColumn = "FunName";
                parmFunName2.Direction = System.Data.ParameterDirection.Input;
                parmFunName2.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmFunNo2 = DAC.CreateParameter();
                parmFunNo2.ParameterName = "@FunNo";
                parmFunNo2.DbType = System.Data.DbType.String;
                parmFunNo2.SourceColumn = "FunNo";
                parmFunNo2.Direction = System.Data.ParameterDirection.Input;
                parmFunNo2.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmFunType2 = DAC.CreateParameter();
                parmFunType2.ParameterName = "@FunType";
                parmFunType2.DbType = System.Data.DbType.Int32;
                parmFunType2.SourceColumn = "FunType";
                parmFunType2.Direction = System.Data.ParameterDirection.Input;
                parmFunType2.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmIsNavMenu2 = DAC.CreateParameter();
                parmIsNavMenu2.ParameterName = "@IsNavMenu";
                parmIsNavMenu2.DbType = System.Data.DbType.Int32;
                parmIsNavMenu2.SourceColumn = "IsNavMenu";
                parmIsNavMenu2.Direction = System.Data.ParameterDirection.Input;
                parmIsNavMenu2.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmLinkFile2 = DAC.CreateParameter();
                parmLinkFile2.ParameterName = "@LinkFile";
                parmLinkFile2.DbType = System.Data.DbType.String;
                parmLinkFile2.SourceColumn = "LinkFile";
                parmLinkFile2.Direction = System.Data.ParameterDirection.Input;
                parmLinkFile2.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmLinkState2 = DAC.CreateParameter();
                parmLinkState2.ParameterName = "@LinkState";
                parmLinkState2.DbType = System.Data.DbType.Int32;
                parmLinkState2.SourceColumn = "LinkState";
                parmLinkState2.Direction = System.Data.ParameterDirection.Input;
                parmLinkState2.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmOrderId2 = DAC.CreateParameter();
                parmOrderId2.ParameterName = "@OrderId";
                parmOrderId2.DbType = System.Data.DbType.Int32;
                parmOrderId2.SourceColumn = "OrderId";
                parmOrderId2.Direction = System.Data.ParameterDirection.Input;
                parmOrderId2.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmParamCollection2 = DAC.CreateParameter();
                parmParamCollection2.ParameterName = "@ParamCollection";
                parmParamCollection2.DbType = System.Data.DbType.String;
                parmParamCollection2.SourceColumn = "ParamCollection";
                parmParamCollection2.Direction = System.Data.ParameterDirection.Input;
                parmParamCollection2.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmTreeNo_WBS2 = DAC.CreateParameter();
                parmTreeNo_WBS2.ParameterName = "@TreeNo_WBS";
                parmTreeNo_WBS2.DbType = System.Data.DbType.String;
                parmTreeNo_WBS2.SourceColumn = "TreeNo_WBS";
                parmTreeNo_WBS2.Direction = System.Data.ParameterDirection.Input;
                parmTreeNo_WBS2.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmWs_webID2 = DAC.CreateParameter();
                parmWs_webID2.ParameterName = "@Ws_WebID";
                parmWs_webID2.DbType = System.Data.DbType.String;
                parmWs_webID2.SourceColumn = "Ws_WebID";
                parmWs_webID2.Direction = System.Data.ParameterDirection.Input;
                parmWs_webID2.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmTreeFont2 = DAC.CreateParameter();
                parmTreeFont2.ParameterName = "@TreeFont";
                parmTreeFont2.DbType = System.Data.DbType.String;
                parmTreeFont2.SourceColumn = "TreeFont";
                parmTreeFont2.Direction = System.Data.ParameterDirection.Input;
                parmTreeFont2.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmTreeFontSize2 = DAC.CreateParameter();
                parmTreeFontSize2.ParameterName = "@TreeFontSize";
                parmTreeFontSize2.DbType = System.Data.DbType.Int32;
                parmTreeFontSize2.SourceColumn = "TreeFontSize";
                parmTreeFontSize2.Direction = System.Data.ParameterDirection.Input;
                parmTreeFontSize2.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmTreeStaticColor2 = DAC.CreateParameter();
                parmTreeStaticColor2.ParameterName = "@TreeStaticColor";
                parmTreeStaticColor2.DbType = System.Data.DbType.String;
                parmTreeStaticColor2.SourceColumn = "TreeStaticColor";
                parmTreeStaticColor2.Direction = System.Data.ParameterDirection.Input;
                parmTreeStaticColor2.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter parmTreeDynamicColor2 = DAC.CreateParameter();
                parmTreeDynamicColor2.ParameterName = "@TreeDynamicColor";
                parmTreeDynamicColor2.DbType = System.Data.DbType.String;
                parmTreeDynamicColor2.SourceColumn = "TreeDynamicColor";
                parmTreeDynamicColor2.Direction = System.Data.ParameterDirection.Input;
                parmTreeDynamicColor2.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter[] parms2 = DAC.CreateParameterArray(16);
                parms2[0] = parmDispState2;
                parms2[1] = parmDispStyle2;
                parms2[2] = parmFunName2;
                parms2[3] = parmFunNo2;
                parms2[4] = parmFunType2;
                parms2[5] = parmIsNavMenu2;
                parms2[6] = parmLinkFile2;
                parms2[7] = parmLinkState2;
                parms2[8] = parmOrderId2;
                parms2[9] = parmParamCollection2;
                parms2[10] = parmTreeNo_WBS2;
                parms2[11] = parmWs_webID2;
                parms2[12] = parmTreeFont2;
                parms2[13] = parmTreeFontSize2;
                parms2[14] = parmTreeStaticColor2;
                parms2[15] = parmTreeDynamicColor2;

                // The update command gets the same sixteen bindings as the insert. Its WHERE
                // clause reads @FunNo from the same current-version binding it uses for the SET
                // list.
                for (int i = 0; i < parms2.Length; i++)
                    dbUpdateCommand.Parameters.Add(parms2[i]);



                // The delete command needs only @FunNo, which its WHERE clause uses as the key.
                IDataParameter parmFunNo3 = DAC.CreateParameter();
                parmFunNo3.ParameterName = "@FunNo";
                parmFunNo3.DbType = System.Data.DbType.String;
                parmFunNo3.SourceColumn = "FunNo";
                parmFunNo3.Direction = System.Data.ParameterDirection.Input;
                parmFunNo3.SourceVersion = System.Data.DataRowVersion.Current;

                IDataParameter[] parms3 = DAC.CreateParameterArray(1);
                parms3[0] = parmFunNo3;

                for (int i = 0; i < parms3.Length; i++)
                    dbDeleteCommand.Parameters.Add(parms3[i]);
                #endregion

                // Passes the three commands and the T_E_Sys_FunNode table of funNodeData to
                // DAC.UpdateDataset. The commit follows only if this call does not throw.
                DAC.UpdateDataset(dbInsertCommand, dbDeleteCommand, dbUpdateCommand, funNodeData, "T_E_Sys_FunNode");
                dbTran.Commit();
                return true;
            }
            catch (Exception e)
            {
                // Any failure is reported through ApplicationAssert and rolls back every change in
                // the batch. The caller gets false, and the finally block closes the connection.
                ApplicationAssert.CheckCondition(true, "Ultity类中的节点功能数据维护方法出现异常,具体信息:" + e.Message, ApplicationAssert.LineNumber);
                dbTran.Rollback();
                return false;
            }
            finally
            {
                dbConn.Close();
            }
        }

        /// <summary>
        /// 根据部门编号获取部门的所属的管理权限
        /// </summary>
        /// <param name="DeptID">部门编号</param>
        /// <returns>部门可管理的功能节点数据</returns>
        public static Department_Limit_Data GetDeptLimitDataByDeptID(string DeptID)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@DeptID";
            parm.Value = DeptID;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "T_E_Sys_DeptLimit" };
            Department_Limit_Data DeptLimitData = new Department_Limit_Data();
            // SELECT_BY_DEPTLIMIT returns Limit, DeptID and TreeNo for the department. TreeNo
            // holds a function node number, and strDeptFunction joins it to T_E_Sys_FunNode.FunNo
            // in the same way.
            DAC.FillDataSet(dbConn, CommandType.Text, SELECT_BY_DEPTLIMIT, DeptLimitData, tables, parms);
            return DeptLimitData;
        }

        /// <summary>
        /// 获取部门信息树
        /// </summary>
        /// <returns>部门数据</returns>
        public static DataSet GetDeptTree()
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            DataSet dsTree = new DataSet();
            string[] strTables = { "tb1" };
            // strDeptTree keeps only departments with IsDel=0 and orders them by parent code, then
            // by code. Each row carries the same fixed isdefine literal.
            DAC.FillDataSet(dbConn, CommandType.Text, strDeptTree, dsTree, strTables);
            return dsTree;
        }

        /// <summary>
        /// 获取部门岗位树
        /// </summary>
        /// <returns>部门岗位树DATASET</returns>
        public static DataSet GetDeptRoleTree()
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            DataSet dsTree = new DataSet();
            string[] strTables = { "tb1" };
            // strDeptRoleTree unions departments with role rows. A role row takes the department's
            // ID as DeptId, the role name as DeptName, the RoleID as DT_WBS and the department's
            // DT_WBS as DT_PWBS, so each role hangs under its department. Role rows carry isdefine
            // 'yes'. UNION removes exact duplicates.
            DAC.FillDataSet(dbConn, CommandType.Text, strDeptRoleTree, dsTree, strTables);
            return dsTree;
        }

        /// <summary>
        /// 获取部门信息树
        /// </summary>
        /// <param name="deptWBS">权限控制部门</param>
        /// <returns>权限控制的部门树</returns>
        public static DataSet GetLimitDeptTree(string deptWBS)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@DEPTWBS";
            parm.Value = deptWBS;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            DataSet dsTree = new DataSet();
            string[] strTables = { "tb1" };
            // strLimitDeptTree labels each live department relative to @DEPTWBS. With @DEPTWBS
            // 001, code 001 gets 'half', 001002 gets 'enable' because it starts with 001 but
            // differs, and 002 gets 'disable'. Every department is returned; only the label
            // changes.
            DAC.FillDataSet(dbConn, CommandType.Text, strLimitDeptTree, dsTree, strTables, parms);
            return dsTree;
        }

        /// <summary>
        /// 获取功能节点信息树
        /// </summary>
        /// <returns>功能节点树DATASET</returns>
        public static DataSet GetFunTree()
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            DataSet dsTree = new DataSet();
            string[] strTables = { "tb1" };
            // strFunTree renames the function node columns to DeptId, DeptName, DT_WBS and
            // DT_PWBS. Function nodes therefore come back in the same column layout as the
            // department tree.
            DAC.FillDataSet(dbConn, CommandType.Text, strFunTree, dsTree, strTables);
            return dsTree;
        }

        /// <summary>
        /// 根据角色编号获取其能控制的功能
        /// </summary>
        /// <param name="RoleID">角色编号</param>
        /// <returns>可控制的节点功能数据集</returns>
        public static DataSet GetRoleFunction(string RoleID)
        {
            string[] strTables = { "tb1" };
            DataSet dsTree = new DataSet();
            try
            {
                IDbConnection dbConn = DAC.CreateConnection(ConnectString);
                IDataParameter parm = DAC.CreateParameter();
                parm.ParameterName = "@RoleID";
                parm.Value = RoleID;

                IDataParameter[] parms = DAC.CreateParameterArray(1);
                parms[0] = parm;
                // strRoleFunction left-joins every function node to this role's T_E_Sys_Rolelimit
                // rows that have DeptLimit 0, so nodes without a limit still appear, with nulls in
                // the b.* columns. The node's FunNo is aliased FunNo1 because b.* brings its own
                // FunNo. soncount is the number of direct children.
                DAC.FillDataSet(dbConn, CommandType.Text, strRoleFunction, dsTree, strTables, parms);
                DataColumn[] dc = new DataColumn[1];
                dc[0] = dsTree.Tables["tb1"].Columns["TreeNo_WBS"];
                // A primary key on TreeNo_WBS lets callers use Rows.Find by WBS code, which
                // requires a key. If the join yields two rows with the same TreeNo_WBS, or a null
                // one, setting the key throws, and the catch returns null.
                dsTree.Tables["tb1"].PrimaryKey = dc;
                return dsTree;
            }
            catch
            {
                // Any failure, from the connection to the key, is hidden behind a null result, so
                // callers must check for null before use.
                return null;
            }
        }

        /// <summary>
        /// 获取角色的权限数据集
        /// </summary>
        /// <param name="strRoleID">角色编号</param>
        /// <param name="strWebID">应用编号</param>
        /// <returns>角色的权限数据集</returns>
        public static Role_Limit_Data GetRoleFunctionLimit(string strRoleID,string strWebID)
        {
            try
            {
                // Runs before the read, so every call first removes this role's rows that match
                // the filter in DeleteEmpityRoleLimitItem. The call's boolean result is ignored,
                // so a failed removal does not stop the read.
                DeleteEmpityRoleLimitItem(strRoleID);
                Role_Limit_Data limitdata = new Role_Limit_Data();
                IDbConnection dbConn = DAC.CreateConnection(ConnectString);
                IDataParameter parmRoleID = DAC.CreateParameter();
                parmRoleID.ParameterName = "@RoleID";
                parmRoleID.Value = strRoleID;

                IDataParameter parmWebID = DAC.CreateParameter();
                parmWebID.ParameterName = "@WebID";
                parmWebID.Value = strWebID;

                IDataParameter[] parms = DAC.CreateParameterArray(2);
                parms[0] = parmRoleID;
                parms[1] = parmWebID;

                // The join to T_E_Sys_FunNode serves only to filter by Ws_WebID. Only A's columns
                // are returned, and limit rows whose FunNo has no node row are excluded.
                string sqlstr = "SELECT A.* FROM T_E_Sys_Rolelimit A,T_E_Sys_FunNode B WHERE A.RoleID=@RoleID AND A.FunNo=B.FunNo AND B.Ws_WebID=@WebID";
                string[] table = { "T_E_Sys_Rolelimit" };
                DAC.FillDataSet(dbConn, CommandType.Text, sqlstr, limitdata, table, parms);
                return limitdata;
            }
            catch
            {
                // Any failure, in the removal or the read, is reported as null rather than as an
                // exception.
                return null;
            }
        }

        /// <summary>
        /// 删除空的角色数据
        /// </summary>
        /// <param name="roleID">角色编号</param>
        /// <returns>是否删除成功</returns>
        private static bool DeleteEmpityRoleLimitItem(string roleID)
        {
            bool isOk = false;
            try
            {
                IDataParameter parm = DAC.CreateParameter();
                parm.ParameterName = "@RoleID";
                parm.Value = roleID;

                IDataParameter[] parms = DAC.CreateParameterArray(1);
                parms[0] = parm;

                // Deletes only rows of this role whose FunLimit equals the literal in the SQL and
                // whose IsDealOwen is 0. Other roles and other rows of this role are untouched.
                string sqlStr = "DELETE FROM T_E_Sys_Rolelimit WHERE RoleID=@RoleID AND FunLimit='0000000000' AND IsDealOwen=0";
                DAC.ExecuteNonQuery(ConnectString, CommandType.Text, sqlStr, parms);
                isOk = true;
            }
            catch
            {
                // Exceptions are swallowed here; the single caller does not look at the result.
                isOk = false;
            }
            return isOk;
        }

        /// <summary>
        /// 根据部门编号获取其所属的管理权限
        /// </summary>
        /// <param name="DeptID">部门编号</param>
        /// <returns>部门管理权限数据</returns>
        public static DataSet GetDeptFunction(string DeptID)
        {
            try
            {

                IDbConnection dbConn = DAC.CreateConnection(ConnectString);
                IDataParameter parm = DAC.CreateParameter();
                parm.ParameterName = "@DeptId";
                parm.Value = DeptID;

                IDataParameter[] parms = DAC.CreateParameterArray(1);
                parms[0] = parm;

                string[] tables = { "tb1" };
                DataSet dsTree = new DataSet();
                // strDeptFunction left-joins every function node to this department's
                // T_E_Sys_DeptLimit rows on FunNo = TreeNo. Nodes without a limit appear with
                // nulls in the b.* columns, and soncount counts each node's direct children.
                DAC.FillDataSet(dbConn, CommandType.Text, strDeptFunction, dsTree, tables, parms);
                DataColumn[] dc = new DataColumn[1];
                dc[0] = dsTree.Tables["tb1"].Columns["TreeNo_WBS"];
                // Keyed on TreeNo_WBS so callers can look nodes up by WBS. A duplicate or null
                // TreeNo_WBS throws here.
                dsTree.Tables["tb1"].PrimaryKey = dc;
                return dsTree;
            }
            catch (Exception e)
            {
                // Unlike GetRoleFunction, failures reach the caller, rethrown as a plain Exception
                // that carries only the original message.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 判断用户是否存在
        /// </summary>
        /// <param name="usern">用户名</param>
        /// <returns>用户是否存在</returns>
        public static bool HasUser(string usern)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@username";
            parm.Value = usern;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;
            // COUNT(1) yields the number of accounts with that name. 0 maps to false, and any
            // other count, including 2, maps to true.
            int i = Convert.ToInt32(DAC.ExecuteScalar(dbConn, CommandType.Text, strEmpUser, parms));
            if (i == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// 根据角色编号获取角色与员工的关系数据
        /// </summary>
        /// <param name="RoleId">角色编号</param>
        /// <returns>关系数据</returns>
        public static Role_Employee_Data GetRoleEmployeeDataByRoleId(string RoleId)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@RoleId";
            parm.Value = RoleId;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "T_E_Sys_Role_Employee" };
            Role_Employee_Data roleEmpData = new Role_Employee_Data();
            // SELECT_ROLE_EMPLOYEE returns every link row for the role, whatever its
            // RoleEmployeeType.
            DAC.FillDataSet(dbConn, CommandType.Text, SELECT_ROLE_EMPLOYEE, roleEmpData, tables, parms);
            return roleEmpData;
        }

        /// <summary>
        /// 根据员工ID获取管理员数据
        /// </summary>
        /// <param name="EmployeeId">员工ID</param>
        /// <returns>管理员数据</returns>
        public static ManagerData GetManagerByEmployeeId(string EmployeeId)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@EmployeeId";
            parm.Value = EmployeeId;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "T_E_Sys_Manager" };
            ManagerData objManagerData = new ManagerData();
            // The EXISTS test keeps a manager row when some user with the manager's UserName
            // belongs to the given employee. Each manager row appears at most once, even if
            // several users match.
            DAC.FillDataSet(dbConn, CommandType.Text, strGetManagerByEmployeeId, objManagerData, tables, parms);
            return objManagerData;
        }

        /// <summary>
        /// 获取用户部门信息数据
        /// </summary>
        /// <param name="Username">用户名</param>
        /// <returns>部门数据集</returns>
        public static DataSet GetUserDeptInfoByUserId(string Username)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@Username";
            parm.Value = Username;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "tb1" };
            DataSet deptData = new DataSet();
            // strGetUserDeptInfo goes from user name to employee to roles to dept-role links, and
            // left-joins the department only for DeptName. A link whose department row is missing
            // still appears, with a null DeptName.
            DAC.FillDataSet(dbConn, CommandType.Text, strGetUserDeptInfo, deptData, tables, parms);
            return deptData;
        }

        /// <summary>
        /// 根据模板编号获取模板的权限数据
        /// </summary>
        /// <param name="TemplateID">模板编号</param>
        /// <returns>模板的权限数据集</returns>
        public static DataSet GetTemplateFunction(string TemplateID)
        {
            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@TemplateID";
            parm.Value = TemplateID;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "T_E_SYS_TemplateLimit" };
            DataSet dsTree = new DataSet();
            // strTemplateFunction has the same shape as the role query, with every node
            // left-joined to this template's T_E_SYS_TemplateLimit rows. The result is filled
            // under the table name T_E_SYS_TemplateLimit rather than tb1.
            DAC.FillDataSet(dbConn, CommandType.Text, strTemplateFunction, dsTree, tables, parms);
            DataColumn[] dc = new DataColumn[1];
            dc[0] = dsTree.Tables["T_E_SYS_TemplateLimit"].Columns["TreeNo_WBS"];
            // Same keying as GetRoleFunction, but there is no catch. A duplicate or null
            // TreeNo_WBS, or a failed read, throws to the caller instead of returning null.
            dsTree.Tables["T_E_SYS_TemplateLimit"].PrimaryKey = dc;
            return dsTree;
        }

        /// <summary>
        /// 根据模板编号获取模板数据
        /// </summary>
        /// <param name="TemplateID">模板编号</param>
        /// <returns>模板权限数据</returns>
        public static Template_Limit_Data GetTemplateLimitByTemplateID(string TemplateID)
        {
            string sqlstr = "SELECT * FROM T_E_SYS_TemplateLimit WHERE TemplateID = @TemplateID";

            IDbConnection dbConn = DAC.CreateConnection(ConnectString);
            IDataParameter parm = DAC.CreateParameter();
            parm.ParameterName = "@TemplateID";
            parm.Value = TemplateID;

            IDataParameter[] parms = DAC.CreateParameterArray(1);
            parms[0] = parm;

            string[] tables = { "T_E_SYS_TemplateLimit" };
            Template_Limit_Data TemplateLimitData = new Template_Limit_Data();
            // Returns the template's raw limit rows, without the join to function nodes that
            // GetTemplateFunction adds.
            DAC.FillDataSet(dbConn, CommandType.Text, sqlstr, TemplateLimitData, tables, parms);
            return TemplateLimitData;
        }

        /// <summary>
        /// 获取完整的模板信息
        /// </summary>
        /// <returns>完整的模板信息</returns>
        public static Template_Limit_Data GetFullTemplateLimit()
        {
            try
            {
                Template_Limit_Data templateData = new Template_Limit_Data();
                string sqlstr = "SELECT * FROM T_E_SYS_TemplateLimit";
                string[] tables = { "T_E_SYS_TemplateLimit" };
                // This FillDataSet call takes the connection string itself rather than a
                // connection object. Any failure returns null, so callers must handle null as well
                // as an empty table.
                DAC.FillDataSet(ConnectString, CommandType.Text, sqlstr, templateData, tables);
                return templateData;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获取完整的角色信息
        /// </summary>
        /// <returns>完整的角色信息</returns>
        public static RoleData GetFullRoleData()
        {
            try
            {
                RoleData roleData = new RoleData();
                string sqlstr = "SELECT * FROM T_E_Sys_Role";
                string[] tables = { "T_E_Sys_Role" };
                // Reads every role row with all columns, with no filter on RoleState.
                DAC.FillDataSet(ConnectString, CommandType.Text, sqlstr, roleData, tables);
                return roleData;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获取完整的员工信息
        /// </summary>
        /// <returns>完整的员工信息</returns>
        public static EmployeeData GetFullEmployeeData()
        {
            try
            {
                EmployeeData empData = new EmployeeData();
                string sqlstr = "SELECT * FROM T_E_Sys_Employee";
                string[] tables = { "T_E_Sys_Employee" };
                // Reads every employee with all columns, including rows with IsDel set. Any
                // failure returns null.
                DAC.FillDataSet(ConnectString, CommandType.Text, sqlstr, empData, tables);
                return empData;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 删除无关的部门数据项目
        /// </summary>
        /// <param name="DeptID">部门编号</param>
        /// <returns>是否成功</returns>
        public static bool DeletePartyDepartmentItem(string DeptID)
        {
            bool isOk = false;
            try
            {
                IDataParameter parm = DAC.CreateParameter();
                parm.ParameterName = "@DeptIDValue";
                parm.Value = DeptID;

                IDataParameter[] parms = DAC.CreateParameterArray(1);
                parms[0] = parm;

                string sqlStr = "";
                // Convert.ToChar(13) is a carriage return that separates the statements of the
                // batch. The DECLARE and SET copy the parameter into a local variable that the
                // later statements read.
                sqlStr = sqlStr + @"DECLARE @DepartmentID as varchar(50)" + Convert.ToChar(13);
                sqlStr = sqlStr + @"DECLARE @DepartmentRole TABLE(RoleID varchar(50))" + Convert.ToChar(13);

                sqlStr = sqlStr + @"SET @DepartmentID = @DeptIDValue" + Convert.ToChar(13);

                // The department's role IDs are saved in the table variable first, because the
                // T_E_Sys_Dept_Role rows that link them to the department are deleted further
                // down. The later deletes of role limits, role-employee links and roles read the
                // saved list. T_E_Sys_Role is deleted last, after the rows that refer to it.
                sqlStr = sqlStr + @"INSERT @DepartmentRole SELECT RoleID FROM T_E_Sys_Dept_Role WHERE DeptID=@DepartmentID" + Convert.ToChar(13);

                //删除角色权限表
                sqlStr = sqlStr + @"DELETE FROM T_E_Sys_Rolelimit WHERE RoleID IN (SELECT RoleID FROM @DepartmentRole)" + Convert.ToChar(13);

                //删除部门权限表
                sqlStr = sqlStr + @"DELETE FROM T_E_Sys_DeptLimit WHERE DeptID=@DepartmentID" + Convert.ToChar(13);

                //删除人员角色表
                sqlStr = sqlStr + @"DELETE FROM T_E_Sys_Role_Employee WHERE RoleID IN (SELECT RoleID FROM @DepartmentRole)" + Convert.ToChar(13);

                //删除部门角色表
                sqlStr = sqlStr + @"DELETE FROM T_E_Sys_Dept_Role WHERE DeptID=@DepartmentID" + Convert.ToChar(13);

                //删除角色表
                sqlStr = sqlStr + @"DELETE FROM T_E_Sys_Role WHERE RoleID IN (SELECT RoleID FROM @DepartmentRole)" + Convert.ToChar(13);

                // The department itself is not deleted. IsDel is set to 1, which removes it from
                // the tree queries that filter on IsDel=0, while GetAllDepartment and
                // GetDeptDataByDeptID still return it.
                sqlStr = sqlStr + @"UPDATE T_E_Sys_Department SET IsDel=1 WHERE DeptID=@DepartmentID" + Convert.ToChar(13);

                // The whole batch runs as one ExecuteNonQuery. Any exception is swallowed, and the
                // method returns false.
                DAC.ExecuteNonQuery(ConnectString, System.Data.CommandType.Text, sqlStr, parms);
                isOk = true;
            }
            catch
            {
                isOk = false;
            }
            return isOk;
        }

        /// <summary>
        /// 删除无关的角色数据项目
        /// </summary>
        /// <param name="RoleID">角色编号</param>
        /// <returns>是否成功</returns>
        public static bool DeletePartyRoleItem(string RoleID)
        {
            bool isOk = false;
            try
            {
                IDataParameter parm = DAC.CreateParameter();
                parm.ParameterName = "@RoleIDValue";
                parm.Value = RoleID;

                IDataParameter[] parms = DAC.CreateParameterArray(1);
                parms[0] = parm;

                string sqlStr = "";
                // The parameter is copied into a local variable so the four deletes share one
                // value.
                sqlStr = sqlStr + @"DECLARE @RoleID as varchar(50)" + Convert.ToChar(13);

                sqlStr = sqlStr + @"SET @RoleID = @RoleIDValue" + Convert.ToChar(13);

                //删除角色权限表
                sqlStr = sqlStr + @"DELETE FROM T_E_Sys_Rolelimit WHERE RoleID=@RoleID" + Convert.ToChar(13);

                //删除人员角色表
                sqlStr = sqlStr + @"DELETE FROM T_E_Sys_Role_Employee WHERE RoleID=@RoleID" + Convert.ToChar(13);

                //删除部门角色表
                sqlStr = sqlStr + @"DELETE FROM T_E_Sys_Dept_Role WHERE RoleID=@RoleID" + Convert.ToChar(13);

                //删除角色表
                sqlStr = sqlStr + @"DELETE FROM T_E_Sys_Role WHERE RoleID=@RoleID" + Convert.ToChar(13);

                // The deletes run in batch order: role limits, role-employee links and dept-role
                // links go before the role row that they reference. Failures return false.
                DAC.ExecuteNonQuery(ConnectString, System.Data.CommandType.Text, sqlStr, parms);
                isOk = true;
            }
            catch
            {
                isOk = false;
            }
            return isOk;
        }

        /// <summary>
        /// 删除无关的管理员数据项目
        /// </summary>
        /// <param name="userName">管理员用户名</param>
        /// <returns>是否成功</returns>
        public static bool DeletePartyManagerItem(string userName)
        {
            bool isOk = false;
            try
            {
                IDataParameter parm = DAC.CreateParameter();
                parm.ParameterName = "@UserName";
                parm.Value = userName;

                IDataParameter[] parms = DAC.CreateParameterArray(1);
                parms[0] = parm;

                // Removes the manager entry for this user name only; the T_E_Sys_User account and
                // the employee stay.
                string sqlStr = "DELETE FROM T_E_SYS_Manager WHERE UserName=@UserName";
                DAC.ExecuteNonQuery(ConnectString, System.Data.CommandType.Text, sqlStr, parms);
                isOk = true;
            }
            catch
            {
                isOk = false;
            }
            return isOk;
        }

        /// <summary>
        /// 根据部门编号获取所有员工数据
        /// </summary>
        /// <param name="DeptID">部门编号</param>
        /// <returns>员工数据集</returns>
        public static EmployeeData GetAllEmployeeDataByDeptId(string DeptID)
        {
            try
            {
                EmployeeData empData = new EmployeeData();
                IDbConnection dbConn = DAC.CreateConnection(ConnectString);
                IDataParameter parm = DAC.CreateParameter();
                parm.ParameterName = "@DeptID";
                parm.Value = DeptID;

                IDataParameter[] parms = DAC.CreateParameterArray(1);
                parms[0] = parm;

                // Follows department to roles to employees with no RoleEmployeeType filter and
                // with SELECT *, unlike GetEmpDataByDeptID.
                string sqlstr = "SELECT * FROM T_E_Sys_Employee WHERE EmployeeID IN(SELECT EmployeeID FROM T_E_Sys_Role_Employee WHERE RoleID IN(SELECT RoleID FROM T_E_Sys_Dept_Role WHERE DeptID=@DeptID))";
                string[] tables = { "T_E_Sys_Employee" };
                DAC.FillDataSet(dbConn, CommandType.Text, sqlstr, empData, tables, parms);
                return empData;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获取管理员的数据
        /// </summary>
        /// <returns>管理员数据</returns>
        public static ManagerData GetFullManagerData()
        {
            try
            {
                ManagerData managerData = new ManagerData();
                // Inner-joins manager, user, employee and department. A manager whose user,
                // employee or department row is missing is left out, and each row gains
                // EmployeeName, EmployeeID, DeptName and the user's ISLock.
                string sqlstr = "SELECT A.*,B.EmployeeName,B.EmployeeID,C.DeptName,D.ISLock FROM T_E_SYS_Manager A,T_E_Sys_Employee B,T_E_Sys_Department C,T_E_Sys_User D WHERE A.UserName=D.UserName AND D.EmployeeID=B.EmployeeID AND A.DeptID=C.DeptID";
                string[] tables = { "T_E_Sys_Manager" };
                DAC.FillDataSet(ConnectString, CommandType.Text, sqlstr, managerData, tables);
                return managerData;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 根据员工编号获取该员工的用户信息
        /// </summary>
        /// <param name="employeeID">员工编号</param>
        /// <returns>用户信息</returns>
        public static DataSet GetEmlpoyeeUserDataByEmployeeID(string employeeID)
        {
            try
            {
                DataSet empUserData = new DataSet();
                IDbConnection dbConn = DAC.CreateConnection(ConnectString);
                IDataParameter parm = DAC.CreateParameter();
                parm.ParameterName = "@EmployeeID";
                parm.Value = employeeID;

                IDataParameter[] parms = DAC.CreateParameterArray(1);
                parms[0] = parm;

                // Joins the employee's user accounts with the employee row. An employee with two
                // accounts gives two rows, and one with no account gives none.
                string sqlstr = "SELECT A.*,B.* FROM T_E_SYS_User A,T_E_Sys_Employee B WHERE A.EmployeeID=B.EmployeeID AND B.EmployeeID=@EmployeeID ";
                string[] tables = { "tb1" };
                DAC.FillDataSet(dbConn, CommandType.Text, sqlstr, empUserData, tables, parms);
                return empUserData;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获取完整的功能节点树
        /// </summary>
        /// <param name="WedID">Web应用编号</param>
        /// <returns>完整的功能节点树数据集</returns>
        public static DataSet GetFullFunctionNode(string WedID)
        {
            try
            {
                IDbConnection dbConn = DAC.CreateConnection(ConnectString);
                IDataParameter parm = DAC.CreateParameter();
                parm.ParameterName = "@WebID";
                parm.Value = WedID;

                IDataParameter[] parms = DAC.CreateParameterArray(1);
                parms[0] = parm;

                // Ordered by TreeNo_WBS text, so each parent comes before its children. Any
                // failure returns null.
                string sqlstr = "SELECT * FROM T_E_Sys_FunNode WHERE TreeNo_PWBS='' OR Ws_WebID=@WebID ORDER BY TreeNo_WBS";
                DataSet funData = new DataSet();
                string[] tables = { "tb1" };
                DAC.FillDataSet(dbConn, CommandType.Text, sqlstr, funData, tables, parms);
                return funData;
            }
            catch
            {
                return null;
            }
        }

        #endregion 公共静态方法

        #region 私有变量定义

        /// <summary>
        /// A static string rather than a const, but the shown code never assigns it again. It
        /// selects the same columns as GetAllEmpData, with a single-employee filter.
        /// </summary>
        private static string SELECT_BY_EMPID = "SELECT EmployeeID, EmployeeName, Sex, Birthday, Folk, Marriage, IDcard, Address, City, ZipCode, Degree, TechTitle, Political, Picture, HeadShip, Homephone, Cellphone, Officephone1, Officephone2, EnglishLevel, Speciality, Major, GraduateSchool, IsDel, Remark FROM T_E_Sys_Employee WHERE EmployeeID = @EmpID";
        /// <summary>
        /// The inner joins require each user to reach a department through an employee, a role link
        /// and a dept-role link. The right join to T_E_Sys_User is then narrowed by the LIKE tests,
        /// which only pass on non-null joined columns.
        /// </summary>
        private static string strGetUserList = "SELECT T_E_Sys_User.*, T_E_Sys_Employee.EmployeeName AS SearchEmployee,  T_E_Sys_Role.RoleName AS SearchRole, T_E_Sys_Department.DeptID AS SearchDeptID,  T_E_Sys_Department.DeptName AS SearchDept FROM T_E_Sys_Department INNER JOIN T_E_Sys_Dept_Role ON  T_E_Sys_Department.DeptID = T_E_Sys_Dept_Role.DeptID INNER JOIN T_E_Sys_Role ON  T_E_Sys_Dept_Role.RoleID = T_E_Sys_Role.RoleID INNER JOIN T_E_Sys_Role_Employee ON  T_E_Sys_Role.RoleID = T_E_Sys_Role_Employee.RoleID INNER JOIN T_E_Sys_Employee ON T_E_Sys_Role_Employee.EmployeeID = T_E_Sys_Employee.EmployeeID RIGHT OUTER JOIN T_E_Sys_User ON  T_E_Sys_Employee.EmployeeID = T_E_Sys_User.EmployeeID Where T_E_Sys_Department.DeptName like '%' + @DeptName + '%' and T_E_Sys_Role.RoleName like '%' + @RoleName + '%' and  T_E_Sys_Employee.EmployeeName like '%' + @EmployeeName + '%'";

        //根据角色名获取该角色下的员工
        private const string EmployeeSelectStrByRoleName = "SELECT T_E_Sys_Employee.*, T_E_Sys_Role.RoleName AS SearchRole,  T_E_Sys_Role.RoleID AS SearchRoleID, T_E_Sys_Department.DeptID AS SearchDeptID,  T_E_Sys_Department.DeptName AS SearchDept FROM T_E_Sys_Employee LEFT OUTER JOIN T_E_Sys_Role_Employee INNER JOIN T_E_Sys_Role ON  T_E_Sys_Role_Employee.RoleID = T_E_Sys_Role.RoleID INNER JOIN T_E_Sys_Dept_Role ON  T_E_Sys_Role_Employee.RoleID = T_E_Sys_Dept_Role.RoleID INNER JOIN\tT_E_Sys_Department ON T_E_Sys_Dept_Role.DeptID = T_E_Sys_Department.DeptID ON T_E_Sys_Employee.EmployeeID = T_E_Sys_Role_Employee.EmployeeID Where T_E_Sys_Role.RoleName like '%' +  @roleName + '%' and T_E_Sys_Department.DeptName like '%' + @DeptName + '%'";

        //根据角色ID获取员工数据集的字符串(注意只有角色名没有包括部门名)
        private const string EmployeeSelectStr = "select Picture,EmployeeID,EmployeeName,Sex,Birthday,Folk,Marriage,IDcard,Address,City,ZipCode,Degree,TechTitle,Political,HeadShip,Homephone,Cellphone,Officephone1,Officephone2,EnglishLevel,Speciality,Major,GraduateSchool,Remark,IsDel from T_E_Sys_Employee where EmployeeID in (select EmployeeID  from T_E_Sys_Role_Employee where RoleID=@RoleId)";

        //根据角色ID获取用户信息
        private const string UserSelectStr = "select UserName,LoginPass,EmployeeID,isOnline,ISLock,RePass,ISDefault,CreateDate,LockReason,LoginType,SignPWD,LoginIP,CanMultiLogin,Remark from T_E_Sys_User where EmployeeID in (select EmployeeID from T_E_Sys_Role_Employee where RoleID =@RoleId)";
        /// <summary>
        /// Filters on EmployeeID only, so all accounts of the employee are returned.
        /// </summary>
        private const string UserSelectStrByEmpID = "select UserName,LoginPass,EmployeeID,isOnline,ISLock,RePass,ISDefault,CreateDate,LockReason,LoginType,SignPWD,LoginIP,CanMultiLogin,Remark from T_E_Sys_User where EmployeeID =@EmpID";
        /// <summary>
        /// Selects the four role columns for one RoleID.
        /// </summary>
        private static string SELECT_BY_ROLEID = "SELECT RoleID, RoleName, RoleState, RoleNotes FROM T_E_Sys_Role WHERE RoleID = @RoleID";
        /// <summary>
        /// Same manager column list as the DeptID query in GetManagerDataByDeptID, filtered by
        /// UserName instead.
        /// </summary>
        private const string SELECT_BY_USERNAME = "SELECT UserName, DeptID, CanDealSonDept, CanCreateUser, CanCreateDept, CanCreateGroup, CanCreateManager, Impower_Group, ImPower_User FROM T_E_Sys_Manager WHERE UserName = @UserName";
        /// <summary>
        /// Same sixteen node columns as FUNNODE_SELECT_COMMAND, filtered to one FunNo.
        /// </summary>
        private static string SELECT_BY_FUNNO = "SELECT FunNo, FunName, LinkState, LinkFile, DispState, DispStyle, TreeFont, TreeFontSize, TreeStaticColor, TreeDynamicColor, Ws_WebID, OrderId, IsNavMenu, TreeNo_WBS, FunType, ParamCollection FROM T_E_Sys_FunNode WHERE FunNo = @FunNO";
        /// <summary>
        /// TreeNo here is compared with T_E_Sys_FunNode.FunNo in strDeptFunction.
        /// </summary>
        private static string SELECT_BY_DEPTLIMIT = " select Limit,DeptID,TreeNo  from T_E_Sys_DeptLimit  WHERE DeptID = @DeptID";

        //修改用户当前状态的命令
        private const string ISONLINE_UPDATE_COMMAND = "UPDATE T_E_Sys_User SET isOnline = @isOnline WHERE UserName = @UserName";
        //修改用户密码的命令
        private const string LOGINPASS_UPDATE_COMMAND = "UPDATE T_E_Sys_User SET LoginPass = @LoginPass WHERE UserName = @UserName";

        //功能节点插入命令
        public const string FUNNODE_INSERT_COMMAND = "INSERT INTO T_E_Sys_FunNode( FunNo, FunName, LinkState, LinkFile, DispState, DispStyle, TreeFont, TreeFontSize, TreeStaticColor, TreeDynamicColor, Ws_WebID, OrderId, IsNavMenu, TreeNo_WBS, FunType, ParamCollection ) VALUES ( @FunNo, @FunName, @LinkState, @LinkFile, @DispState, @DispStyle, @TreeFont, @TreeFontSize, @TreeStaticColor, @TreeDynamicColor, @Ws_WebID, @OrderId, @IsNavMenu, @TreeNo_WBS, @FunType, @ParamCollection )";
        //功能节点更新命令
        public const string FUNNODE_UPDATE_COMMAND = "UPDATE T_E_Sys_FunNode SET FunNo = @FunNo, FunName = @FunName, LinkState = @LinkState, LinkFile = @LinkFile, DispState = @DispState, DispStyle = @DispStyle, TreeFont = @TreeFont, TreeFontSize = @TreeFontSize, TreeStaticColor = @TreeStaticColor, TreeDynamicColor = @TreeDynamicColor, Ws_WebID = @Ws_WebID, OrderId = @OrderId, IsNavMenu = @IsNavMenu, TreeNo_WBS = @TreeNo_WBS, FunType = @FunType, ParamCollection = @ParamCollection WHERE FunNo = @FunNo";
        //功能节点删除命令
        public const string FUNNODE_DELETE_COMMAND = "DELETE FROM T_E_Sys_FunNode WHERE FunNo = @FunNo";
        //功能节点查询命令
        public const string FUNNODE_SELECT_COMMAND = "SELECT FunNo, FunName, LinkState, LinkFile, DispState, DispStyle, TreeFont, TreeFontSize, TreeStaticColor, TreeDynamicColor, Ws_WebID, OrderId, IsNavMenu, TreeNo_WBS, FunType, ParamCollection FROM T_E_Sys_FunNode";

        /// <summary>
        /// Selects every manager row and column without a filter.
        /// </summary>
        public const string SELECT_ALL_MANAGER = "Select * from T_E_Sys_Manager";

        /// <summary>
        /// Full user row by name. ChageUserState and ChangePassWord instead reload the row through
        /// the User object.
        /// </summary>
        public const string SELECT_USERDATA_COMMAND = "SELECT * from T_E_Sys_User Where UserName=@username";

        /// <summary>
        /// Returns all role-employee link rows for one role, of every RoleEmployeeType.
        /// </summary>
        public const string SELECT_ROLE_EMPLOYEE = "Select * from T_E_Sys_Role_Employee Where RoleID=@RoleId";

        public const string strGetManagerByEmployeeId = "Select * from T_E_Sys_Manager a where exists (select 1 from T_E_Sys_User where UserName=a.UserName and EmployeeID=@EmployeeId)";

        //根据用户ID获取该用户的部门信息
        public const string strGetUserDeptInfo = "SELECT a.*,b.DeptName FROM T_E_Sys_Dept_Role a left join T_E_Sys_Department b on a.DeptID=b.DeptID where RoleID in (Select RoleID from T_E_Sys_Role_Employee Where EmployeeID=(Select EmployeeID from T_E_Sys_User where Username=@Username))";

        /// <summary>
        /// Used by GetAllHeadshipData; it has no filter.
        /// </summary>
        public const string strGetAllHeadshipData = "Select * from T_E_Sys_Headship";

        /// <summary>
        /// Used by GetDeptRoleByDeptID; it returns every link column for one department.
        /// </summary>
        public const string strGetDeptRoleByDeptID = "Select * from T_E_Sys_Dept_Role where DeptID=@deptID";

        //根据员工ID获取该员工的角色信息
        public const string strGetRoleDataByEmpID = "Select a.*,d.DeptID,d.Deptname from T_E_Sys_Role a,T_E_Sys_Role_Employee b,T_E_Sys_Dept_Role c,T_E_Sys_Department d where a.RoleID=b.RoleID and a.RoleID=c.RoleID and c.Deptid=d.deptid and b.EmployeeID=@EmpID";

        //部门树SQL
        private const string strDeptTree = "SELECT DeptID DeptId,DeptName DeptName,DT_WBS DT_WBS,DT_PWBS DT_PWBS,'xxx' as isdefine from T_E_Sys_Department WHERE IsDel=0 order by DT_PWBS,DT_WBS";

        //部门岗位树SQL
        private const string strDeptRoleTree = "(SELECT DeptID DeptId,DeptName DeptName,DT_WBS DT_WBS,DT_PWBS DT_PWBS,'xxx' as isdefine from T_E_Sys_Department WHERE IsDel=0  UNION SELECT c.DeptID DeptId,b.RoleName DeptName,b.RoleID DT_WBS,c.DT_WBS DT_PWBS,'yes' as isdefine from T_E_Sys_Dept_Role a inner join T_E_Sys_Role b on a.RoleID=b.RoleID inner join T_E_Sys_Department c on a.DeptID=c.DeptID WHERE c.IsDel=0) order by DT_PWBS,DT_WBS";

        // 权限控制部门SQL
        private const string strLimitDeptTree = "SELECT DeptID DeptId,DeptName DeptName,DT_WBS DT_WBS,DT_PWBS DT_PWBS,(Case when DT_WBS=@DEPTWBS then 'half' when DT_WBS like @DEPTWBS + '%' and DT_WBS <> @DEPTWBS then 'enable' else 'disable' end) as isdefine from T_E_Sys_Department WHERE IsDel=0  order by DT_PWBS,DT_WBS";

        //功能节点树SQL
        private const string strFunTree = "SELECT FunNo DeptId,FunName DeptName,TreeNo_WBS DT_WBS,TreeNo_PWBS DT_PWBS,'xxx' as isdefine from T_E_Sys_FunNode order by  TreeNo_PWBS,TreeNo_WBS";

        //角色权限SQL
        private const string strRoleFunction = "SELECT a.FunNo FunNo1,FunName FunName,TreeNo_WBS TreeNo_WBS,TreeNo_PWBS TreeNo_PWBS, 'xxx' AS isdefine,(Select count(1) from T_E_Sys_FunNode where TreeNo_PWBS=a.TreeNo_WBS) as soncount,a.OrderId,a.Ws_WebID,b.* FROM T_E_Sys_FunNode a left join (select * from T_E_Sys_Rolelimit  where DeptLimit = 0 and RoleID=@RoleID) b on a.FunNo = b.FunNo  ORDER BY CONVERT(varchar(100), TreeNo_WBS)";

        //部门权限SQL
        private const string strDeptFunction = "SELECT a.FunNo,FunNo, a.FunName FunName , a.TreeNo_WBS TreeNo_WBS,a.TreeNo_PWBS TreeNo_PWBS, 'xxx' AS isdefine,(Select count(1) from T_E_Sys_FunNode where TreeNo_PWBS=a.TreeNo_WBS) as soncount,a.OrderId,a.Ws_WebID,b.* FROM T_E_Sys_FunNode a LEFT OUTER JOIN (SELECT * FROM T_E_Sys_DeptLimit  WHERE DeptID = @DeptId) b ON a.FunNo = b.TreeNo ORDER BY CONVERT(varchar(100), a.TreeNo_WBS)";

        //判断用户是否存在
        private const string strEmpUser = "SELECT COUNT(1) from T_E_Sys_User WHERE UserName=@username";

        //模板权限SQL
        private const string strTemplateFunction = "SELECT a.FunNo FunNo1,FunName FunName,TreeNo_WBS TreeNo_WBS,TreeNo_PWBS TreeNo_PWBS, 'xxx' AS isdefine,(Select count(1) from T_E_Sys_FunNode where TreeNo_PWBS=a.TreeNo_WBS) as soncount,a.OrderId,a.Ws_WebID,b.* FROM T_E_Sys_FunNode a\tleft join (select * from T_E_SYS_TemplateLimit where TemplateID=@TemplateID) b on a.FunNo = b.FunNo\tORDER BY CONVERT(varchar(100), TreeNo_WBS)";

        /// <summary>
        /// ChageUserState casts these members to int and writes them to T_E_Sys_User.isOnline, so
        /// the column holds 0 for False and 1 for True.
        /// </summary>
        private enum IsOnLine
        {
            False = 0,
            True = 1,
        }

        #endregion 私有变量定义
    }
}
