/*
 * Checks how a User works out rights from the roles of its employee. The constructor resets the
 * tables and stores three function nodes: F1 on W1 and F2 on W2, both under branch 001, and F3
 * under branch 002 on W1. It also stores one employee with a login account. Grant builds a full
 * chain from that employee to a new role in a new department, with one limit row for the role. The
 * tests then compare the flags, node lists and department lists that User computes.
 */
using System;
using System.Data;
using System.Linq;
using SYVIZA.Permission;
using Xunit;

namespace Security.Tests
{
    public class UserPermissionTests
    {
        public UserPermissionTests()
        {
            Db.Reset("T_E_Sys_Rolelimit", "T_E_Sys_Role_Employee", "T_E_Sys_Dept_Role", "T_E_Sys_Role", "T_E_Sys_Department",
                "T_E_Sys_Manager", "T_E_Sys_User", "T_E_Sys_Employee", "T_E_Sys_FunNode");
            Node("F1", "001001", "001", "W1", 1);
            Node("F2", "001002", "001", "W2", 2);
            Node("F3", "002001", "002", "W1", 3);
            Db.Execute("INSERT INTO T_E_Sys_Employee (EmployeeID, EmployeeName, IsDel) VALUES ('E1', 'Ann', 0)");
            Db.Execute("INSERT INTO T_E_Sys_User (UserName, LoginPass, EmployeeID, isOnline, ISLock, SignPWD) VALUES ('ann', 'pw', 'E1', 0, 0, '')");
        }

        /// <summary>
        /// The order argument is stored as OrderId.
        /// </summary>
        private static void Node(string funNo, string wbs, string parentWbs, string webId, int order)
        {
            Db.Execute("INSERT INTO T_E_Sys_FunNode (FunNo, FunName, LinkState, LinkFile, DispState, DispStyle, TreeFont, TreeFontSize, " +
                "TreeStaticColor, TreeDynamicColor, Ws_WebID, OrderId, IsNavMenu, TreeNo_PWBS, TreeNo_WBS, FunType, ParamCollection) " +
                "VALUES ('" + funNo + "', 'node', 1, '', 1, 0, '', 0, '', '', '" + webId + "', " + order + ", 1, '" + parentWbs + "', '" + wbs + "', 0, '')");
        }

        /// <summary>Puts E1 in a new role of a new department, and gives the role funLimit on funNo.</summary>
        private static void Grant(string roleId, string deptId, string funNo, string funLimit, int isDealOwen)
        {
            // The department ID also serves as its WBS and code. Each Grant therefore makes a
            // top-level department, and the limit row's key is the role ID followed by the node.
            Db.Execute("INSERT INTO T_E_Sys_Department (DeptID, DT_WBS, DT_PWBS, DeptCode, DeptName, DeptType, IsDel) VALUES ('" + deptId + "', '" + deptId + "', '', '" + deptId + "', 'dept " + deptId + "', 0, 0)");
            Db.Execute("INSERT INTO T_E_Sys_Role (RoleID, RoleName, RoleState, RoleNotes) VALUES ('" + roleId + "', 'role " + roleId + "', 0, '')");
            Db.Execute("INSERT INTO T_E_Sys_Dept_Role (DeptRoleID, RoleID, DeptID) VALUES ('" + deptId + roleId + "', '" + roleId + "', '" + deptId + "')");
            Db.Execute("INSERT INTO T_E_Sys_Role_Employee (RoleEmployeeID, RoleID, EmployeeID, RoleEmployeeType) VALUES ('" + roleId + "E1', '" + roleId + "', 'E1', 0)");
            Db.Execute("INSERT INTO T_E_Sys_Rolelimit (RoleFunctionID, FunNo, RoleID, FunLimit, DeptLimit, IsDealOwen) VALUES ('" +
                roleId + funNo + "', '" + funNo + "', '" + roleId + "', '" + funLimit + "', 0, " + isDealOwen + ")");
        }

