/*
 * Checks department, role, headship and department-role records saved through a Manager or a
 * DataManager and read back through Utility. Each test starts from reset tables. Helpers either
 * store rows directly with SQL or build them in the typed datasets, and the assertions then query
 * the tables. Manager saves are expected to honour the stored manager's CanCreateDept flag and to
 * write nothing when asked to remove a department that still has a child or a role, or a role that
 * still has employees. Department WBS codes grow by three digits per level, and DataManager saves
 * join a transaction the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SYVIZA.DB;
using SYVIZA.Permission;
using Xunit;

namespace Security.Tests
{
    public class DepartmentTests
    {
        public DepartmentTests()
        {
            Db.Reset("T_E_Sys_Department", "T_E_Sys_Role", "T_E_Sys_Dept_Role", "T_E_Sys_Headship",
                     "T_E_Sys_Rolelimit", "T_E_Sys_DeptLimit", "T_E_Sys_Role_Employee",
                     "T_E_Sys_Manager", "T_E_Sys_User", "T_E_Sys_Employee");
        }

        /// <summary>
        /// Stores the user and the manager boss in D0. Only CanCreateDept varies between calls, so
        /// a refused save can be traced to that flag.
        /// </summary>
        private static Manager StoredManager(bool canCreateDept)
        {
            Db.Execute("INSERT INTO T_E_Sys_User (UserName, LoginPass, isOnline, ISLock) VALUES ('boss', 'pw', 0, 0)");
            Db.Execute("INSERT INTO T_E_Sys_Manager (UserName, DeptID, CanDealSonDept, CanCreateUser, CanCreateDept, " +
                       "CanCreateGroup, CanCreateManager, Impower_Group, ImPower_User) VALUES ('boss', 'D0', 0, 0, " +
                       (canCreateDept ? 1 : 0) + ", 1, 0, 0, 0)");
            return new Manager("boss");
        }

        /// <summary>
        /// Fills every column the saves need, with the same type and zero flags that StoreDept
        /// writes.
        /// </summary>
        private static DataRow AddDept(DepartmentData data, string id, string wbs, string pwbs, string name)
        {
            DataTable table = data.Tables["T_E_Sys_Department"];
            DataRow row = table.NewRow();
            row["DeptID"] = id;
            row["DT_WBS"] = wbs;
            row["DT_PWBS"] = pwbs;
            row["DeptName"] = name;
            row["DeptType"] = 1;
            row["DeptFlag"] = 0;
            row["DeptState"] = 0;
            row["IsDel"] = 0;
            table.Rows.Add(row);
            return row;
        }

        private static DepartmentData Depts(params string[][] rows)
        {
            DepartmentData data = new DepartmentData();
            foreach (string[] r in rows)
                AddDept(data, r[0], r[1], r[2], r[3]);
            return data;
        }

        /// <summary>
        /// The values are spliced into the SQL, so ids and names passed here must not contain
        /// quotes.
        /// </summary>
        private static void StoreDept(string id, string wbs, string pwbs, string name)
        {
            Db.Execute("INSERT INTO T_E_Sys_Department (DeptID, DT_WBS, DT_PWBS, DeptName, DeptType, DeptFlag, DeptState, IsDel) " +
                       "VALUES ('" + id + "', '" + wbs + "', '" + pwbs + "', '" + name + "', 1, 0, 0, 0)");
        }

        private static void StoreRole(string roleId, string deptId)
        {
            // The link row's id is "L" plus the role id, so R1 is linked as L1.
            Db.Execute("INSERT INTO T_E_Sys_Role (RoleID, RoleName, RoleState) VALUES ('" + roleId + "', 'Role " + roleId + "', 0)");
            Db.Execute("INSERT INTO T_E_Sys_Dept_Role (DeptRoleID, RoleID, DeptID) VALUES ('L" + roleId + "', '" + roleId + "', '" + deptId + "')");
        }

        private static int Count(string sql)
        {
            // The argument follows FROM, so it may carry a WHERE clause.
            return Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM " + sql));
        }

        private static object[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column]).ToArray();
        }

        private static object[] Values(string sql)
        {
            // Returns the first column of the first result set.
            return Column(DAC.ExecuteDataset(Db.ConnectionString, CommandType.Text, sql).Tables[0], 0);
        }

        private static object[] Column(DataTable table, int column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column]).ToArray();
        }

        [Fact]
        public void ManagerAddsDepartmentAndLinkedRoleReadsThemBackAndRemovesThem()
        {
            Manager manager = StoredManager(true);
            // With no departments stored, the first top-level WBS is asked for under the root code
            // "0".
            string wbs = Utility.GetSonDepartmentWBS("0");
            Assert.True(manager.DealDepartment(Depts(new[] { "D1", wbs, "0", "Sales" })));

            RoleData roles = new RoleData();
            // The values are positional: the first column gets "notes", then the role id, name and
            // state.
            roles.Tables["T_E_Sys_Role"].Rows.Add("notes", "R1", "Clerk", 0);
            Assert.True(manager.DealRole(roles));
            HeadshipData headships = new HeadshipData();
            headships.Tables["T_E_Sys_Headship"].Rows.Add("H1", "Head");
            Assert.True(manager.Deal_Headship_Data(headships));
            Department_Role_Data links = new Department_Role_Data();
            // Links D1 to R1 with headship H1, as link L1.
            links.Tables["T_E_Sys_Dept_Role"].Rows.Add("D1", "L1", "", "R1", "H1");
            Assert.True(manager.Deal_Department_Role(links));

            DepartmentData stored = Utility.GetDeptDataByDeptID("D1");
            Assert.Equal("Sales", stored.Tables["T_E_Sys_Department"].Rows[0]["DeptName"]);
            Assert.Equal(new object[] { "D1" }, Column(Utility.GetDeptDataByRoleID("R1").Tables[0], "DeptID"));
            Assert.Equal(new object[] { "H1" }, Column(Utility.GetDeptRoleByDeptID("D1").Tables[0], "HeadshipID"));
            Assert.Equal(new object[] { "Head" }, Column(Utility.GetAllHeadshipData().Tables[0], "HeadshipName"));
            Department department = new Department(stored.Tables["T_E_Sys_Department"].Rows[0]);
            Assert.Equal(new object[] { "Clerk" }, Column(department.GetRole().Tables[0], "RoleName"));
            Assert.Equal("D1", new Role(roles.Tables["T_E_Sys_Role"].Rows[0]).Departmnet.DepartmentID);
            Assert.Equal("Sales", FenbevoPurviewFacade.GetDepartmentByRoleID("R1").Name);

            // Removing the link is expected to leave the role with no department id.
            links.Tables["T_E_Sys_Dept_Role"].Rows[0].Delete();
            Assert.True(manager.Deal_Department_Role(links));
            Assert.Null(new Role(roles.Tables["T_E_Sys_Role"].Rows[0]).Departmnet.DepartmentID);
            roles.Tables["T_E_Sys_Role"].Rows[0].Delete();
            Assert.True(manager.DealRole(roles));
            // The department is marked with IsDel rather than deleted as a row, and both the tree
            // and the full role list then come back empty.
            stored.Tables["T_E_Sys_Department"].Rows[0]["IsDel"] = 1;
            Assert.True(manager.DealDepartment(stored));

            Assert.Equal(0, Utility.GetDeptTree().Tables[0].Rows.Count);
            Assert.Equal(0, Utility.GetFullRoleData().Tables[0].Rows.Count);
            Assert.Equal(0, Count("T_E_Sys_Dept_Role"));
        }

        [Fact]
        public void DepartmentTreeAddedThroughManagerComesBackInWbsOrder()
        {
            Manager manager = StoredManager(true);
            // A top-level department's parent entry maps to the root code "0".
            var wbsOf = new Dictionary<string, string> { { "", "0" } };
            // id, parent id: each department is numbered under its parent from what is stored so far.
            foreach (string[] d in new[] { new[] { "A", "" }, new[] { "B", "A" }, new[] { "C", "B" },
                                           new[] { "D", "B" }, new[] { "E", "A" }, new[] { "F", "" } })
            {
                // Each WBS is computed after the earlier departments are stored: A 001, B 001001,
                // C 001001001, D 001001002, E 001002, F 002.
                wbsOf[d[0]] = Utility.GetSonDepartmentWBS(wbsOf[d[1]]);
                Assert.True(manager.DealDepartment(Depts(new[] { d[0], wbsOf[d[0]], wbsOf[d[1]], "Dept " + d[0] })));
            }

            DataTable tree = Utility.GetDeptTree().Tables[0];
            // The expected order is shallower levels first, then by WBS within a level: A and F at
            // three digits, B and E at six, C and D at nine.
            Assert.Equal(new object[] { "A", "F", "B", "E", "C", "D" }, Column(tree, "DeptId"));
            // No WBS code is handed out twice.
            Assert.Equal(tree.Rows.Count, Column(tree, "DT_WBS").Distinct().Count());
        }

        [Fact]
        public void GetSonDepartmentWbsNumbersTheNextChildAtEachLevel()
        {
            StoreDept("A", "001", "0", "a");
            StoreDept("B", "002", "0", "b");
            StoreDept("A1", "001001", "001", "a1");
            StoreDept("A2", "001002", "001", "a2");
            StoreDept("A11", "001001001", "001001", "a11");

            // The next code is one past the highest sibling: 002 gives 003, 001002 gives 001003,
            // and 001001001 gives 001001002.
            Assert.Equal("003", Utility.GetSonDepartmentWBS("0"));
            Assert.Equal("001003", Utility.GetSonDepartmentWBS("001"));
            Assert.Equal("001001002", Utility.GetSonDepartmentWBS("001001"));
        }

        [Fact]
        public void DealDepartmentRefusesToRemoveADepartmentWithAChildOrARoleAndWritesNothing()
        {
            Manager manager = StoredManager(true);
            // The action returned by Db.TwoConnectionPool is called after each refused save.
            Action noConnectionLeftOpen = Db.TwoConnectionPool();
            // The parent's ID is not its WBS: its children are found by WBS.
            StoreDept("PARENT", "001", "0", "Parent");
            StoreDept("CHILD", "001001", "001", "Child");
            StoreDept("ROLES", "002", "0", "Has roles");
            StoreRole("R1", "ROLES");

            foreach (string id in new[] { "PARENT", "ROLES" })
            {
                DepartmentData data = Utility.GetDeptDataByDeptID(id);
                data.Tables["T_E_Sys_Department"].Rows[0]["IsDel"] = 1;
                // Each batch also adds NEW, so the refusal must cover the whole batch: neither the
                // IsDel flag nor the NEW row may reach the table.
                AddDept(data, "NEW", "003", "0", "New");
                Assert.False(manager.DealDepartment(data));
                noConnectionLeftOpen();
            }

            Assert.Equal(0, Count("T_E_Sys_Department WHERE IsDel = 1 OR DeptID = 'NEW'"));
        }

        [Fact]
        public void DealDepartmentDeletesARowTheCallerDeleted()
        {
            Manager manager = StoredManager(true);
            StoreDept("D1", "001", "0", "Gone");
            DepartmentData data = Utility.GetDeptDataByDeptID("D1");
            // A row deleted in the dataset removes the stored record outright, unlike setting
            // IsDel.
            data.Tables["T_E_Sys_Department"].Rows[0].Delete();

            Assert.True(manager.DealDepartment(data));
            Assert.Equal(0, Count("T_E_Sys_Department"));
        }

        [Fact]
        public void DealRoleRefusesToRemoveARoleWithEmployeesAndLeavesTheCallersRowDeleted()
        {
            Manager manager = StoredManager(true);
            Action noConnectionLeftOpen = Db.TwoConnectionPool();
            StoreRole("R1", "D1");
            // The employee link is what makes R1 a role that DealRole must not remove.
            Db.Execute("INSERT INTO T_E_Sys_Employee (EmployeeID, EmployeeName, IsDel) VALUES ('EMP', 'Amy', 0)");
            Db.Execute("INSERT INTO T_E_Sys_Role_Employee (RoleEmployeeID, RoleID, EmployeeID, RoleEmployeeType) VALUES ('E1', 'R1', 'EMP', 0)");
            RoleData roles = Utility.GetRoleDataByRoleID("R1");
            roles.Tables["T_E_Sys_Role"].Rows[0].Delete();

            Assert.False(manager.DealRole(roles));
            noConnectionLeftOpen();
            // The refused save leaves the caller's row in the Deleted state instead of restoring
            // it, and the stored role stays.
            Assert.Equal(DataRowState.Deleted, roles.Tables["T_E_Sys_Role"].Rows[0].RowState);
            Assert.Equal(1, Count("T_E_Sys_Role"));
        }

        [Fact]
        public void ManagerWithoutCanCreateDeptIsRefusedAndNothingIsWritten()
        {
            Manager manager = StoredManager(false);
            Assert.False(manager.DealDepartment(Depts(new[] { "D1", "001", "0", "Sales" })));
            Assert.Equal(0, Count("T_E_Sys_Department"));
        }

        [Fact]
        public void DeletePartyDepartmentItemRemovesItsRolesLinksAndLimitsAndMarksItDeleted()
        {
            StoreDept("D1", "001", "0", "Gone");
            StoreDept("D2", "002", "0", "Kept");
            StoreRole("R1", "D1");
            StoreRole("R2", "D2");
            foreach (string n in new[] { "1", "2" })
            {
                // Each pass gives R1 on D1, or R2 on D2, a role limit, a department limit on node
                // N1 and an employee link. The D2 rows show what must survive.
                Db.Execute("INSERT INTO T_E_Sys_Rolelimit (RoleFunctionID, RoleID, FunNo, FunLimit, DeptLimit, IsDealOwen) VALUES ('F" + n + "', 'R" + n + "', 'N1', '1000000000', 0, 0)");
                Db.Execute("INSERT INTO T_E_Sys_DeptLimit (TreeNo, DeptID, Limit) VALUES ('N1', 'D" + n + "', '1')");
                Db.Execute("INSERT INTO T_E_Sys_Role_Employee (RoleEmployeeID, RoleID, EmployeeID, RoleEmployeeType) VALUES ('E" + n + "', 'R" + n + "', 'EMP', 0)");
            }

            // D1 itself stays, with IsDel set to 1. Its role R1, R1's rows in the three role
            // tables and D1's department limit are removed, while R2 and D2 keep theirs.
            Assert.True(Utility.DeletePartyDepartmentItem("D1"));

            Assert.Equal(1, Convert.ToInt32(Db.Scalar("SELECT IsDel FROM T_E_Sys_Department WHERE DeptID = 'D1'")));
            Assert.Equal(new object[] { "R2" }, Column(Utility.GetFullRoleData().Tables[0], "RoleID"));
            foreach (string table in new[] { "T_E_Sys_Dept_Role", "T_E_Sys_Rolelimit", "T_E_Sys_Role_Employee" })
                Assert.Equal(new object[] { "R2" }, Values("SELECT RoleID FROM " + table));
            Assert.Equal(new object[] { "D2" }, Values("SELECT DeptID FROM T_E_Sys_DeptLimit"));
        }

        [Fact]
        public void DataManagerSaveInsideATransactionTheCallerRollsBackLeavesNothing()
        {
            IDbConnection conn = DAC.CreateConnection(Db.ConnectionString);
            conn.Open();
            IDbTransaction tran = conn.BeginTransaction();
            // Setting Transaction makes the saves run inside the caller's transaction, so a count
            // through that same transaction sees the uncommitted link.
            DataManager manager = new DataManager { Transaction = tran };
            RoleData roles = new RoleData();
            roles.Tables["T_E_Sys_Role"].Rows.Add("", "R1", "Clerk", 0);
            Department_Role_Data links = new Department_Role_Data();
            links.Tables["T_E_Sys_Dept_Role"].Rows.Add("D1", "L1", "", "R1", "");

            Assert.True(manager.Deal_Department(Depts(new[] { "D1", "001", "0", "Sales" })));
            Assert.True(manager.Deal_Role(roles));
            Assert.True(manager.Deal_Dept_Role(links));
            Assert.Equal(1, Convert.ToInt32(DAC.ExecuteScalar(tran, CommandType.Text, "SELECT COUNT(*) FROM T_E_Sys_Dept_Role")));
            // Rolling back undoes all three saves.
            tran.Rollback();
            conn.Close();

            Assert.Equal(0, Count("T_E_Sys_Department") + Count("T_E_Sys_Role") + Count("T_E_Sys_Dept_Role"));
        }

        [Fact]
        public void DataManagerSavesInACallerTransactionItCommitsAndAloneAfterwards()
        {
            IDbConnection conn = DAC.CreateConnection(Db.ConnectionString);
            conn.Open();
            IDbTransaction tran = conn.BeginTransaction();
            DataManager manager = new DataManager { Transaction = tran };
            Assert.True(manager.Deal_Department(Depts(new[] { "D1", "001", "0", "Sales" })));
            tran.Commit();
            conn.Close();

            // After the caller's transaction is committed and its connection closed, the same
            // manager is expected to save on its own.
            Assert.True(manager.Deal_Department(Depts(new[] { "D2", "002", "0", "Works" })));
            Assert.Equal(2, Count("T_E_Sys_Department"));
        }

        [Fact]
        public void DataManagerWithoutAutoBuildUpdatesAndDeletesDepartments()
        {
            StoreDept("D1", "001", "0", "Old name");
            StoreDept("D2", "002", "0", "Gone");
            DepartmentData data = Utility.GetAllDepartment();
            // Rows.Find relies on the returned table having DeptID as its primary key.
            DataRow changed = data.Tables[0].Rows.Find("D1");
            changed["DeptName"] = "New name";
            changed["IsDel"] = 1;
            data.Tables[0].Rows.Find("D2").Delete();

            // With AutoBuild off, the manager must still send both the modified row and the
            // deleted one. D1 keeps its row with the new name and IsDel set to 1, and D2 is gone.
            Assert.True(new DataManager { AutoBuild = false }.Deal_Department(data));

            Assert.Equal("New name", Db.Scalar("SELECT DeptName FROM T_E_Sys_Department WHERE DeptID = 'D1' AND IsDel = 1"));
            Assert.Equal(1, Count("T_E_Sys_Department"));
        }
    }
}
