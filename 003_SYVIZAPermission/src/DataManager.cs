/*
 * Saves edited permission data sets (employees, user accounts, departments, roles, role links and
 * managers) back to the database, and loads a few of them. Each Deal_ method checks for null and
 * for pending changes, then hands the data set to ExecuteCommand. ExecuteCommand builds insert,
 * delete and update commands from a column-only select and applies them through DAC.UpdateDataset.
 * DealEmployee writes its own commands for the employee table instead. The Transaction property is
 * the shared state: when it holds a transaction on an open connection, every save joins it and
 * leaves commit, rollback and closing to the caller; otherwise each save opens a connection, runs
 * in its own transaction, commits or rolls back, and closes. The Get methods read through their
 * own connections and return null on failure.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SYVIZA.DB;
using SYVIZA.SystemFramework;

namespace SYVIZA.Permission
{
    /// <summary>
    /// Holds an optional outer transaction and the AutoBuild switch, and keeps no other state
    /// between calls, so several saves can share one caller transaction by setting Transaction once
    /// before them.
    /// </summary>
    public class DataManager
    {
        /// <summary>
        /// 与该对象关联的事务。
        /// </summary>
        private IDbTransaction transaction = null;
        /// <summary>
        /// 获取或设置数据访问对象所使用的事务。
        /// </summary>
        public System.Data.IDbTransaction Transaction
        {
            // Returns null both when no transaction is set and when its connection is no longer
            // open (a committed or rolled-back transaction has no connection). Every save method
            // then falls back to its own connection and transaction, so a stale outer transaction
            // is ignored silently.
            get
            {
                if (transaction != null)
                {
                    if ( transaction.Connection != null && transaction.Connection.State== ConnectionState.Open)
                        return transaction;
                    else
                        return null;
                 }
                else
                    return null;
            }
            // A transaction without a connection is refused at once with an ArgumentException.
            // Null is accepted and clears the field, which sends later saves back to their own
            // local transactions.
            set 
            {
                if (value != null)
                {
                    if (value.Connection == null)
                        throw new ArgumentException("事务的数据库连接为空！必须为事务设置一个活动的数据库连接。");
                }
                // Only the reference is stored; the getter checks again on every read whether its
                // connection is still open.
                this.transaction = value; 
            }
        }

        /// <summary>
        /// These select texts serve ExecuteCommand, which appends WHERESTR to each; the generated
        /// insert, update and delete commands are built from their column lists.
        /// </summary>
        public const string DEPARTMENT_SELECT_COMMAND = @"SELECT DeptID,DT_WBS,DT_PWBS,DeptCode,DeptName,DeptType,DeptFlag,DeptDuty,DeptState,Remark,IsDel FROM T_E_Sys_Department";

        public const string Role_SELECT_COMMAND = @"SELECT RoleID,RoleName,RoleState,RoleNotes FROM T_E_Sys_Role";

        public const string Role_Limit_Data_SELECT_COMMAND = @"SELECT RoleFunctionID,FunNo,RoleID,FunLimit,DeptLimit,IsDealOwen FROM T_E_Sys_Rolelimit";

        public const string Department_Role_Data_SELECT_COMMAND = @"SELECT DeptRoleID,RoleID,DeptID,HeadshipID,Remark FROM T_E_Sys_Dept_Role";

        public const string Role_Employee_Data_SELECT_COMMAND = @"SELECT RoleEmployeeID,RoleID,EmployeeID,RoleEmployeeType FROM T_E_Sys_Role_Employee";

        public const string MANAGER_SELECT_COMMAND = @"SELECT UserName,DeptID,CanDealSonDept,CanCreateUser,CanCreateDept,CanCreateGroup,CanCreateManager,Impower_Group,ImPower_User FROM T_E_Sys_Manager";

        public const string EMPLOYEE_SELECT_COMMAND = @"SELECT EmployeeID,  EmployeeID,  EmployeeID,  EmployeeID,  EmployeeID,  EmployeeID,  EmployeeID,  EmployeeID, EmployeeID FROM T_E_Sys_Employee";

        /// <summary>
        /// 数据集类型
        /// </summary>
        public enum DataSetType
        {
            /// <summary>
            /// 员工数据
            /// </summary>
            EmployeeData,
            /// <summary>
            /// 角色定义的数据
            /// </summary>
            RoleData,
            /// <summary>
            /// 用户数据
            /// </summary>
            UserData,
            /// <summary>
            /// 管理员数据
            /// </summary>
            ManagerData,
            /// <summary>
            /// 单位部门数据
            /// </summary>
            DepartmentData,
            /// <summary>
            /// 功能菜单权限
            /// </summary>
            FunNodeData,
            /// <summary>
            /// 角色本身的数据 
            /// </summary>
            RoleEntityData,
            /// <summary>
            /// 部门角色对应关系数据
            /// </summary>
            Department_Role_Data,
            /// <summary>
            /// 部门角色对应关系数据
            /// </summary>
            Dept_Role_Data,

            /// <summary>
            /// 角色员工对应数据
            /// </summary>
            Role_Employee_Data,
            /// <summary>
            /// 角色权限对应数据
            /// </summary>
            Role_Limit_Data,

            /// <summary>
            /// 用户在当前活动对象下的权限状态
            /// </summary>
            DataInstanceState,
            
        }

        /// <summary>
        /// Defaults to true, so every data set type uses the commands DAC generates; false changes
        /// only the update and delete text for department data, see ExecuteCommand.
        /// </summary>
        private bool autoBuild = true;

        /// <summary>
        ///  指示是否是默认的工程构造逻辑.
        /// </summary>
        public bool AutoBuild
        {
            get
            {
                return autoBuild;
            }
            set
            {
                autoBuild = value;
            }
        }

        /// <summary>
        /// 处理员工数据集并持久化
        /// </summary>
        /// <param name="employeeData">员工数据集</param>
        public bool DealEmployee(EmployeeData employeeData)
        {
            // Both objects made here are replaced below: with no usable outer transaction the
            // connection is opened and a new transaction is begun on it, otherwise the outer
            // transaction and its connection take their place.
            IDbConnection conn = DAC.CreateConnection(Utility.ConnectString);
            IDbTransaction tran = DAC.CreateTransaction();


            // This reading of the Transaction getter decides ownership: null means this method
            // commits, rolls back and closes; non-null means the caller does.
            if (Transaction == null)
            {
                //打开数据库连接
                conn.Open();

                //通过建立的Connection对象初始化Transaction对象
                tran = conn.BeginTransaction();
            }
            else
            {
                // The outer transaction's own connection is reused because the commands below are
                // given that transaction, and a command must run on the connection its transaction
                // belongs to.
                conn = Transaction.Connection;
                tran = Transaction;
            }
            try
            {
                #region 插入-更新-删除命令构造
                // The employee table is written with hand-made commands rather than through
                // ExecuteCommand, so these column lists decide what is written; a column added to
                // the table must go into the command text and into both parameter lists.
                IDbCommand insertCmd = DAC.CreateCommand();

                insertCmd.Connection = conn;

                // The INSERT names 25 columns and 25 placeholders in the same order as
                // insertParams below; EmployeeID comes from the row itself.
                insertCmd.CommandText = "INSERT INTO T_E_Sys_Employee" +
                                    "( EmployeeID, EmployeeName, Sex, Birthday, Folk, Marriage, IDcard, " +
                                        "Address, City, ZipCode, Degree, TechTitle, Political, Picture, " +
                                        "HeadShip, Homephone, Cellphone, Officephone1, Officephone2, EnglishLevel, " +
                                        "Speciality, Major, GraduateSchool, IsDel, Remark " +
                                    ") VALUES ( " +
                                        "@EmployeeID, @EmployeeName, @Sex, @Birthday, @Folk, @Marriage, @IDcard, " +
                                        "@Address, @City, @ZipCode, @Degree, @TechTitle, @Political, @Picture, " +
                                        "@HeadShip, @Homephone, @Cellphone, @Officephone1, @Officephone2, @EnglishLevel, " +
                                        "@Speciality, @Major, @GraduateSchool, @IsDel, @Remark" +
                                    " )";

                IDbCommand updateCmd = DAC.CreateCommand();

                updateCmd.Connection = conn;

                // The WHERE clause matches on the current EmployeeID, so a modified row is
                // expected to keep its EmployeeID; the SET list rewrites all 25 columns, the key
                // included, with the row's current values.
                updateCmd.CommandText = @"UPDATE T_E_Sys_Employee SET EmployeeID = @EmployeeID,EmployeeName = @EmployeeName,Sex" +
                                        " = @Sex,Birthday = @Birthday,Folk = @Folk,Marriage = @Marriage,IDcard = @IDcard,Address" +
                                        " = @Address,City = @City,ZipCode = @ZipCode,Degree = @Degree,TechTitle = @TechTitle,Political" +
                                        " = @Political,Picture = @Picture,HeadShip = @HeadShip,Homephone = @Homephone,Cellphone" +
                                        " = @Cellphone,Officephone1 = @Officephone1,Officephone2 = @Officephone2,EnglishLevel" +
                                        " = @EnglishLevel,Speciality = @Speciality,Major = @Major,GraduateSchool = @GraduateSchool," +
                                        "IsDel = @IsDel,Remark = @Remark" +
                                        " WHERE EmployeeID = @EmployeeID";

                IDbCommand deleteCmd = DAC.CreateCommand();

                deleteCmd.Connection = conn;

                // Deletion keys on EmployeeID alone, and its only parameter below reads the row's
                // original value.
                deleteCmd.CommandText = "DELETE FROM T_E_Sys_Employee WHERE EmployeeID = @EmployeeID";

                //使用通过Connection对象建立的Transaction对象初始化Command对象
                insertCmd.Transaction = tran;
                updateCmd.Transaction = tran;
                deleteCmd.Transaction = tran;
                #region 插入命令参数结构
                // Each parameter is tied to the row column of the same name through SourceColumn
                // and filled per row from the Current version, so the parameter name, the data set
                // column name and the placeholder in the command text must all agree.
                IDataParameter p1 = DAC.CreateParameter();
                p1.ParameterName = "@EmployeeID";
                p1.DbType = DbType.String;
                p1.SourceColumn = "EmployeeID";
                p1.Direction = ParameterDirection.Input;
                p1.SourceVersion = DataRowVersion.Current;


                IDataParameter p2 = DAC.CreateParameter();
                p2.ParameterName = "@EmployeeName";
                p2.DbType = DbType.String;
                p2.SourceColumn = "EmployeeName";
                p2.Direction = ParameterDirection.Input;
                p2.SourceVersion = DataRowVersion.Current;


                IDataParameter p3 = DAC.CreateParameter();
                p3.ParameterName = "@Sex";
                p3.DbType = DbType.String;
                p3.SourceColumn = "Sex";
                p3.Direction = ParameterDirection.Input;
                p3.SourceVersion = DataRowVersion.Current;


                // Birthday goes as DbType.DateTime and IsDel further down as DbType.Int32; every
                // other column goes as DbType.String.
                IDataParameter p4 = DAC.CreateParameter();
                p4.ParameterName = "@Birthday";
                p4.DbType = DbType.DateTime;
                p4.SourceColumn = "Birthday";
                p4.Direction = ParameterDirection.Input;
                p4.SourceVersion = DataRowVersion.Current;


                IDataParameter p5 = DAC.CreateParameter();
                p5.ParameterName = "@Folk";
                p5.DbType = DbType.String;
                p5.SourceColumn = "Folk";
                p5.Direction = ParameterDirection.Input;
                p5.SourceVersion = DataRowVersion.Current;


                IDataParameter p6 = DAC.CreateParameter();
                p6.ParameterName = "@Marriage";
                p6.DbType = DbType.String;
                p6.SourceColumn = "Marriage";
                p6.Direction = ParameterDirection.Input;
                p6.SourceVersion = DataRowVersion.Current;


                IDataParameter p7 = DAC.CreateParameter();
                p7.ParameterName = "@IDcard";
                p7.DbType = DbType.String;
                p7.SourceColumn = "IDcard";
                p7.Direction = ParameterDirection.Input;
                p7.SourceVersion = DataRowVersion.Current;


                IDataParameter p8 = DAC.CreateParameter();
                p8.ParameterName = "@Address";
                p8.DbType = DbType.String;
                p8.SourceColumn = "Address";
                p8.Direction = ParameterDirection.Input;
                p8.SourceVersion = DataRowVersion.Current;


                IDataParameter p9 = DAC.CreateParameter();
                p9.ParameterName = "@City";
                p9.DbType = DbType.String;
                p9.SourceColumn = "City";
                p9.Direction = ParameterDirection.Input;
                p9.SourceVersion = DataRowVersion.Current;


                IDataParameter p10 = DAC.CreateParameter();
                p10.ParameterName = "@ZipCode";
                p10.DbType = DbType.String;
                p10.SourceColumn = "ZipCode";
                p10.Direction = ParameterDirection.Input;
                p10.SourceVersion = DataRowVersion.Current;


                IDataParameter p11 = DAC.CreateParameter();
                p11.ParameterName = "@Degree";
                p11.DbType = DbType.String;
                p11.SourceColumn = "Degree";
                p11.Direction = ParameterDirection.Input;
                p11.SourceVersion = DataRowVersion.Current;


                IDataParameter p12 = DAC.CreateParameter();
                p12.ParameterName = "@TechTitle";
                p12.DbType = DbType.String;
                p12.SourceColumn = "TechTitle";
                p12.Direction = ParameterDirection.Input;
                p12.SourceVersion = DataRowVersion.Current;


                IDataParameter p13 = DAC.CreateParameter();
                p13.ParameterName = "@Political";
                p13.DbType = DbType.String;
                p13.SourceColumn = "Political";
                p13.Direction = ParameterDirection.Input;
                p13.SourceVersion = DataRowVersion.Current;


                // The picture goes as SqlDbType.Text, which IDataParameter cannot express, so the
                // object from DAC.CreateParameter is cast to SqlParameter. If it is some other
                // type the cast throws, the outer catch logs it and the method returns false
                // before anything is written.
                SqlParameter p14 = (SqlParameter)DAC.CreateParameter();
                p14.ParameterName = "@Picture";
                p14.SqlDbType = SqlDbType.Text;
                p14.SourceColumn = "Picture";
                p14.Direction = ParameterDirection.Input;
                p14.SourceVersion = DataRowVersion.Current;


                IDataParameter p15 = DAC.CreateParameter();
                p15.ParameterName = "@HeadShip";
                p15.DbType = DbType.String;
                p15.SourceColumn = "HeadShip";
                p15.Direction = ParameterDirection.Input;
                p15.SourceVersion = DataRowVersion.Current;


                IDataParameter p16 = DAC.CreateParameter();
                p16.ParameterName = "@Homephone";
                p16.DbType = DbType.String;
                p16.SourceColumn = "Homephone";
                p16.Direction = ParameterDirection.Input;
                p16.SourceVersion = DataRowVersion.Current;


                IDataParameter p17 = DAC.CreateParameter();
                p17.ParameterName = "@Cellphone";
                p17.DbType = DbType.String;
                p17.SourceColumn = "Cellphone";
                p17.Direction = ParameterDirection.Input;
                p17.SourceVersion = DataRowVersion.Current;


                IDataParameter p18 = DAC.CreateParameter();
                p18.ParameterName = "@Officephone1";
                p18.DbType = DbType.String;
                p18.SourceColumn = "Officephone1";
                p18.Direction = ParameterDirection.Input;
                p18.SourceVersion = DataRowVersion.Current;


                IDataParameter p19 = DAC.CreateParameter();
                p19.ParameterName = "@Officephone2";
                p19.DbType = DbType.String;
                p19.SourceColumn = "Officephone2";
                p19.Direction = ParameterDirection.Input;
                p19.SourceVersion = DataRowVersion.Current;


                IDataParameter p20 = DAC.CreateParameter();
                p20.ParameterName = "@EnglishLevel";
                p20.DbType = DbType.String;
                p20.SourceColumn = "EnglishLevel";
                p20.Direction = ParameterDirection.Input;
                p20.SourceVersion = DataRowVersion.Current;


                IDataParameter p21 = DAC.CreateParameter();
                p21.ParameterName = "@Speciality";
                p21.DbType = DbType.String;
                p21.SourceColumn = "Speciality";
                p21.Direction = ParameterDirection.Input;
                p21.SourceVersion = DataRowVersion.Current;


                IDataParameter p22 = DAC.CreateParameter();
                p22.ParameterName = "@Major";
                p22.DbType = DbType.String;
                p22.SourceColumn = "Major";
                p22.Direction = ParameterDirection.Input;
                p22.SourceVersion = DataRowVersion.Current;


                IDataParameter p23 = DAC.CreateParameter();
                p23.ParameterName = "@GraduateSchool";
                p23.DbType = DbType.String;
                p23.SourceColumn = "GraduateSchool";
                p23.Direction = ParameterDirection.Input;
                p23.SourceVersion = DataRowVersion.Current;


                IDataParameter p24 = DAC.CreateParameter();
                p24.ParameterName = "@IsDel";
                p24.DbType = DbType.Int32;
                p24.SourceColumn = "IsDel";
                p24.Direction = ParameterDirection.Input;
                p24.SourceVersion = DataRowVersion.Current;


                IDataParameter p25 = DAC.CreateParameter();
                p25.ParameterName = "@Remark";
                p25.DbType = DbType.String;
                p25.SourceColumn = "Remark";
                p25.Direction = ParameterDirection.Input;
                p25.SourceVersion = DataRowVersion.Current;

                //为插入命令添加参数
                IDataParameter[] insertParams = DAC.CreateParameterArray(25);
                // Slots 0 to 24 take p1 to p25 in the column order of the INSERT text, so the
                // array must have at least 25 slots.
                insertParams[0] = p1;
                insertParams[1] = p2;
                insertParams[2] = p3;
                insertParams[3] = p4;
                insertParams[4] = p5;
                insertParams[5] = p6;
                insertParams[6] = p7;
                insertParams[7] = p8;
                insertParams[8] = p9;
                insertParams[9] = p10;
                insertParams[10] = p11;
                insertParams[11] = p12;
                insertParams[12] = p13;
                insertParams[13] = p14;
                insertParams[14] = p15;
                insertParams[15] = p16;
                insertParams[16] = p17;
                insertParams[17] = p18;
                insertParams[18] = p19;
                insertParams[19] = p20;
                insertParams[20] = p21;
                insertParams[21] = p22;
                insertParams[22] = p23;
                insertParams[23] = p24;
                insertParams[24] = p25;

                for (int i = 0; i < insertParams.Length; i++)
                {
                    insertCmd.Parameters.Add(insertParams[i]);
                }
                #endregion

                #region 更新命令参数结构
                // The update command gets its own 25 parameter objects instead of reusing p1 to
                // p25, because an ADO.NET parameter can belong to only one command's collection;
                // SqlClient throws when a SqlParameter is added to a second collection.
                IDataParameter p26 = DAC.CreateParameter();
                p26.ParameterName = "@EmployeeID";
                p26.DbType = DbType.String;
                p26.SourceColumn = "EmployeeID";
                p26.Direction = ParameterDirection.Input;
                p26.SourceVersion = DataRowVersion.Current;


                IDataParameter p27 = DAC.CreateParameter();
                p27.ParameterName = "@EmployeeName";
                p27.DbType = DbType.String;
                p27.SourceColumn = "EmployeeName";
                p27.Direction = ParameterDirection.Input;
                p27.SourceVersion = DataRowVersion.Current;


                IDataParameter p28 = DAC.CreateParameter();
                p28.ParameterName = "@Sex";
                p28.DbType = DbType.String;
                p28.SourceColumn = "Sex";
                p28.Direction = ParameterDirection.Input;
                p28.SourceVersion = DataRowVersion.Current;


                IDataParameter p29 = DAC.CreateParameter();
                p29.ParameterName = "@Birthday";
                p29.DbType = DbType.DateTime;
                p29.SourceColumn = "Birthday";
                p29.Direction = ParameterDirection.Input;
                p29.SourceVersion = DataRowVersion.Current;


                IDataParameter p30 = DAC.CreateParameter();
                p30.ParameterName = "@Folk";
                p30.DbType = DbType.String;
                p30.SourceColumn = "Folk";
                p30.Direction = ParameterDirection.Input;
                p30.SourceVersion = DataRowVersion.Current;


                IDataParameter p31 = DAC.CreateParameter();
                p31.ParameterName = "@Marriage";
                p31.DbType = DbType.String;
                p31.SourceColumn = "Marriage";
                p31.Direction = ParameterDirection.Input;
                p31.SourceVersion = DataRowVersion.Current;


                IDataParameter p32 = DAC.CreateParameter();
                p32.ParameterName = "@IDcard";
                p32.DbType = DbType.String;
                p32.SourceColumn = "IDcard";
                p32.Direction = ParameterDirection.Input;
                p32.SourceVersion = DataRowVersion.Current;


                IDataParameter p33 = DAC.CreateParameter();
                p33.ParameterName = "@Address";
                p33.DbType = DbType.String;
                p33.SourceColumn = "Address";
                p33.Direction = ParameterDirection.Input;
                p33.SourceVersion = DataRowVersion.Current;


                IDataParameter p34 = DAC.CreateParameter();
                p34.ParameterName = "@City";
                p34.DbType = DbType.String;
                p34.SourceColumn = "City";
                p34.Direction = ParameterDirection.Input;
                p34.SourceVersion = DataRowVersion.Current;


                IDataParameter p35 = DAC.CreateParameter();
                p35.ParameterName = "@ZipCode";
                p35.DbType = DbType.String;
                p35.SourceColumn = "ZipCode";
                p35.Direction = ParameterDirection.Input;
                p35.SourceVersion = DataRowVersion.Current;


                IDataParameter p36 = DAC.CreateParameter();
                p36.ParameterName = "@Degree";
                p36.DbType = DbType.String;
                p36.SourceColumn = "Degree";
                p36.Direction = ParameterDirection.Input;
                p36.SourceVersion = DataRowVersion.Current;


                IDataParameter p37 = DAC.CreateParameter();
                p37.ParameterName = "@TechTitle";
                p37.DbType = DbType.String;
                p37.SourceColumn = "TechTitle";
                p37.Direction = ParameterDirection.Input;
                p37.SourceVersion = DataRowVersion.Current;


                IDataParameter p38 = DAC.CreateParameter();
                p38.ParameterName = "@Political";
                p38.DbType = DbType.String;
                p38.SourceColumn = "Political";
                p38.Direction = ParameterDirection.Input;
                p38.SourceVersion = DataRowVersion.Current;


                // This is the same cast to SqlParameter as for the insert's picture parameter,
                // with the same failure path.
                SqlParameter p39 = (SqlParameter)DAC.CreateParameter();
                p39.ParameterName = "@Picture";
                p39.SqlDbType = SqlDbType.Text;
                p39.SourceColumn = "Picture";
                p39.Direction = ParameterDirection.Input;
                p39.SourceVersion = DataRowVersion.Current;


                IDataParameter p40 = DAC.CreateParameter();
                p40.ParameterName = "@HeadShip";
                p40.DbType = DbType.String;
                p40.SourceColumn = "HeadShip";
                p40.Direction = ParameterDirection.Input;
                p40.SourceVersion = DataRowVersion.Current;


                IDataParameter p41 = DAC.CreateParameter();
                p41.ParameterName = "@Homephone";
                p41.DbType = DbType.String;
                p41.SourceColumn = "Homephone";
                p41.Direction = ParameterDirection.Input;
                p41.SourceVersion = DataRowVersion.Current;


                IDataParameter p42 = DAC.CreateParameter();
                p42.ParameterName = "@Cellphone";
                p42.DbType = DbType.String;
                p42.SourceColumn = "Cellphone";
                p42.Direction = ParameterDirection.Input;
                p42.SourceVersion = DataRowVersion.Current;


                IDataParameter p43 = DAC.CreateParameter();
                p43.ParameterName = "@Officephone1";
                p43.DbType = DbType.String;
                p43.SourceColumn = "Officephone1";
                p43.Direction = ParameterDirection.Input;
                p43.SourceVersion = DataRowVersion.Current;


                IDataParameter p44 = DAC.CreateParameter();
                p44.ParameterName = "@Officephone2";
                p44.DbType = DbType.String;
                p44.SourceColumn = "Officephone2";
                p44.Direction = ParameterDirection.Input;
                p44.SourceVersion = DataRowVersion.Current;


                IDataParameter p45 = DAC.CreateParameter();
                p45.ParameterName = "@EnglishLevel";
                p45.DbType = DbType.String;
                p45.SourceColumn = "EnglishLevel";
                p45.Direction = ParameterDirection.Input;
                p45.SourceVersion = DataRowVersion.Current;


                IDataParameter p46 = DAC.CreateParameter();
                p46.ParameterName = "@Speciality";
                p46.DbType = DbType.String;
                p46.SourceColumn = "Speciality";
                p46.Direction = ParameterDirection.Input;
                p46.SourceVersion = DataRowVersion.Current;


                IDataParameter p47 = DAC.CreateParameter();
                p47.ParameterName = "@Major";
                p47.DbType = DbType.String;
                p47.SourceColumn = "Major";
                p47.Direction = ParameterDirection.Input;
                p47.SourceVersion = DataRowVersion.Current;


                IDataParameter p48 = DAC.CreateParameter();
                p48.ParameterName = "@GraduateSchool";
                p48.DbType = DbType.String;
                p48.SourceColumn = "GraduateSchool";
                p48.Direction = ParameterDirection.Input;
                p48.SourceVersion = DataRowVersion.Current;


                IDataParameter p49 = DAC.CreateParameter();
                p49.ParameterName = "@IsDel";
                p49.DbType = DbType.Int32;
                p49.SourceColumn = "IsDel";
                p49.Direction = ParameterDirection.Input;
                p49.SourceVersion = DataRowVersion.Current;


                IDataParameter p50 = DAC.CreateParameter();
                p50.ParameterName = "@Remark";
                p50.DbType = DbType.String;
                p50.SourceColumn = "Remark";
                p50.Direction = ParameterDirection.Input;
                p50.SourceVersion = DataRowVersion.Current;

                //为更新命令添加参数
                IDataParameter[] updateParams = DAC.CreateParameterArray(25);
                updateParams[0] = p26;
                updateParams[1] = p27;
                updateParams[2] = p28;
                updateParams[3] = p29;
                updateParams[4] = p30;
                updateParams[5] = p31;
                updateParams[6] = p32;
                updateParams[7] = p33;
                updateParams[8] = p34;
                updateParams[9] = p35;
                updateParams[10] = p36;
                updateParams[11] = p37;
                updateParams[12] = p38;
                updateParams[13] = p39;
                updateParams[14] = p40;
                updateParams[15] = p41;
                updateParams[16] = p42;
                updateParams[17] = p43;
                updateParams[18] = p44;
                updateParams[19] = p45;
                updateParams[20] = p46;
                updateParams[21] = p47;
                updateParams[22] = p48;
                updateParams[23] = p49;
                updateParams[24] = p50;

                for (int i = 0; i < updateParams.Length; i++)
                {
                    updateCmd.Parameters.Add(updateParams[i]);
                }
                #endregion

                #region 删除命令参数结构
                IDataParameter p51 = DAC.CreateParameter();
                p51.ParameterName = "@EmployeeID";
                p51.DbType = DbType.String;
                p51.SourceColumn = "EmployeeID";
                p51.Direction = ParameterDirection.Input;
                // Original is required here: a deleted row no longer exposes Current values and
                // reading them would throw, while Original still holds the EmployeeID as loaded.
                p51.SourceVersion = DataRowVersion.Original;

                // The delete command carries just this one parameter, matching the single
                // placeholder in its text.
                IDataParameter[] deleteParams = DAC.CreateParameterArray(1);
                deleteParams[0] = p51;

                for (int i = 0; i < deleteParams.Length; i++)
                {
                    deleteCmd.Parameters.Add(deleteParams[i]);
                }

                #endregion
                #endregion

                //如果删除员工，把该员工相关的用户删除
                foreach (DataRow dr in employeeData.Tables["T_E_Sys_Employee"].Rows)
                {
                    // IsDel is compared as text, so only a value whose string form is exactly "1"
                    // counts as a deletion. For example, 1 or "1" qualify, while true, " 1" and
                    // null do not. Rows the caller deleted go to deleteCmd as they are.
                    if (dr.RowState != DataRowState.Deleted && dr["IsDel"].ToString() == "1")
                    {
                        string empID=dr["EmployeeID"].ToString();
                        // The staff member's user accounts are removed first, in this method's
                        // transaction, and only after that is the staff row itself marked deleted.
                        // If DealUser reports failure, the method returns false before the
                        // employee table is written.
                        UserData userData=Utility.GetUserDataByEmpID(empID);
                        // The user rows are only marked deleted here; nothing reaches the database
                        // until DealUser applies the changes.
                        foreach(DataRow userRow in userData.Tables["T_E_Sys_User"].Rows)
                        {
                            userRow.Delete();
                        }
                        // DealUser goes through ExecuteCommand, which reads the Transaction
                        // property, so the field points at this method's transaction for the
                        // length of the call. In the local case the connection was opened above,
                        // so the getter returns tran and the user deletes commit or roll back
                        // together with the employee changes. The finally block restores the
                        // caller's value even if DealUser throws.
                        IDbTransaction shared = transaction;
                        transaction = tran;
                        try
                        {
                            // In a joined transaction ExecuteCommand does not catch, so a database
                            // error here goes to this method's outer catch rather than to this
                            // return.
                            if(!DealUser(userData))
                                return false;
                        }
                        finally
                        {
                            transaction = shared;
                        }
                        // Marking the employee row deleted turns the IsDel flag into a real
                        // delete: the row is passed to DAC.UpdateDataset below together with
                        // deleteCmd, which uses the original EmployeeID.
                        dr.Delete();
                    }
                }
                
                // Transaction is read again after the loop; the swap above has restored the
                // caller's value, so this takes the same branch as the check at the top.
                if (Transaction == null)
                {
                    try
                    {
                        // Inserts, updates and deletes for the employee table, including rows just
                        // marked deleted in the loop, are applied in one call, and the commit
                        // follows only when that call succeeds.
                        DAC.UpdateDataset(insertCmd, deleteCmd, updateCmd, employeeData, "T_E_Sys_Employee");
                        tran.Commit();
                        return true;
                    }
                    catch(Exception e)
                    {
                        // The message goes to ApplicationAssert.CheckCondition, and the rollback
                        // then undoes both the employee changes and the user deletes DealUser made
                        // in the same transaction.
                        ApplicationAssert.CheckCondition(true,
                                                        "Manager类中的员工数据维护方法出现异常,具体信息:" + e.Message, ApplicationAssert.LineNumber);
                        tran.Rollback();
                        return false;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
                else //如果处于事务处理当中
                {
                    // When joined to an outer transaction nothing is committed here and any
                    // exception falls to the outer catch; the caller decides whether to commit.
                    DAC.UpdateDataset(insertCmd, deleteCmd, updateCmd, employeeData, "T_E_Sys_Employee");
                    return true;

                }
            }
            catch (Exception e)
            {
                // The connection is closed only when this method opened it; the outer
                // transaction's connection stays open for its owner.
                if (Transaction == null)
                {

                    conn.Close();
                }
                ApplicationAssert.CheckCondition(true,"数据源操作发生错误：" + e.Message, ApplicationAssert.LineNumber);
                return false;
            }
        }

        /// <summary>
        /// Loads the whole employee table, rows flagged with IsDel included, into an EmployeeData
        /// under the table name T_E_Sys_Employee, the name DealEmployee reads. Any failure yields
        /// null rather than an exception.
        /// </summary>
        public EmployeeData GetFullEmployeeData()
        {

            try
            {
                EmployeeData ds = new EmployeeData();
                string selectSql = "SELECT EmployeeID, EmployeeName, Sex, Birthday, Folk, Marriage, IDcard, " +
                                    "Address, City, ZipCode, Degree, TechTitle, Political, Picture, " +
                                    "HeadShip, Homephone, Cellphone, Officephone1, Officephone2, EnglishLevel, " +
                                    "Speciality, Major, GraduateSchool, IsDel, Remark " +
                                "FROM T_E_Sys_Employee";
                string tableName = "T_E_Sys_Employee";

                string[] tableNames = { tableName };

                DAC.FillDataSet(Utility.ConnectString, CommandType.Text, selectSql, ds, tableNames);
                return ds;
            }
            catch
            {
                return null;
            }
        }
        

        /// <summary>
        /// Same rules as Deal_Department: null gives false, no changes give true, and user accounts
        /// are saved to T_E_Sys_User.
        /// </summary>
        public bool DealUser(DataSet ds)
        {
            // A null data set counts as failure, while one with no pending changes succeeds
            // without touching the database, because DataSet.GetChanges returns null when no row
            // was added, modified or deleted.
            if (ds == null) return false;
            if (ds.GetChanges() == null) return true;
            return this.ExecuteCommand(DataSetType.UserData, ds);
        }
        



        #region 对角色和部门数据的操作

        /// <summary>
        /// This method and the Deal_ methods below follow the pattern of DealUser and differ only
        /// in the DataSetType they pass on, which picks the select text and the table in
        /// ExecuteCommand. For example, Deal_Role passes RoleEntityData, so it writes T_E_Sys_Role.
        /// </summary>
        public bool Deal_Department(DepartmentData departmentData)
        {
            if (departmentData == null) return false;
                
            if (departmentData.GetChanges() == null) return true;
                return this.ExecuteCommand(DataSetType.DepartmentData, departmentData);
        }

        public bool Deal_Role(RoleData roleData)
        {
            if (roleData == null) return false;
            if (roleData.GetChanges() == null) return true;
            return this.ExecuteCommand(DataSetType.RoleEntityData, roleData);
        }
        public bool Deal_Dept_Role(Department_Role_Data department_Role_Data)
        {
            if (department_Role_Data == null) return false;
            if (department_Role_Data.GetChanges() == null) return true;
            return this.ExecuteCommand(DataSetType.Department_Role_Data, department_Role_Data);
        }


        /// <summary>
        /// Writes role-to-employee links to T_E_Sys_Role_Employee with commands derived from
        /// Role_Employee_Data_SELECT_COMMAND.
        /// </summary>
        public bool Deal_Role_Employee(Role_Employee_Data role_Employee_Data)
        {
            if (role_Employee_Data == null) return false;
            if (role_Employee_Data.GetChanges() == null) return true;
            return this.ExecuteCommand(DataSetType.Role_Employee_Data, role_Employee_Data);
        }

        public bool Deal_Manager(ManagerData managerData)
        {
            if (managerData == null) return false;
            if (managerData.GetChanges() == null) return true;
            return this.ExecuteCommand(DataSetType.ManagerData, managerData);
        }

        /// <summary>
        /// Writes per-role function limits to T_E_Sys_Rolelimit with commands derived from
        /// Role_Limit_Data_SELECT_COMMAND.
        /// </summary>
        public bool Deal_Role_Limit(Role_Limit_Data role_limit_data)
        {
            if (role_limit_data == null) return false;
                
            if (role_limit_data.GetChanges() == null) return true;
            return this.ExecuteCommand(DataSetType.Role_Limit_Data, role_limit_data);

        }
        /// <summary>
        /// Reads only one template's limit rows, with TemplateID bound as an NVarChar parameter;
        /// any failure returns null, and a template without rows gives an empty table.
        /// </summary>
        public Template_Limit_Data GetTemplateLimitByTemplateID(string TemplateID)
        {
            try
            {
                Template_Limit_Data ds=new Template_Limit_Data();
                string selectSql = "SELECT * FROM T_E_SYS_TemplateLimit WHERE TemplateID=@TemplateID";
                string tableName = "T_E_SYS_TemplateLimit";

                // A null TemplateID is sent as an empty string by FillDataSetByParameter, so it
                // matches rows whose TemplateID is empty, not rows where it is NULL.
                FillDataSetByParameter(selectSql, ds, tableName, "@TemplateID", TemplateID);
                return ds;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Works like GetTemplateLimitByTemplateID without the filter, returning the limits of all
        /// templates in one table.
        /// </summary>
        public Template_Limit_Data GetFullTemplateLimit()
        {
            try
            {
                Template_Limit_Data ds = new Template_Limit_Data();
                string selectSql = "SELECT * FROM T_E_SYS_TemplateLimit";
                string tableName = "T_E_SYS_TemplateLimit";

                string[] tableNames = { tableName };

                DAC.FillDataSet(Utility.ConnectString, System.Data.CommandType.Text, selectSql, ds, tableNames);
                return ds;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Follows the user name to its employee, the employee to its role assignments and the
        /// roles to their department links, and returns each department joined with its role in a
        /// table named tb1, one row per matching pair. An empty user name or any error gives null,
        /// and an unknown user gives an empty table.
        /// </summary>
        public DataSet GetDeptRoleDataByUserName(string userName)
        {
            if (string.IsNullOrEmpty(userName)) return null;

            try
            {
                DataSet ds = new DataSet();
                string selectSql = @"SELECT A.*,E.* 
                                     FROM T_E_Sys_Department A,T_E_Sys_User B,T_E_Sys_Role_Employee C,T_E_Sys_Dept_Role D,T_E_Sys_Role E
                                     WHERE B.EmployeeID=C.EmployeeID AND C.RoleID=D.RoleID AND D.DeptID=A.DeptID AND D.RoleID=E.RoleID
                                     AND B.UserName=@UserName";
                string tableName = "tb1";

                FillDataSetByParameter(selectSql, ds, tableName, "@UserName", userName);
                return ds;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Returns, in table tb1, the employee columns of each employee whose ID is linked to the
        /// given user name in T_E_Sys_User; an empty name or an error gives null.
        /// </summary>
        public DataSet GeteEmployeeDataByUserName(string userName)
        {
            if (string.IsNullOrEmpty(userName)) return null;

            try
            {
                DataSet ds = new DataSet();
                string selectSql = @"SELECT A.* 
                                     FROM T_E_Sys_Employee A,T_E_Sys_User B 
                                     WHERE B.EmployeeID=A.EmployeeID AND B.UserName=@UserName";
                string tableName = "tb1";

                FillDataSetByParameter(selectSql, ds, tableName, "@UserName", userName);
                return ds;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 使用参数化查询填充数据集
        /// </summary>
        private static void FillDataSetByParameter(string selectSql, DataSet ds, string tableName, string parameterName, string value)
        {
            // Uses its own connection from Utility.ConnectString, so these reads run outside the
            // transaction held by the Transaction property. SqlDataAdapter.Fill opens and closes
            // the connection itself, and the using blocks dispose both objects.
            using (SqlConnection conn = new SqlConnection(Utility.ConnectString))
            using (SqlDataAdapter adapter = new SqlDataAdapter(selectSql, conn))
            {
                // The value is always sent as NVarChar and null becomes an empty string, so the
                // parameter is never DBNull.
                adapter.SelectCommand.Parameters.Add(parameterName, SqlDbType.NVarChar).Value = value ?? "";
                // Fill adds the table under tableName, or appends rows to it when the data set
                // already has that table.
                adapter.Fill(ds, tableName);
            }
        }

        #endregion


        #region 公共的数据操作
        /// <summary>
        /// The condition 1=2 is never true, so any select text built with it returns no rows; it
        /// only supplies the column list from which DAC creates the change commands.
        /// </summary>
        private static string WHERESTR = " where 1=2";
        /// <summary>
        /// 公共的操作
        /// </summary>
        /// <param name="dataSetType"></param>
        /// <param name="dataSet"></param>
        /// <returns></returns>
        private bool ExecuteCommand(DataSetType dataSetType, DataSet dataSet)
        {
            // As in DealEmployee, the connection and transaction made here serve only when
            // Transaction is null; otherwise the commands are moved onto the outer transaction's
            // connection below.
            IDbConnection conn = DAC.CreateConnection(Utility.ConnectString);
            IDbTransaction tran = DAC.CreateTransaction();

            string selectSql = "";
            string tableName = "";

            //获取更新的命令集合
            switch (dataSetType)
            {
                // The data set type picks the select text and the target table. For example,
                // DepartmentData yields DEPARTMENT_SELECT_COMMAND plus " where 1=2" and the table
                // T_E_Sys_Department, and the data set passed in must hold its changes under that
                // same table name.
                case DataSetType.DepartmentData:
                    selectSql = Permission.DataManager.DEPARTMENT_SELECT_COMMAND + DataManager.WHERESTR;
                    tableName = "T_E_Sys_Department";
                    break;
                case DataSetType.EmployeeData:
                    selectSql = Permission.DataManager.EMPLOYEE_SELECT_COMMAND + DataManager.WHERESTR;
                    tableName = "T_E_Sys_Employee";
                    break;
                case DataSetType.RoleData:
                    selectSql = DataManager.DEPARTMENT_SELECT_COMMAND + DataManager.WHERESTR;
                    tableName = "T_E_Sys_Department";
                    break;
                case DataSetType.RoleEntityData:
                    selectSql = DataManager.Role_SELECT_COMMAND + DataManager.WHERESTR;
                    tableName = "T_E_Sys_Role";
                    break;
                case DataSetType.UserData:
                    selectSql = Manager.USER_SELECT_COMMAND + DataManager.WHERESTR;
                    tableName = "T_E_Sys_User";
                    break;
                case DataSetType.ManagerData:
                    selectSql = DataManager.MANAGER_SELECT_COMMAND + DataManager.WHERESTR;
                    tableName = "T_E_Sys_Manager";
                    break;
                case DataSetType.FunNodeData:
                    selectSql = DataManager.DEPARTMENT_SELECT_COMMAND + DataManager.WHERESTR;
                    tableName = "T_E_Sys_Department";
                    break;
                case DataSetType.Department_Role_Data:
                    selectSql = DataManager.Department_Role_Data_SELECT_COMMAND + DataManager.WHERESTR;
                    tableName = "T_E_Sys_Dept_Role";
                    break;
                case DataSetType.Role_Employee_Data:
                    selectSql = DataManager.Role_Employee_Data_SELECT_COMMAND + DataManager.WHERESTR;
                    tableName = "T_E_Sys_Role_Employee";
                    break;
                case DataSetType.Role_Limit_Data:
                    selectSql = DataManager.Role_Limit_Data_SELECT_COMMAND + DataManager.WHERESTR;
                    tableName = "T_E_Sys_Rolelimit";
                    break;
            	}
            // The adapter is created on the local connection, which is still closed, and the three
            // commands derived from it follow the select's column list.
            IDataAdapter adapter = DAC.CreateAdapter(selectSql, conn);
            IDbCommand deleteDataSetCommand = DAC.CreateCommand(adapter, BuilderCommandType.Delete);

            // With AutoBuild off, only delete and update take hand-written text from
            // BuilderCommandText, which has it for DepartmentData alone; the other types and the
            // insert command keep the generated text.
            if (!this.AutoBuild && dataSetType == DataSetType.DepartmentData) deleteDataSetCommand.CommandText = BuilderCommandText(dataSetType, BuilderCommandType.Delete);

            IDbCommand updateDataSetCommand = DAC.CreateCommand(adapter, BuilderCommandType.Update);
            if (!this.AutoBuild && dataSetType == DataSetType.DepartmentData) updateDataSetCommand.CommandText = BuilderCommandText(dataSetType, BuilderCommandType.Update);
            IDbCommand insertDataSetCommand = DAC.CreateCommand(adapter, BuilderCommandType.Add);
            //命令的执行


            if (Transaction == null)
            {
                //打开数据库连接
                conn.Open();
                //通过建立的Connection对象初始化Transaction对象

                tran = conn.BeginTransaction();


                //使用通过Connection对象建立的Transaction对象初始化Command对象
                insertDataSetCommand.Transaction = tran;
                updateDataSetCommand.Transaction = tran;
                deleteDataSetCommand.Transaction = tran;

                try
                {
                    // All three commands share tran, so every added, modified and deleted row of
                    // the table is applied together or rolled back together on any error, and the
                    // finally block closes the connection whatever the outcome.
                    DAC.UpdateDataset(insertDataSetCommand, deleteDataSetCommand, updateDataSetCommand, dataSet, tableName);
                    tran.Commit();
                    return true;
                }
                catch (Exception e)
                {
                    // The rollback runs before the message goes to
                    // ApplicationAssert.CheckCondition, and the method reports false instead of
                    // throwing.
                    tran.Rollback();
                    ApplicationAssert.CheckCondition(true,"数据源操作发生错误：" + e.Message, ApplicationAssert.LineNumber);
                    return false;
                }
                finally
                {
                    conn.Close();
                }
            }
            else //如果处于事务处理当中
            {
                // The commands are moved onto the outer transaction's connection because a command
                // must run on the connection its transaction belongs to; SqlClient throws if they
                // differ.
                updateDataSetCommand.Connection = Transaction.Connection;
                deleteDataSetCommand.Connection = Transaction.Connection;
                insertDataSetCommand.Connection = Transaction.Connection;

                updateDataSetCommand.Transaction = Transaction;
                deleteDataSetCommand.Transaction = Transaction;
                insertDataSetCommand.Transaction = Transaction;


                // There is no try here: an error goes to the caller, which owns the transaction
                // and decides on a rollback, and the connection stays open.
                DAC.UpdateDataset(insertDataSetCommand, deleteDataSetCommand, updateDataSetCommand, dataSet, tableName);


                return true;

            }
        }


        /// <summary>
        /// 生成SQL语句
        /// </summary>
        /// <param name="dataSetType"></param>
        /// <param name="builderCommandType"></param>
        /// <returns></returns>
        private string BuilderCommandText(DataSetType dataSetType, BuilderCommandType builderCommandType)
        {
            // Any data set type other than DepartmentData leaves the key empty and gets an empty
            // string back; ExecuteCommand calls this only for DepartmentData.
            string key = "";

            switch (dataSetType)
            {
                case DataSetType.DepartmentData:  //4 从单位部门数据集中
                    if (builderCommandType == BuilderCommandType.Update)
                    {
                        // Only the text is replaced here, so it names the parameters already present
                        // on the command built by DAC for DEPARTMENT_SELECT_COMMAND: @p1 to @p11 carry
                        // the current values in select order, @p12 the original DeptID.
                        key = "UPDATE T_E_Sys_Department SET IsDel = @p11 , DeptFlag = @p7 , Remark = @p10 , DeptType = @p6, DeptDuty=@p8, DeptName=@p5  WHERE  DeptID = @p12";
                    }
                    else
                    {
                        // Every command type except Update, Add included, gets this delete text,
                        // though ExecuteCommand asks only for Delete and Update. The text relies
                        // on @p1 of the generated delete command holding the original DeptID.
                        key = "DELETE FROM  T_E_Sys_Department WHERE  (DeptID = @p1)";

                    }
                    break;
            }
            return key;
        }

        #endregion

    }
}
