/*
 * Covers how role permissions in T_E_Sys_Rolelimit are written, read and removed through the
 * purview interface, the static facade, Utility, Manager and DataManager. The constructor clears
 * the role, department, function-node, manager and limit tables, then stores roles R1 and R2 and
 * function nodes F1 and F2 on site W1 and F3 on site W2. Limit writes limit rows directly and
 * Stored and Count read the table back, so each test writes through one API and checks the raw
 * rows. A permission row is told apart by its function node, role and DeptLimit together. FunLimit
 * is a ten-character string of 0 and 1 flags.
 */
using System;
using System.Data;
using SYVIZA.Permission;
using Xunit;

namespace Security.Tests
{
    public class RolePermissionTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this interface and the constructor's
        /// reset are fresh each time.
        /// </summary>
        private readonly IpkpmPurviewManage purview = FenbevoPurviewManageInterfaceHelper.GetFenbevoPurviewManageInterface();

        public RolePermissionTests()
        {
            Db.Reset("T_E_Sys_Rolelimit", "T_E_Sys_Dept_Role", "T_E_Sys_Role", "T_E_Sys_Department",
                "T_E_Sys_FunNode", "T_E_Sys_Manager");
            Db.Execute("INSERT INTO T_E_Sys_Role (RoleID, RoleName, RoleState, RoleNotes) VALUES ('R1', 'clerk', 0, '')");
            Db.Execute("INSERT INTO T_E_Sys_Role (RoleID, RoleName, RoleState, RoleNotes) VALUES ('R2', 'auditor', 0, '')");
            // The WBS codes 001 to 003 are the keys that Utility.GetRoleFunction's tb1 table is
            // searched by below.
            Node("F1", "001", "W1");
            Node("F2", "002", "W1");
            Node("F3", "003", "W2");
        }

        private static void Node(string funNo, string wbs, string webId)
        {
            Db.Execute("INSERT INTO T_E_Sys_FunNode (FunNo, FunName, LinkState, LinkFile, DispState, DispStyle, TreeFont, TreeFontSize, " +
                "TreeStaticColor, TreeDynamicColor, Ws_WebID, OrderId, IsNavMenu, TreeNo_PWBS, TreeNo_WBS, FunType, ParamCollection) " +
                "VALUES ('" + funNo + "', 'node', 1, '', 1, 0, '', 0, '', '', '" + webId + "', 1, 1, '', '" + wbs + "', 0, '')");
        }

        private static void Limit(string id, string funNo, string roleId, string funLimit, int deptLimit, int isDealOwen)
        {
            Db.Execute("INSERT INTO T_E_Sys_Rolelimit (RoleFunctionID, FunNo, RoleID, FunLimit, DeptLimit, IsDealOwen) VALUES ('" +
                id + "', '" + funNo + "', '" + roleId + "', '" + funLimit + "', " + deptLimit + ", " + isDealOwen + ")");
        }

        /// <summary>
        /// Matches on node, role and DeptLimit. The tests expect null when no row matches, as
        /// happens after a delete.
        /// </summary>
        private static object Stored(string column, string funNo, string roleId, int deptLimit)
        {
            return Db.Scalar("SELECT " + column + " FROM T_E_Sys_Rolelimit WHERE FunNo = '" + funNo + "' AND RoleID = '" + roleId + "' AND DeptLimit = " + deptLimit);
        }

        private static int Count()
        {
            return Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM T_E_Sys_Rolelimit"));
        }

        /// <summary>
        /// Builds an in-memory role row whose second column is R1. The Role object then reads R1's
        /// stored limits.
        /// </summary>
        private static Role RoleR1()
        {
            RoleData roles = new RoleData();
            return new Role(roles.Tables[RoleData.ROLE_TABLENAME].Rows.Add("", "R1", "clerk", 0));
        }

