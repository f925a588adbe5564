/*
 * Covers login accounts in T_E_Sys_User and manager records in T_E_Sys_Manager: how they are
 * saved, changed, searched and removed. StoreUser and StoreManager write rows straight to the
 * database. NewUser and NewManager build Added rows in in-memory datasets, which Manager.DealUser,
 * Manager.DealManager or DataManager then apply. Most tests write a record, read it back, change
 * it and delete it, then check the result through Utility lookups, User and Manager properties or
 * direct SQL. A manager's CanCreateUser flag controls DealUser and its CanCreateManager flag
 * controls DealManager.
 */
using System;
using System.Data;
using SYVIZA.Permission;
using Xunit;

namespace Security.Tests
{
    /// <summary>Users and managers: saved by a manager and by DataManager, changed by the user, read back.</summary>
    public class UserTests
    {
        public UserTests()
        {
            Db.Reset("T_E_Sys_Manager", "T_E_Sys_User", "T_E_Sys_Role_Employee", "T_E_Sys_Dept_Role",
                     "T_E_Sys_Role", "T_E_Sys_Employee", "T_E_Sys_Department");
        }

        private static void StoreUser(string name, string pass, string employeeID)
        {
            // Every flag column starts at 0, so the account begins offline and unlocked. The first
            // state toggle therefore turns it online.
            Db.Execute("INSERT INTO T_E_Sys_User (UserName, LoginPass, EmployeeID, isOnline, ISLock, RePass, ISDefault, LoginType, CanMultiLogin) " +
                       "VALUES ('" + name + "', '" + pass + "', '" + employeeID + "', 0, 0, 0, 0, 0, 0)");
        }

        /// <summary>Stores a manager account with the given flags (CanCreateUser, CanCreateManager).</summary>
        private static Manager StoreManager(string name, int canCreateUser, int canCreateManager)
        {
            // A manager also needs a login row. Employee E0 has no employee row, which keeps these
            // managers out of the employee lookups.
            StoreUser(name, "pw", "E0");
            Db.Execute("INSERT INTO T_E_Sys_Manager (UserName, DeptID, CanDealSonDept, CanCreateUser, CanCreateDept, CanCreateGroup, CanCreateManager) " +
                       "VALUES ('" + name + "', 'D1', 0, " + canCreateUser + ", 0, 0, " + canCreateManager + ")");
            // The Manager is built after both rows exist, so it reflects the flags just stored.
            return new Manager(name);
        }

        private static UserData NewUser(string name, string pass, string employeeID)
        {
            UserData data = new UserData();
            DataRow row = data.Tables[UserData.USER_TABLENAME].NewRow();
            row[UserData.USERNAME] = name;
            row[UserData.LOGINPASS] = pass;
            row[UserData.EMPLOYEEID] = employeeID;
            row[UserData.CREATEDATE] = "2026-01-02 03:04:05";
            // The flags start at 0 and the row is added as Added, so a save inserts a new account.
            foreach (string flag in new[] { UserData.ISONLINE, UserData.ISLOCK, UserData.REPASS, UserData.ISDEFAULT, UserData.LOGINTYPE, UserData.CANMULTILOGIN })
                row[flag] = 0;
            data.Tables[UserData.USER_TABLENAME].Rows.Add(row);
            return data;
        }

        private static ManagerData NewManager(string name, string deptID)
        {
            ManagerData data = new ManagerData();
            DataRow row = data.Tables[ManagerData.MANAGER_TABLENAME].NewRow();
            row[ManagerData.USERNAME] = name;
            row[ManagerData.DEPTID] = deptID;
            // Every manager flag is 1, which is why the manager stored later reports
            // CanDealManager.
            foreach (string flag in new[] { ManagerData.CANDEALSONDEPT, ManagerData.CANCREATEUSER, ManagerData.CANCREATEDEPT, ManagerData.CANCREATEGROUP, ManagerData.CANCREATEMANAGER })
                row[flag] = 1;
            data.Tables[ManagerData.MANAGER_TABLENAME].Rows.Add(row);
            return data;
        }

        /// <summary>
        /// Also reads single column values such as isOnline, not only counts.
        /// </summary>
        private static int Count(string sql)
        {
            return Convert.ToInt32(Db.Scalar(sql));
        }

