/*
 * Tests saving employees through a Manager and through DataManager, linking them to roles, and
 * reading them back through Utility lookups and Department and Role objects. Before every test the
 * constructor empties the tables and stores a two-level department tree, one role and a link that
 * places that role in the child department. Helpers either write rows straight into the database
 * with SQL (users, managers, employees already in the role) or build typed DataSets that the code
 * under test must save itself. An employee reaches a department only through a role held there, so
 * every department lookup in these tests goes employee, role link, department role, department.
 */
using System;
using System.Data;
using SYVIZA.DB;
using SYVIZA.Permission;
using Xunit;

namespace Security.Tests
{
    /// <summary>Employees: saved by a manager and by DataManager, put into roles, read back.</summary>
    public class EmployeeTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this setup runs before every test and no
        /// test sees rows left by another.
        /// </summary>
        public EmployeeTests()
        {
            Db.Reset("T_E_Sys_Manager", "T_E_Sys_User", "T_E_Sys_Role_Employee", "T_E_Sys_Dept_Role",
                     "T_E_Sys_Role", "T_E_Sys_Employee", "T_E_Sys_Department");
            // D1 is the top node with WBS 001; D2's parent WBS 001 points at it, so D2 is D1's
            // child and whole-subtree lookups on D1 reach employees of D2.
            Db.Execute("INSERT INTO T_E_Sys_Department (DeptID, DT_WBS, DT_PWBS, DeptCode, DeptName, DeptType, DeptFlag, DeptState, IsDel) VALUES ('D1', '001', '', 'C1', 'Head Office', 0, 0, 0, 0)");
            Db.Execute("INSERT INTO T_E_Sys_Department (DeptID, DT_WBS, DT_PWBS, DeptCode, DeptName, DeptType, DeptFlag, DeptState, IsDel) VALUES ('D2', '001001', '001', 'C2', 'Sales', 0, 0, 0, 0)");
            // R1 is placed in D2 only, so an employee in R1 belongs directly to D2 and to D1 only
            // through the tree.
            Db.Execute("INSERT INTO T_E_Sys_Role (RoleID, RoleName, RoleState) VALUES ('R1', 'Seller', 0)");
            Db.Execute("INSERT INTO T_E_Sys_Dept_Role (DeptRoleID, RoleID, DeptID) VALUES ('DR1', 'R1', 'D2')");
        }

        /// <summary>
        /// Stores a manager whose user row points at employee E0, which no test stores; the manager
        /// sits on D1 and canCreateUser is 0 or 1, the one setting the tests vary.
        /// </summary>
        private static Manager StoreManager(string name, int canCreateUser)
        {
            // The user row goes in before the manager row that names it.
            StoreUser(name, "E0");
            Db.Execute("INSERT INTO T_E_Sys_Manager (UserName, DeptID, CanDealSonDept, CanCreateUser, CanCreateDept, CanCreateGroup, CanCreateManager) " +
                       "VALUES ('" + name + "', 'D1', 0, " + canCreateUser + ", 0, 0, 0)");
            return new Manager(name);
        }

        private static void StoreUser(string name, string employeeID)
        {
            Db.Execute("INSERT INTO T_E_Sys_User (UserName, LoginPass, EmployeeID, isOnline, ISLock, RePass, ISDefault, LoginType, CanMultiLogin) " +
                       "VALUES ('" + name + "', 'pw', '" + employeeID + "', 0, 0, 0, 0, 0, 0)");
        }

        /// <summary>
        /// Builds an unsaved row in Added state; the 5000-character picture checks that long values
        /// come back whole, and isDel 1 gives the deleted variant.
        /// </summary>
        private static EmployeeData NewEmployee(string id, string name, int isDel)
        {
            EmployeeData data = new EmployeeData();
            DataRow row = data.Tables[EmployeeData.EMPLOYEE_TABLENAME].NewRow();
            row[EmployeeData.EMPLOYEEID] = id;
            row[EmployeeData.EMPLOYEENAME] = name;
            row[EmployeeData.BIRTHDAY] = new DateTime(1990, 5, 6);
            row[EmployeeData.PICTURE] = new string('p', 5000);
            row[EmployeeData.ISDEL] = isDel;
            data.Tables[EmployeeData.EMPLOYEE_TABLENAME].Rows.Add(row);
            return data;
        }

        /// <summary>
        /// Rows.Add takes values by column position, so this order must follow the table's column
        /// order; the last value is the link type, always 0 here.
        /// </summary>
        private static Role_Employee_Data InRole(string id, string roleID, string employeeID)
        {
            Role_Employee_Data data = new Role_Employee_Data();
            data.Tables[Role_Employee_Data.ROLE_EMPLOYEE_TABLENAME].Rows.Add(employeeID, id, roleID, 0);
            return data;
        }