        /// <summary>
        /// The row is added in the Added state with a fresh GUID key, role R1 and IsDealOwen 0. A
        /// Deal_Role_Limit call therefore inserts it.
        /// </summary>
        private static DataRow NewLimit(Role_Limit_Data data, string funNo, string funLimit, int deptLimit)
        {
            DataRow row = data.Tables[Role_Limit_Data.ROLE_LIMIT_TABLENAME].NewRow();
            row[Role_Limit_Data.ROLEFUNCTIONID] = Guid.NewGuid().ToString();
            row[Role_Limit_Data.FUNNO] = funNo;
            row[Role_Limit_Data.ROLEID] = "R1";
            row[Role_Limit_Data.FUNLIMIT] = funLimit;
            row[Role_Limit_Data.DEPTLIMIT] = deptLimit;
            row[Role_Limit_Data.ISDEALOWEN] = 0;
            data.Tables[Role_Limit_Data.ROLE_LIMIT_TABLENAME].Rows.Add(row);
            return row;
        }

        [Fact]
        public void PermissionIsGrantedReadChangedAndRevokedThroughTheInterface()
        {
            // The arguments are node, role, FunLimit, DeptLimit 0 and IsDealOwen 0.
            Assert.True(purview.AddPurviewItem("F1", "R1", "1100000000", 0, 0));

            string funLimit = null, isDealOwen = null;
            // Both outputs come back as strings, so IsDealOwen reads as "0" and not as a number.
            Assert.True(purview.GetPurviewItem("F1", "R1", 0, ref funLimit, ref isDealOwen));
            Assert.Equal("1100000000", funLimit);
            Assert.Equal("0", isDealOwen);
            Assert.Equal("1100000000", Utility.GetRoleFunction("R1").Tables["tb1"].Rows.Find("001")["FunLimit"]);
            Assert.Equal("clerk", FenbevoPurviewFacade.GetRolesOfFunctionNodeByID("F1").Rows[0]["RoleName"]);
            Assert.Equal("clerk", purview.GetRolesOfFunctionNodeByID("F1").Rows[0]["RoleName"]);

            Assert.True(purview.UpdatePurviewItem("F1", "R1", "1110000000", 0, 1));
            Assert.True(purview.GetPurviewItem("F1", "R1", 0, ref funLimit, ref isDealOwen));
            Assert.Equal("1110000000", funLimit);
            Assert.Equal("1", isDealOwen);

            Assert.True(purview.DeletePurviewItem("F1", "R1", 0));
            Assert.Equal(0, Count());
            // The node's tb1 row is still there after the delete, with a DBNull FunLimit.
            // GetRoleFunction therefore lists every node, whether or not the role holds it.
            Assert.Equal(DBNull.Value, Utility.GetRoleFunction("R1").Tables["tb1"].Rows.Find("001")["FunLimit"]);
        }

        [Fact]
        public void PermissionIsKeyedByNodeRoleAndDepartmentLimitTogether()
        {
            FenbevoRoleFunctionNodeLink link = new FenbevoRoleFunctionNodeLink();
            link.RoleFunctionID = "L1";
            link.FunNo = "F1";
            link.RoleID = "R1";
            link.FunLimit = "1000000000";
            // DeptLimit is left at its default. The add at 175 fails as a duplicate of this row,
            // so the default is stored as DeptLimit 0.
            Assert.True(purview.AddPurviewItem(link));
            Assert.True(purview.AddPurviewItem("F1", "R1", "0100000000", 1, 0));
            Assert.True(purview.AddPurviewItem("F2", "R1", "0010000000", 0, 0));
            Assert.True(purview.AddPurviewItem("F1", "R2", "0001000000", 0, 0));
            // The key (F1, R1, 0) already exists from the link, so this add returns false. Four
            // rows remain: F1/R1 at DeptLimit 0 and 1, F2/R1, and F1/R2.
            Assert.False(purview.AddPurviewItem("F1", "R1", "1111111111", 0, 0));

            link.DeptLimit = 1;
            link.FunLimit = "0100000001";
            // The link still carries RoleFunctionID L1, which is the DeptLimit 0 row. Only the
            // DeptLimit 1 row changes, though, so updates find their row by node, role and
            // DeptLimit and not by RoleFunctionID.
            Assert.True(purview.UpdatePurviewItem(link));
            Assert.Equal("1000000000", Stored("FunLimit", "F1", "R1", 0));
            Assert.Equal("0100000001", Stored("FunLimit", "F1", "R1", 1));

            link.DeptLimit = 0;
            // Only the (F1, R1, 0) row goes, which takes the count from 4 to 3.
            Assert.True(purview.DeletePurviewItem(link));
            Assert.Null(Stored("FunLimit", "F1", "R1", 0));
            Assert.Equal(3, Count());
            DataTable roles = purview.GetRolesOfFunctionNodeByID("F1");
            // R1 still holds F1 through its DeptLimit 1 row, yet clerk does not come back in this
            // list.
            Assert.Equal("auditor", ((DataRow)Assert.Single(roles.Rows))["RoleName"]);
        }