        private static string[] Column(DataSet data, string column)
        {
            // Values are sorted so the assertions do not depend on row order. ToString turns
            // DBNull into an empty string.
            return data.Tables[0].Rows.Cast<DataRow>().Select(r => r[column].ToString()).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void UserInARoleWithCanUseHasCanUseButNotCanDelete()
        {
            Grant("R1", "D1", "F1", "0100000000", 0);
            User ann = new User("ann");

            // "0100000000" grants CanUse and not CanDelete, so the second character is the CanUse
            // flag. The next line shows that the grant applies only to its own node.
            Assert.True(ann.GetPermissionByFunNodeAndType(PermissionType.CanUse, "F1"));
            Assert.False(ann.GetPermissionByFunNodeAndType(PermissionType.CanDelete, "F1"));
            Assert.False(ann.GetPermissionByFunNodeAndType(PermissionType.CanUse, "F2"));
            // The same login in upper case gets the same answer, so the user lookup ignores case.
            Assert.True(new User("ANN").GetPermissionByFunNodeAndType(PermissionType.CanUse, "F1"));
        }

        [Fact]
        public void UserIsDescribedByTheirRolesDepartmentsEmployeeAndManagerRow()
        {
            Grant("R1", "D1", "F1", "0100000000", 0);
            User ann = new User("ann");
            Assert.False(ann.IsManager);
            Assert.Equal(new[] { "R1" }, Column(ann.RoleInfo, RoleData.ROLEID));
            Assert.Equal(new[] { "D1" }, Column(ann.DepartmentInfo, DepartmentData.DEPTID));
            Assert.Equal(new[] { "Ann" }, Column(ann.EmployeeInfo, EmployeeData.EMPLOYEENAME));

            // The manager row is what turns IsManager on. ImPowerRole then resolves to the
            // employee's role R1.
            Db.Execute("INSERT INTO T_E_Sys_Manager (UserName, DeptID, CanDealSonDept, CanCreateUser, CanCreateDept, CanCreateGroup, CanCreateManager) VALUES ('ann', 'D1', 0, 0, 0, 0, 0)");
            Manager manager = new Manager("ann");
            Assert.True(manager.IsManager);
            Assert.Equal("R1", manager.ImPowerRole.RoleID);
        }

        [Fact]
        public void TwoRolesRightsAddUpInGetPermissionDetail()
        {
            Grant("R1", "D1", "F1", "1100000000", 1);
            Grant("R2", "D2", "F1", "1010000000", 0);

            DataRow detail = (DataRow)Assert.Single(new User("ann").GetPermissionDetail().Tables[Role_Limit_Data.ROLE_LIMIT_TABLENAME].Rows);

            Assert.Equal("F1", detail[Role_Limit_Data.FUNNO]);
            // The two roles' flags are added one character at a time: "1100000000" plus
            // "1010000000" gives "2110000000". IsDealOwen values of 1 and 0 give 1.
            Assert.Equal("2110000000", detail[Role_Limit_Data.FUNLIMIT]);
            Assert.Equal(1, Convert.ToInt32(detail[Role_Limit_Data.ISDEALOWEN]));
        }

        [Fact]
        public void GetPermissionFunNodeKeepsToTheBranchAndSiteAsked()
        {
            Grant("R1", "D1", "F1", "1000000000", 0);
            Db.Execute("INSERT INTO T_E_Sys_Rolelimit (RoleFunctionID, FunNo, RoleID, FunLimit, DeptLimit, IsDealOwen) VALUES ('L2', 'F2', 'R1', '1000000000', 0, 0)");
            Db.Execute("INSERT INTO T_E_Sys_Rolelimit (RoleFunctionID, FunNo, RoleID, FunLimit, DeptLimit, IsDealOwen) VALUES ('L3', 'F3', 'R1', '1100000000', 0, 0)");
            User ann = new User("ann");

            // All three limits set the first character, so CanSee lists every node. Only F3 also
            // sets the second, so CanUse lists F3 alone.
            Assert.Equal(new[] { "F1", "F2", "F3" }, Column(ann.GetPermissionFunNode(PermissionType.CanSee), FunNodeData.FUNNO));
            Assert.Equal(new[] { "F3" }, Column(ann.GetPermissionFunNode(PermissionType.CanUse), FunNodeData.FUNNO));
            // Branch 001 on site W1 keeps only F1, since F2 is on W2 and F3 is in branch 002. With
            // 9999 as the site, both nodes of branch 001 come back, although they are on different
            // sites.
            Assert.Equal(new[] { "F1" }, Column(ann.GetPermissionFunNode(PermissionType.CanSee, "001", "W1"), FunNodeData.FUNNO));
            Assert.Equal(new[] { "F1", "F2" }, Column(ann.GetPermissionFunNode(PermissionType.CanSee, "001", "9999"), FunNodeData.FUNNO));
        }

        [Fact]
        public void DepartmentListsSplitOnIsDealOwen()
        {
            Grant("R1", "D1", "F1", "0000100000", 0);
            Grant("R2", "D2", "F1", "0000100000", 1);
            User ann = new User("ann");

            // Both roles set the fifth character, which CanEdit reads. The role with IsDealOwen 0
            // puts its department D1 in the all-data list, and the role with IsDealOwen 1 puts D2
            // in the own-data list.
            Assert.Equal(new[] { "D1" }, Column(ann.GetAllDataDeptWithFunPermission("F1", PermissionType.CanEdit), DepartmentData.DEPTID));
            Assert.Equal(new[] { "D2" }, Column(ann.GetOwnDataDeptWithFunPermission("F1", PermissionType.CanEdit), DepartmentData.DEPTID));
            // "0000100000" lacks the CanUse flag, so no department qualifies.
            Assert.Empty(Column(ann.GetOwnDataDeptWithFunPermission("F1", PermissionType.CanUse), DepartmentData.DEPTID));
        }

        [Fact]
        public void UserWithoutRolesGetsFalseAndEmptySets()
        {
            // R1 holds every flag on F1, but no role links the employee to it, so every query
            // below comes back false or empty.
            Db.Execute("INSERT INTO T_E_Sys_Rolelimit (RoleFunctionID, FunNo, RoleID, FunLimit, DeptLimit, IsDealOwen) VALUES ('L1', 'F1', 'R1', '1111111111', 0, 0)");
            User ann = new User("ann");

            Assert.False(ann.GetPermissionByFunNodeAndType(PermissionType.CanSee, "F1"));
            Assert.Empty(ann.GetPermissionFunNode(PermissionType.CanSee).Tables[0].Rows);
            Assert.Empty(ann.GetPermissionFunNode(PermissionType.CanSee, "001", "9999").Tables[0].Rows);
            Assert.Empty(ann.GetPermissionDetail().Tables[0].Rows);
            Assert.Empty(ann.GetAllDataDeptWithFunPermission("F1", PermissionType.CanSee).Tables[0].Rows);
            Assert.Empty(ann.GetOwnDataDeptWithFunPermission("F1", PermissionType.CanSee).Tables[0].Rows);
        }
    }
}
