/*
 * Checks that department and template permission limits saved through a Manager come back through
 * Utility and DataManager. Each test starts from reset tables, a manager admin in D1 with every
 * Can flag set, and three function nodes F1, F2 and F3 at WBS 001, 002 and 003. Limits are added
 * as rows to the typed datasets and saved. They are then read back two ways: as per-node tables
 * with a row for every node and DBNull where no limit exists, and as plain limit lists for one
 * department or template.
 */
using System;
using System.Data;
using System.Linq;
using SYVIZA.Permission;
using Xunit;

namespace Security.Tests
{
    /// <summary>Department permissions and permission templates, saved by a manager and read back.</summary>
    public class DepartmentLimitTests
    {
        public DepartmentLimitTests()
        {
            // xUnit builds a new instance for every test, so this reset and seeding run before
            // each one.
            Db.Reset("T_E_Sys_DeptLimit", "T_E_SYS_TemplateLimit", "T_E_SYS_Template", "T_E_Sys_FunNode",
                "T_E_Sys_Department", "T_E_Sys_Manager");
            Db.Execute("INSERT INTO T_E_Sys_Manager (UserName, DeptID, CanDealSonDept, CanCreateUser, CanCreateDept, CanCreateGroup, CanCreateManager) VALUES ('admin', 'D1', 1, 1, 1, 1, 1)");
            AddNode("F1", "001");
            AddNode("F2", "002");
            AddNode("F3", "003");
        }

        private static void AddNode(string funNo, string wbs)
        {
            // The function number doubles as the node's name. The WBS given here is the key the
            // per-node read-backs are searched by.
            Assert.True(FenbevoPurviewFacade.AddFunctionNodeItem(funNo, funNo, 1, "", 1, 0, "", 9, "", "", "web1", 1, 1, "", wbs, 0, ""));
        }

        private static Manager Admin()
        {
            return new Manager("admin");
        }

        /// <summary>
        /// Rows.Add fills columns by position, so deptId, limit, funNo must follow the table's
        /// column order.
        /// </summary>
        private static void AddLimit(Department_Limit_Data data, string deptId, string funNo, string limit)
        {
            data.Tables[Department_Limit_Data.DEPARTMENT_LIMIT_TABLENAME].Rows.Add(deptId, limit, funNo);
        }

        private static void AddTemplateLimit(Template_Limit_Data data, string id, string templateId, string funNo, string limit)
        {
            // The values are positional: id, function number, template id, limit, then "0" for the
            // last column.
            data.Tables[Template_Limit_Data.TEMPLATE_LIMIT_TABLENAME].Rows.Add(id, funNo, templateId, limit, "0");
        }

        /// <summary>
        /// Values are turned into strings and sorted so comparisons ignore row order. A DBNull
        /// becomes an empty string.
        /// </summary>
        private static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void DepartmentLimitsOnTwoNodesShowBesideEveryNode()
        {
            Db.Execute("INSERT INTO T_E_Sys_Department (DeptID, DT_WBS, DT_PWBS, DeptName, DeptType, IsDel) VALUES ('D1', '001', '0', 'Sales', '1', 0)");
            Department_Limit_Data data = new Department_Limit_Data();
            AddLimit(data, "D1", "F1", "1100");
            AddLimit(data, "D1", "F3", "1010");
            Assert.True(Admin().Deal_Department_Limit_Data(data));

            // The table has one row per node, keyed by WBS, which Rows.Find needs as its primary
            // key. F2 has no limit for D1, so that row's Limit is DBNull.
            DataTable nodes = Utility.GetDeptFunction("D1").Tables["tb1"];
            Assert.Equal(3, nodes.Rows.Count);
            Assert.Equal("1100", nodes.Rows.Find("001")["Limit"]);
            Assert.Equal(DBNull.Value, nodes.Rows.Find("002")["Limit"]);
            Assert.Equal("1010", nodes.Rows.Find("003")["Limit"]);

            Assert.Equal(new[] { "F1", "F3" }, Column(Utility.GetDeptLimitDataByDeptID("D1").Tables[0], "TreeNo"));
            Department dept = new Department(Utility.GetDeptDataByDeptID("D1").Tables[0].Rows[0]);
            Assert.Equal(new[] { "F1", "F3" }, Column(dept.GetDepartmentLimit().Tables[0], "TreeNo"));
        }