        [Fact]
        public void GetRoleFunctionLimitFirstDropsTheRolesAllZeroRows()
        {
            // Trace for R1 on site W1. L1 is kept. L2 is all zero at DeptLimit 0 and is dropped
            // and deleted. L3 is all zero but has DeptLimit 1 and IsDealOwen 1, and it is kept. L4
            // is left out because F3 is on W2. L5 belongs to R2 and is not touched.
            Limit("L1", "F1", "R1", "1000000000", 0, 0);
            Limit("L2", "F2", "R1", "0000000000", 0, 0);
            Limit("L3", "F2", "R1", "0000000000", 1, 1);
            Limit("L4", "F3", "R1", "1000000000", 0, 0);
            Limit("L5", "F2", "R2", "0000000000", 0, 0);

            DataTable limits = Utility.GetRoleFunctionLimit("R1", "W1").Tables[Role_Limit_Data.ROLE_LIMIT_TABLENAME];

            Assert.Equal(2, limits.Rows.Count);
            Assert.NotNull(limits.Rows.Find("L1"));
            Assert.NotNull(limits.Rows.Find("L3"));
            // The count goes from 5 to 4, so L2 is the only row removed from the database.
            Assert.Equal(4, Count());
            Assert.Null(Db.Scalar("SELECT FunNo FROM T_E_Sys_Rolelimit WHERE RoleFunctionID = 'L2'"));
        }

        [Fact]
        public void ManagerSavesRoleLimitsOnlyWithCanDealSonDept()
        {
            // The first manager has only CanDealSonDept. The second has every create flag but not
            // CanDealSonDept, so the test shows that saving role limits depends on that one flag.
            Db.Execute("INSERT INTO T_E_Sys_Manager (UserName, DeptID, CanDealSonDept, CanCreateUser, CanCreateDept, CanCreateGroup, CanCreateManager, Impower_Group, ImPower_User) VALUES ('boss', 'D1', 1, 0, 0, 0, 0, '', '')");
            Db.Execute("INSERT INTO T_E_Sys_Manager (UserName, DeptID, CanDealSonDept, CanCreateUser, CanCreateDept, CanCreateGroup, CanCreateManager, Impower_Group, ImPower_User) VALUES ('clerk', 'D1', 0, 1, 1, 1, 1, '', '')");
            Role_Limit_Data data = new Role_Limit_Data();
            NewLimit(data, "F1", "1000000000", 0);

            Assert.False(new Manager("clerk").Deal_Role_Limit(data));
            // The refused call leaves the table empty.
            Assert.Equal(0, Count());

            Manager boss = new Manager("boss");
            Assert.True(boss.Deal_Role_Limit(data));
            Role_Limit_Data stored = RoleR1().GetRoleLimit();
            DataRow row = (DataRow)Assert.Single(stored.Tables[Role_Limit_Data.ROLE_LIMIT_TABLENAME].Rows);
            Assert.Equal("1000000000", row[Role_Limit_Data.FUNLIMIT]);

            // Changing the read-back row marks it Modified, so the next call updates it instead of
            // inserting.
            row[Role_Limit_Data.FUNLIMIT] = "1100000000";
            Assert.True(boss.Deal_Role_Limit(stored));
            Assert.Equal("1100000000", Stored("FunLimit", "F1", "R1", 0));

            // AcceptChanges clears the pending update, so the following call has only the deletion
            // to apply.
            stored.AcceptChanges();
            row.Delete();
            Assert.True(boss.Deal_Role_Limit(stored));
            Assert.Equal(0, Count());
        }