        /// <summary>
        /// Puts the employee straight into R1, and so into D2, bypassing the code under test.
        /// </summary>
        private static void StoreEmployee(string id, string name, int isDel)
        {
            Db.Execute("INSERT INTO T_E_Sys_Employee (EmployeeID, EmployeeName, IsDel) VALUES ('" + id + "', '" + name + "', " + isDel + ")");
            Db.Execute("INSERT INTO T_E_Sys_Role_Employee (RoleEmployeeID, RoleID, EmployeeID, RoleEmployeeType) VALUES ('RE" + id + "', 'R1', '" + id + "', 0)");
        }

        /// <summary>
        /// Wraps the first row of the lookup, so it fails when the department is not stored.
        /// </summary>
        private static Department Dept(string id)
        {
            return new Department(Utility.GetDeptDataByDeptID(id).Tables[0].Rows[0]);
        }

        private static Role Seller()
        {
            return new Role(Utility.GetRoleDataByRoleID("R1").Tables[0].Rows[0]);
        }

        private static int Rows(DataSet data)
        {
            return data.Tables[0].Rows.Count;
        }

        /// <summary>The employee names of the first table, in order, joined by commas.</summary>
        private static string Names(DataSet data)
        {
            // An empty filter keeps every row and the sort puts names in alphabetical order
            // whatever order the query returned; no rows give an empty string, which the tests use
            // for none found.
            DataRow[] rows = data.Tables[0].Select("", "EmployeeName");
            return string.Join(",", Array.ConvertAll(rows, r => r["EmployeeName"].ToString()));
        }

        [Fact]
        public void ManagerAddsEmployeeIntoADepartmentsRoleFindsAndRemovesThem()
        {
            Manager boss = StoreManager("boss", 1);

            // The employee is saved first and then linked to R1; before the link no department
            // lookup can find it.
            Assert.True(boss.DealEmployee(NewEmployee("E1", "Amy", 0)));
            Assert.True(boss.Deal_Role_Employee(InRole("RE1", "R1", "E1")));
            // D1's GetAllEmployee covers its subtree, so it finds an employee whose role sits in
            // the child D2.
            Assert.Equal("Amy", Names(Dept("D1").GetAllEmployee()));
            Assert.Equal("Amy", Names(Seller().GetEmployee()));

            // A row read back starts Unchanged; changing the name makes it Modified, so the save
            // updates the stored employee.
            EmployeeData amy = Utility.GetEmpDataByEmpID("E1");
            amy.Tables[0].Rows[0][EmployeeData.EMPLOYEENAME] = "Amy Wong";
            Assert.True(boss.DealEmployee(amy));
            Assert.Equal("Amy Wong", Names(Dept("D2").GetEmployee()));

            amy = Utility.GetEmpDataByEmpID("E1");
            // Saving with ISDEL set to 1 removes the employee, so GetAllEmpData no longer returns
            // it.
            amy.Tables[0].Rows[0][EmployeeData.ISDEL] = 1;
            Assert.True(boss.DealEmployee(amy));
            Assert.Equal("", Names(Utility.GetAllEmpData()));

            Assert.True(boss.DealEmployee(NewEmployee("E2", "Bob", 0)));
            EmployeeData bob = Utility.GetEmpDataByEmpID("E2");
            // A row marked Deleted by DataRow.Delete is a second way to remove an employee through
            // the same call.
            bob.Tables[0].Rows[0].Delete();
            Assert.True(boss.DealEmployee(bob));
            Assert.Equal(0, Rows(Utility.GetEmpDataByEmpID("E2")));
        }

        [Fact]
        public void EmployeeInADepartmentsRoleIsFoundByEveryLookup()
        {
            StoreEmployee("E1", "Amy", 0);

            // D1 gives nothing here because GetEmpDataByDeptID looks only at the department
            // itself, unlike GetAllEmployeeDataByDeptId and GetAllEmployee, which take in child
            // departments.
            Assert.Equal("Amy", Names(Utility.GetEmpDataByDeptID("D2")));
            Assert.Equal("", Names(Utility.GetEmpDataByDeptID("D1")));
            Assert.Equal("Amy", Names(Utility.GetEmpDataByRoleID("R1")));
            Assert.Equal("Amy", Names(Utility.GetAllEmployeeDataByDeptId("D2")));
            Assert.Equal("Amy", Names(Utility.GetFullEmployeeData()));
            Assert.Equal("E1", Utility.GetRoleEmployeeDataByRoleId("R1").Tables[0].Rows[0]["EmployeeID"]);
            // The role lookup by employee also carries the name of the department holding the
            // role.
            Assert.Equal("Sales", Utility.GetRoleDataByEmpID("E1").Tables[0].Rows[0]["DeptName"]);
            Assert.Equal("", Names(Dept("D1").GetEmployee()));
        }