        [Fact]
        public void ChangingOneDepartmentsLimitLeavesAnotherDepartmentsLimitOnTheSameNode()
        {
            Department_Limit_Data data = new Department_Limit_Data();
            AddLimit(data, "D1", "F1", "1100");
            AddLimit(data, "D1", "F2", "1100");
            AddLimit(data, "D2", "F1", "0011");
            AddLimit(data, "D2", "F2", "0011");
            Assert.True(Admin().Deal_Department_Limit_Data(data));

            Department_Limit_Data d1 = Utility.GetDeptLimitDataByDeptID("D1");
            DataTable table = d1.Tables[Department_Limit_Data.DEPARTMENT_LIMIT_TABLENAME];
            // The key is given as function number, then department id, in the order of that
            // table's two-column primary key.
            table.Rows.Find(new object[] { "F1", "D1" })[Department_Limit_Data.LIMIT] = "1111";
            table.Rows.Find(new object[] { "F2", "D1" }).Delete();
            // Saving D1's changes must touch only D1's rows: D2 still has both of its limits
            // afterwards.
            Assert.True(Admin().Deal_Department_Limit_Data(d1));

            Assert.Equal(new[] { "1111" }, Column(Utility.GetDeptLimitDataByDeptID("D1").Tables[0], "Limit"));
            Assert.Equal(new[] { "0011", "0011" }, Column(Utility.GetDeptLimitDataByDeptID("D2").Tables[0], "Limit"));
        }

        [Fact]
        public void TemplateSavedThroughManagerComesBackBesideEveryNodeForItsOwnIdOnly()
        {
            Db.Execute("INSERT INTO T_E_SYS_Template (TemplateID, TemplateName) VALUES ('T1', 'Clerk')");
            Template_Limit_Data data = new Template_Limit_Data();
            AddTemplateLimit(data, "L1", "T1", "F1", "1100");
            AddTemplateLimit(data, "L2", "T1", "F2", "1000");
            // L3 belongs to T2, which has no row in T_E_SYS_Template. It is still saved and later
            // appears in the full limit lists, while the template list holds only T1.
            AddTemplateLimit(data, "L3", "T2", "F1", "0011");
            Assert.True(Admin().Deal_TemplateLimit_Data(data));

            DataTable nodes = Utility.GetTemplateFunction("T1").Tables[Template_Limit_Data.TEMPLATE_LIMIT_TABLENAME];
            Assert.Equal(3, nodes.Rows.Count);
            Assert.Equal("1100", nodes.Rows.Find("001")["FunLimit"]);
            Assert.Equal("1000", nodes.Rows.Find("002")["FunLimit"]);
            Assert.Equal(DBNull.Value, nodes.Rows.Find("003")["FunLimit"]);

            Template_Limit_Data t1 = Utility.GetTemplateLimitByTemplateID("T1");
            Assert.Equal(new[] { "L1", "L2" }, Column(t1.Tables[0], "TempFunctionID"));
            DataTable table = t1.Tables[Template_Limit_Data.TEMPLATE_LIMIT_TABLENAME];
            table.Rows.Find("L1")[Template_Limit_Data.FUNLIMIT] = "1111";
            table.Rows.Find("L2").Delete();
            // After this save L1 carries the new limit and L2 is gone, leaving L1 and L3 across
            // all templates.
            Assert.True(Admin().Deal_TemplateLimit_Data(t1));

            Assert.Equal(new[] { "1111" }, Column(new DataManager().GetTemplateLimitByTemplateID("T1").Tables[0], "FunLimit"));
            Assert.Equal(new[] { "L1", "L3" }, Column(Utility.GetFullTemplateLimit().Tables[0], "TempFunctionID"));
            Assert.Equal(new[] { "L1", "L3" }, Column(new DataManager().GetFullTemplateLimit().Tables[0], "TempFunctionID"));
            Assert.Equal(new[] { "T1" }, Column(Utility.GetTempleteData().Tables["tb1"], "TemplateID"));
        }

        [Fact]
        public void DataManagerAnswersAnUnknownTemplateIdWithAnEmptyTable()
        {
            Template_Limit_Data none = new DataManager().GetTemplateLimitByTemplateID("T9");
            Assert.NotNull(none);
            Assert.Empty(none.Tables[Template_Limit_Data.TEMPLATE_LIMIT_TABLENAME].Rows.Cast<DataRow>());
        }
    }
}