        [Fact]
        public void ManagerAddsUserWhoChangesPasswordAndIsRemoved()
        {
            // This manager may create users but not managers.
            Manager boss = StoreManager("boss", 1, 0);
            Assert.False(Utility.HasUser("amy"));

            Assert.True(boss.DealUser(NewUser("amy", "old", "E1")));
            string message;
            // On success the call stores the new password and sets the message to an empty string.
            Assert.True(Utility.ChangePassWord(new User("amy"), "old", "new", out message));
            Assert.Equal("", message);
            UserData amy = Utility.GetUserDataByUsername("amy");
            Assert.Equal("new", amy.Tables[UserData.USER_TABLENAME].Rows[0][UserData.LOGINPASS]);
            Assert.True(Utility.HasUser("amy"));

            // Editing the read-back row marks it Modified, so DealUser saves it as an update, and
            // a freshly loaded User then reports IsLock.
            amy.Tables[UserData.USER_TABLENAME].Rows[0][UserData.ISLOCK] = 1;
            Assert.True(boss.DealUser(amy));
            Assert.True(new User("amy").IsLock);

            // A fresh read gives an Unchanged row, so Delete marks it Deleted and DealUser removes
            // the account.
            amy = Utility.GetUserDataByUsername("amy");
            amy.Tables[UserData.USER_TABLENAME].Rows[0].Delete();
            Assert.True(boss.DealUser(amy));
            Assert.False(Utility.HasUser("amy"));
        }

        [Fact]
        public void WrongOldPasswordChangesNothingAndSaysWhy()
        {
            StoreUser("amy", "old", "E1");
            string message;
            // A wrong old password makes the call return false. The message holds the expected
            // text, and the stored password stays unchanged.
            Assert.False(Utility.ChangePassWord(new User("amy"), "guess", "new", out message));
            Assert.Contains("旧密码错误", message);
            Assert.Equal("old", Db.Scalar("SELECT LoginPass FROM T_E_Sys_User WHERE UserName = 'amy'"));
        }

        [Fact]
        public void ChageUserStateFlipsTheStoredStateEachCall()
        {
            StoreUser("amy", "old", "E1");
            // Each call flips isOnline, from 0 to 1 and then back to 0, and returns true both
            // times. A new User is built each time, so it reads the current stored state.
            Assert.True(Utility.ChageUserState(new User("amy")));
            Assert.Equal(1, Count("SELECT isOnline FROM T_E_Sys_User WHERE UserName = 'amy'"));
            Assert.True(new User("amy").IsOnLine);
            Assert.True(Utility.ChageUserState(new User("amy")));
            Assert.Equal(0, Count("SELECT isOnline FROM T_E_Sys_User WHERE UserName = 'amy'"));
        }