        [Fact]
        public void ManagerInsideACallersTransactionRemovesEmployeeAndUsersOnlyOnCommit()
        {
            StoreEmployee("E1", "Amy", 0);
            StoreUser("amy", "E1");
            Manager boss = StoreManager("boss", 1);
            EmployeeData amy = Utility.GetEmpDataByEmpID("E1");
            amy.Tables[0].Rows[0][EmployeeData.ISDEL] = 1;

            // Assigning Transaction makes the manager do its work on this caller's connection
            // instead of opening its own.
            using (IDbConnection con = DAC.CreateConnection(Db.ConnectionString))
            {
                con.Open();
                boss.Transaction = con.BeginTransaction();
                // A copy is passed so that whatever the first, rolled-back call does to row states
                // leaves the original still edited for the second attempt.
                Assert.True(boss.DealEmployee(amy.Copy() as EmployeeData));
                // Rollback undoes both the employee's removal and the deletion of its user.
                boss.Transaction.Rollback();
                Assert.True(Utility.HasUser("amy"));
                Assert.Equal(1, Rows(Utility.GetAllEmpData()));

                boss.Transaction = con.BeginTransaction();
                Assert.True(boss.DealEmployee(amy));
                boss.Transaction.Commit();
            }
            // Read after the connection is disposed, so only committed changes are visible.
            Assert.False(Utility.HasUser("amy"));
            Assert.Equal(0, Rows(Utility.GetAllEmpData()));

            // The committed transaction is no longer used: the next save has its own.
            Assert.True(boss.DealEmployee(NewEmployee("E2", "Bob", 0)));
            Assert.Equal(1, Rows(Utility.GetAllEmpData()));
        }

        [Fact]
        public void EmployeeSavedAsDeletedIsRemovedWithTheirUsersUnlessTheManagerMayNotDealUsers()
        {
            StoreEmployee("E1", "Amy", 0);
            StoreUser("amy", "E1");
            StoreUser("amy2", "E1");

            // clerk has CanCreateUser 0 and boss has 1; that flag alone decides which of them may
            // remove the employee together with its users.
            Manager clerk = StoreManager("clerk", 0);
            Manager boss = StoreManager("boss", 1);
            // The returned check is run right after the refused save below.
            Action noConnectionLeftOpen = Db.TwoConnectionPool();

            EmployeeData amy = Utility.GetEmpDataByEmpID("E1");
            amy.Tables[0].Rows[0][EmployeeData.ISDEL] = 1;
            // The save is refused as a whole: the employee stays and its users stay too.
            Assert.False(clerk.DealEmployee(amy));
            noConnectionLeftOpen();
            Assert.Equal(1, Rows(Utility.GetAllEmpData()));
            Assert.True(Utility.HasUser("amy"));

            // The same removal in a batch whose other row is refused keeps the users as well.
            amy = Utility.GetEmpDataByEmpID("E1");
            amy.Tables[0].Rows[0][EmployeeData.ISDEL] = 1;
            // The merged second row has a 101-character name, which the save refuses; because the
            // whole batch fails, the first row's removal and its user deletions do not happen
            // either.
            amy.Merge(NewEmployee("E2", new string('n', 101), 0));
            Assert.False(boss.DealEmployee(amy));
            Assert.Equal(1, Rows(Utility.GetAllEmpData()));
            Assert.True(Utility.HasUser("amy2"));

            amy = Utility.GetEmpDataByEmpID("E1");
            amy.Tables[0].Rows[0][EmployeeData.ISDEL] = 1;
            // Both users of the employee are removed, not just the first.
            Assert.True(boss.DealEmployee(amy));
            Assert.Equal(0, Rows(Utility.GetAllEmpData()));
            Assert.Equal(0, Rows(Utility.GetUserDataByEmpID("E1")));
        }

        [Fact]
        public void GetEmpDataMatchesRoleAndDepartmentNamesByPart()
        {
            StoreEmployee("E1", "Amy", 0);
            // The first argument is matched against role names and the second against department
            // names, by part and ignoring case: ell lies in Seller and ale in Sales.
            Assert.Equal("Amy", Names(Utility.GetEmpData("ell", "ale")));
            Assert.Equal("Amy", Names(Utility.GetEmpData("ELL", "sAL")));
            // Empty strings match every role and department.
            Assert.Equal("Amy", Names(Utility.GetEmpData("", "")));
            // Head Office is D1, but the role sits in D2 and this lookup does not climb the tree,
            // so nothing is found.
            Assert.Equal("", Names(Utility.GetEmpData("ell", "Head")));
        }