        [Fact]
        public void DataManagerSavesRoleLimitsReadBackWithTheirDepartment()
        {
            Db.Execute("INSERT INTO T_E_Sys_Department (DeptID, DT_WBS, DT_PWBS, DeptCode, DeptName, DeptType, DeptFlag, DeptDuty, DeptState, Remark, IsDel) VALUES ('D1', '001', '', 'D1', 'sales', 0, 0, '', 0, '', 0)");
            // Links R1 to department D1, which is how GetRoleLimitByDepartment reaches R1's
            // limits.
            Db.Execute("INSERT INTO T_E_Sys_Dept_Role (DeptRoleID, RoleID, DeptID, HeadshipID, Remark) VALUES ('DR1', 'R1', 'D1', '', '')");
            Role_Limit_Data data = new Role_Limit_Data();
            NewLimit(data, "F1", "1000000000", 1);
            NewLimit(data, "F2", "0100000000", 0);
            DataManager manager = new DataManager();

            Assert.True(manager.Deal_Role_Limit(data));
            // Only the DeptLimit 1 row (F1) is returned with its department; the F2 row at
            // DeptLimit 0 is left out. The department lookup below gives the same single row.
            DataRow withDept = (DataRow)Assert.Single(RoleR1().GetRoleLimitWithDepartment().Tables[Role_Limit_Data.ROLE_LIMIT_TABLENAME].Rows);
            Assert.Equal("F1", withDept[Role_Limit_Data.FUNNO]);
            DataTable depts = new DepartmentData().Tables[DepartmentData.DEPARTMENT_TABLENAME];
            // The row fills only DeptID, and that is enough for the department's limit lookup to
            // find R1's rows.
            DataRow dept = depts.NewRow();
            dept[DepartmentData.DEPTID] = "D1";
            DataRow byDept = (DataRow)Assert.Single(new Department(dept).GetRoleLimitByDepartment().Tables[Role_Limit_Data.ROLE_LIMIT_TABLENAME].Rows);
            Assert.Equal("F1", byDept[Role_Limit_Data.FUNNO]);

            // The rows are still Added. Deleting an Added row would drop it from the DataSet
            // without a trace, so AcceptChanges first makes them Unchanged. After it, the edit
            // saves as an update and the deletion as a delete.
            data.AcceptChanges();
            data.Tables[0].Rows[0][Role_Limit_Data.FUNLIMIT] = "1010000000";
            data.Tables[0].Rows[1].Delete();
            Assert.True(manager.Deal_Role_Limit(data));
            Assert.Equal("1010000000", Stored("FunLimit", "F1", "R1", 1));
            // The F2 row was deleted, so only F1 remains.
            Assert.Equal(1, Count());
        }

        [Fact]
        public void GetPurviewItemOnAMissingPermissionLeavesTheOutputsAsTheyWere()
        {
            Limit("L1", "F1", "R1", "1000000000", 1, 0);
            string funLimit = "kept", isDealOwen = "kept";

            // Only a DeptLimit 1 row exists, so nothing matches DeptLimit 0. The call still
            // returns true and leaves both ref values unchanged, so true does not mean a row was
            // found.
            Assert.True(purview.GetPurviewItem("F1", "R1", 0, ref funLimit, ref isDealOwen));

            Assert.Equal("kept", funLimit);
            Assert.Equal("kept", isDealOwen);
        }
    }
}