        [Fact]
        public void ManagerWithoutTheFlagIsRefusedAndWritesNothing()
        {
            // Each manager holds only one of the two flags. Each then tries the action its missing
            // flag controls, and both calls are refused without writing anything.
            Manager usersOnly = StoreManager("users", 1, 0);
            Manager managersOnly = StoreManager("managers", 0, 1);

            Assert.False(managersOnly.DealUser(NewUser("amy", "old", "E1")));
            Assert.False(usersOnly.DealManager(NewManager("amy", "D1")));

            Assert.False(Utility.HasUser("amy"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM T_E_Sys_Manager WHERE UserName = 'amy'"));
        }

        [Fact]
        public void ManagerAddsChangesAndRemovesAManager()
        {
            // D2 supplies the department name Sales for GetFullManagerData, and E1 is what
            // GetManagerByEmployeeId finds the new manager through.
            Db.Execute("INSERT INTO T_E_Sys_Department (DeptID, DT_WBS, DT_PWBS, DeptCode, DeptName, DeptType, DeptFlag, DeptState, IsDel) VALUES ('D2', '002', '', 'C2', 'Sales', 0, 0, 0, 0)");
            Db.Execute("INSERT INTO T_E_Sys_Employee (EmployeeID, EmployeeName, IsDel) VALUES ('E1', 'Amy', 0)");
            Manager boss = StoreManager("boss", 1, 1);
            Assert.True(boss.DealUser(NewUser("amy", "old", "E1")));

            Assert.True(boss.DealManager(NewManager("amy", "D2")));

            Assert.True(new User("amy").IsManager);
            Assert.True(new Manager("amy").CanDealManager);
            Assert.Single(Utility.GetManagerDataByUserName("amy").Tables[ManagerData.MANAGER_TABLENAME].Rows);
            Assert.Single(Utility.GetManagerDataByDeptID("D2").Tables[ManagerData.MANAGER_TABLENAME].Rows);
            // Two manager rows exist: boss and the one just added.
            Assert.Equal(2, Utility.GetAllManagerData().Tables[ManagerData.MANAGER_TABLENAME].Rows.Count);
            Assert.Single(Utility.GetManagerByEmployeeId("E1").Tables[ManagerData.MANAGER_TABLENAME].Rows);
            // D1, boss's department, has no department row here, and the first row returned is
            // expected to carry the D2 name.
            Assert.Equal("Sales", Utility.GetFullManagerData().Tables[ManagerData.MANAGER_TABLENAME].Rows[0]["DeptName"]);
            Department sales = new Department(Utility.GetDeptDataByDeptID("D2").Tables[0].Rows[0]);
            Assert.Single(sales.GetManager().Tables[ManagerData.MANAGER_TABLENAME].Rows);

            ManagerData amy = Utility.GetManagerDataByUserName("amy");
            // Clearing CANCREATEUSER turns CanDealUser off, so that property follows this flag.
            amy.Tables[ManagerData.MANAGER_TABLENAME].Rows[0][ManagerData.CANCREATEUSER] = 0;
            Assert.True(boss.DealManager(amy));
            Assert.False(new Manager("amy").CanDealUser);

            amy = Utility.GetManagerDataByUserName("amy");
            amy.Tables[ManagerData.MANAGER_TABLENAME].Rows[0].Delete();
            Assert.True(boss.DealManager(amy));
            Assert.False(new User("amy").IsManager);
        }

        [Fact]
        public void DeletePartyManagerItemRemovesEveryManagerRowOfThatUserOnly()
        {
            StoreManager("bob", 1, 1);
            StoreManager("amy", 1, 1);
            // A second manager row for the same user, in another department, checks that the
            // delete removes every row of that user.
            Db.Execute("INSERT INTO T_E_Sys_Manager (UserName, DeptID, CanDealSonDept, CanCreateUser, CanCreateDept, CanCreateGroup, CanCreateManager) VALUES ('amy', 'D2', 0, 0, 0, 0, 0)");

            Assert.True(Utility.DeletePartyManagerItem("amy"));

            Assert.False(new User("amy").IsManager);
            Assert.True(new User("bob").IsManager);
        }

        [Fact]
        public void UserIsFoundThroughDepartmentRoleAndEmployee()
        {
            Db.Execute("INSERT INTO T_E_Sys_Department (DeptID, DT_WBS, DT_PWBS, DeptCode, DeptName, DeptType, DeptFlag, DeptState, IsDel) VALUES ('D1', '001', '', 'C1', 'Head Office', 0, 0, 0, 0)");
            Db.Execute("INSERT INTO T_E_Sys_Department (DeptID, DT_WBS, DT_PWBS, DeptCode, DeptName, DeptType, DeptFlag, DeptState, IsDel) VALUES ('D2', '001001', '001', 'C2', 'Sales', 0, 0, 0, 0)");
            Db.Execute("INSERT INTO T_E_Sys_Role (RoleID, RoleName, RoleState) VALUES ('R1', 'Seller', 0)");
            // R1 belongs to D2, and D2 sits under D1 through its WBS 001001 and parent 001.
            Db.Execute("INSERT INTO T_E_Sys_Dept_Role (DeptRoleID, RoleID, DeptID) VALUES ('DR1', 'R1', 'D2')");
            Db.Execute("INSERT INTO T_E_Sys_Employee (EmployeeID, EmployeeName, IsDel) VALUES ('E1', 'Amy Wong', 0)");
            Db.Execute("INSERT INTO T_E_Sys_Role_Employee (RoleEmployeeID, RoleID, EmployeeID, RoleEmployeeType) VALUES ('RE1', 'R1', 'E1', 0)");
            StoreUser("amy", "old", "E1");
            StoreUser("bob", "pw", "E2");

            // Any User object can look up another account by name.
            Assert.Equal("amy", new User("bob").GetUserDataByUserName("amy").Tables[UserData.USER_TABLENAME].Rows[0][UserData.USERNAME]);
            // The three search terms match parts of the department name, the role name and the
            // employee name. SearchDept returns the department found through the role.
            DataSet found = Utility.GetUserData("ale", "ell", "Wong");
            Assert.Equal("amy", found.Tables[0].Rows[0]["UserName"]);
            Assert.Equal("Sales", found.Tables[0].Rows[0]["SearchDept"]);
            // The user's role is in Sales, not Head Office, so a search on the parent department
            // finds nothing.
            Assert.Empty(Utility.GetUserData("Head", "", "").Tables[0].Rows);
            Assert.Single(Utility.GetUserDataByDeptID("D2").Tables[UserData.USER_TABLENAME].Rows);
            Assert.Single(Utility.GetUserDataByRoleID("R1").Tables[UserData.USER_TABLENAME].Rows);
            Assert.Single(Utility.GetUserDataByEmpID("E1").Tables[UserData.USER_TABLENAME].Rows);
            Assert.Equal("Sales", Utility.GetUserDeptInfoByUserId("amy").Tables[0].Rows[0]["DeptName"]);
            Assert.Equal("Amy Wong", Utility.GetEmlpoyeeUserDataByEmployeeID("E1").Tables[0].Rows[0]["EmployeeName"]);
            Department head = new Department(Utility.GetDeptDataByDeptID("D1").Tables[0].Rows[0]);
            // GetUser lists only the department's own users, while GetAllUser also takes in users
            // of child departments. The user in D2 is therefore found only through the second
            // call.
            Assert.Empty(head.GetUser().Tables[UserData.USER_TABLENAME].Rows);
            Assert.Single(head.GetAllUser().Tables[UserData.USER_TABLENAME].Rows);
            Role seller = new Role(Utility.GetRoleDataByRoleID("R1").Tables[0].Rows[0]);
            Assert.Single(seller.GetUser().Tables[UserData.USER_TABLENAME].Rows);
        }

        [Fact]
        public void DataManagerSavesUsersAndManagersAloneAndInsideACallersTransaction()
        {
            DataManager manager = new DataManager();
            // With no Transaction set, DataManager saves at once.
            Assert.True(manager.DealUser(NewUser("amy", "old", "E1")));
            UserData amy = Utility.GetUserDataByUsername("amy");
            amy.Tables[UserData.USER_TABLENAME].Rows[0][UserData.LOGINPASS] = "new";
            Assert.True(manager.DealUser(amy));
            Assert.Equal("new", new User("amy").PassWord);

            using (IDbConnection con = SYVIZA.DB.DAC.CreateConnection(Db.ConnectionString))
            {
                con.Open();
                // Once Transaction is set, DealUser and Deal_Manager write inside it. The rollback
                // below undoes both the user and the manager row.
                manager.Transaction = con.BeginTransaction();
                Assert.True(manager.DealUser(NewUser("bob", "pw", "E2")));
                Assert.True(manager.Deal_Manager(NewManager("bob", "D1")));
                manager.Transaction.Rollback();
                Assert.False(Utility.HasUser("bob"));

                manager.Transaction = con.BeginTransaction();
                // This time the transaction is committed, so the manager row stays.
                Assert.True(manager.Deal_Manager(NewManager("amy", "D1")));
                manager.Transaction.Commit();
            }
            Assert.Single(Utility.GetManagerDataByUserName("amy").Tables[ManagerData.MANAGER_TABLENAME].Rows);
            Assert.Empty(Utility.GetManagerDataByUserName("bob").Tables[ManagerData.MANAGER_TABLENAME].Rows);

            amy = Utility.GetUserDataByUsername("amy");
            amy.Tables[UserData.USER_TABLENAME].Rows[0].Delete();
            Assert.True(manager.DealUser(amy));
            Assert.False(Utility.HasUser("amy"));
        }
    }
}