        [Fact]
        public void NormalAndDeletedVariantsSplitOnIsDel()
        {
            StoreEmployee("E1", "Amy", 0);
            // A deleted employee still holds the R1 link, so it shows in the plain lookups and
            // only the _Normal and _Del variants split on IsDel 0 and 1.
            StoreEmployee("E2", "Bob", 1);

            Assert.Equal("Amy,Bob", Names(Dept("D2").GetEmployee()));
            Assert.Equal("Amy", Names(Dept("D2").GetEmployee_Normal()));
            Assert.Equal("Bob", Names(Dept("D2").GetEmployee_Del()));
            Assert.Equal("Amy", Names(Dept("D1").GetAllEmployee_Normal()));
            Assert.Equal("Bob", Names(Dept("D1").GetAllEmployee_Del()));
            Assert.Equal("Amy", Names(Seller().GetEmployee_Normal()));
            Assert.Equal("Bob", Names(Seller().GetEmployee_Del()));
        }

        [Fact]
        public void UserManageAnswersByUserNameAndNullForAnEmptyOne()
        {
            StoreEmployee("E1", "Amy", 0);
            StoreUser("amy", "E1");
            IpkpmUserManage users = FenbevoPurviewManageInterfaceHelper.GetFenbevoUserManageInterface();

            // An empty or null user name gives null, not an empty DataSet.
            Assert.Null(users.GetDeptRoleDataByUserName(""));
            Assert.Null(users.GeteEmployeeDataByUserName(null));
            // The user amy points at E1, whose only role is R1, so the role name comes back as
            // Seller.
            Assert.Equal("Seller", users.GetDeptRoleDataByUserName("amy").Tables[0].Rows[0]["RoleName"]);
            Assert.Equal("Amy", users.GeteEmployeeDataByUserName("amy").Tables[0].Rows[0]["EmployeeName"]);
        }

        [Fact]
        public void DataManagerSavesEmployeesAndRolesAloneAndInsideACallersTransaction()
        {
            // With no Transaction set, each DataManager call saves on its own.
            DataManager manager = new DataManager();
            Assert.True(manager.DealEmployee(NewEmployee("E1", "Amy", 0)));
            EmployeeData amy = manager.GetFullEmployeeData();
            // The whole 5000-character picture is stored and read back.
            Assert.Equal(new string('p', 5000), amy.Tables[0].Rows[0][EmployeeData.PICTURE]);
            amy.Tables[0].Rows[0][EmployeeData.PICTURE] = "q";
            Assert.True(manager.DealEmployee(amy));
            Assert.Equal("q", Utility.GetEmpDataByEmpID("E1").Tables[0].Rows[0][EmployeeData.PICTURE]);

            using (IDbConnection con = DAC.CreateConnection(Db.ConnectionString))
            {
                con.Open();
                manager.Transaction = con.BeginTransaction();
                Assert.True(manager.DealEmployee(NewEmployee("E2", "Bob", 0)));
                Assert.True(manager.Deal_Role_Employee(InRole("RE2", "R1", "E2")));
                // Rolling back drops both the new employee and its role link, so later only one
                // employee remains.
                manager.Transaction.Rollback();

                manager.Transaction = con.BeginTransaction();
                // A link saved in a committed transaction stays, even though the earlier work on
                // the same connection was rolled back.
                Assert.True(manager.Deal_Role_Employee(InRole("RE1", "R1", "E1")));
                manager.Transaction.Commit();
            }
            Assert.Equal(1, Rows(Utility.GetFullEmployeeData()));
            Assert.Equal("E1", Utility.GetRoleEmployeeDataByRoleId("R1").Tables[0].Rows[0]["EmployeeID"]);

            StoreUser("amy", "E1");
            amy = Utility.GetEmpDataByEmpID("E1");
            amy.Tables[0].Rows[0][EmployeeData.ISDEL] = 1;
            amy.Merge(NewEmployee("E2", new string('n', 101), 0));
            // As with a manager, a refused row in the batch keeps the other row's removal, and its
            // user deletion, from happening.
            Assert.False(manager.DealEmployee(amy));
            Assert.True(Utility.HasUser("amy"));

            amy = Utility.GetEmpDataByEmpID("E1");
            amy.Tables[0].Rows[0][EmployeeData.ISDEL] = 1;
            Assert.True(manager.DealEmployee(amy));
            Assert.Equal(0, Rows(Utility.GetAllEmpData()));
            Assert.False(Utility.HasUser("amy"));

            Assert.True(manager.DealEmployee(NewEmployee("E2", "Bob", 0)));
            EmployeeData bob = Utility.GetEmpDataByEmpID("E2");
            // DataRow.Delete works as a removal through DataManager as well.
            bob.Tables[0].Rows[0].Delete();
            Assert.True(manager.DealEmployee(bob));
            Assert.Equal(0, Rows(Utility.GetEmpDataByEmpID("E2")));
        }
    }
}
