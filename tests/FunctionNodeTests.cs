/*
 * Tests menu (function) nodes: adding, updating, moving, deleting and reading them through the
 * static facade, the manage interface, Utility and FunNode. Nodes form a tree by WBS strings:
 * TreeNo_WBS numbers the node and TreeNo_PWBS holds its parent's number; top nodes have an empty
 * parent and a three-digit number, and each level adds three digits, so 001002 is a child of 001.
 * Role links in T_E_Sys_Rolelimit point at nodes by FunNo. The constructor empties both tables
 * before each test.
 */
using System;
using System.Data;
using System.Linq;
using SYVIZA.Permission;
using Xunit;

namespace Security.Tests
{
    /// <summary>Menu (function) nodes: add, update, move, delete and read them as a caller would.</summary>
    public class FunctionNodeTests
    {
        public FunctionNodeTests()
        {
            Db.Reset("T_E_Sys_Rolelimit", "T_E_Sys_FunNode");
        }

        /// <summary>
        /// Adds a node with fixed values for everything but key, name, site and tree place; the
        /// link file is the FunNo plus .aspx, and the assertion stops the test at a failed add.
        /// </summary>
        private static void Add(string funNo, string name, string webId, string pwbs, string wbs)
        {
            Assert.True(FenbevoPurviewFacade.AddFunctionNodeItem(funNo, name, 1, funNo + ".aspx", 1, 0, "", 9, "", "",
                webId, 1, 1, pwbs, wbs, 0, ""));
        }

        private static string[] FunNos(DataSet ds)
        {
            // Sorted so that assertions compare sets of FunNos without depending on query order.
            return ds.Tables[0].Rows.Cast<DataRow>().Select(r => r["FunNo"].ToString()).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void NodeAddedThroughTheInterfaceIsReadUpdatedAndDeleted()
        {
            IpkpmPurviewManage manage = FenbevoPurviewManageInterfaceHelper.GetFenbevoPurviewManageInterface();
            Assert.True(manage.AddFunctionNodeItem("F1", "Orders", 1, "orders.aspx", 1, 2, "Arial", 9, "black", "red",
                "web1", 3, 1, "", "001", 4, "a=1"));
            Assert.Equal(new[] { "F1" }, FunNos(manage.GetFullFunctionNode()));

            // The update overload takes no tree arguments, so the node keeps its WBS 001 while
            // every other field changes.
            Assert.True(manage.UpdateFunctionNodeItem("F1", "Sales", 0, "sales.aspx", 0, 1, "Tahoma", 10, "blue", "green",
                "web2", 5, 0, 6, "b=2"));
            FunNode node = new FunNode("F1");
            Assert.Equal("Sales", node.FunName);
            Assert.Equal("sales.aspx", node.LinkFile);
            Assert.Equal("001", node.NodeWBS);
            Assert.Equal("web2", node.Ws_WebID);
            Assert.Equal(5, node.OrderId);
            Assert.Equal(6, node.FunType);
            // The 0 passed for the nav-menu flag reads back as false.
            Assert.False(node.IsNavMenu);

            Assert.True(manage.DeleteFunctionNodeItem("F1"));
            Assert.Empty(FunNos(manage.GetFullFunctionNode()));
        }

        [Fact]
        public void DataRowAndFunNodeOverloadsStoreTheValuesGiven()
        {
            FunNodeData data = new FunNodeData();
            DataRow row = data.Tables[FunNodeData.FUNNODE_TABLENAME].NewRow();
            row[FunNodeData.FUNNO] = "F1"; row[FunNodeData.FUNNAME] = "Orders"; row[FunNodeData.LINKSTATE] = 1;
            row[FunNodeData.LINKFILE] = "orders.aspx"; row[FunNodeData.DISPSTATE] = 1; row[FunNodeData.DISPSTYLE] = 2;
            row[FunNodeData.TREEFONT] = "Arial"; row[FunNodeData.TREEFONTSIZE] = 9; row[FunNodeData.TREESTATICCOLOR] = "black";
            row[FunNodeData.TREEDYNAMICCOLOR] = "red"; row[FunNodeData.WS_WEBID] = "web1"; row[FunNodeData.ORDERID] = 3;
            row[FunNodeData.ISNAVMENU] = 1; row[FunNodeData.TREENO_PWBS] = ""; row[FunNodeData.TREENO_WBS] = "001";
            row[FunNodeData.FUNTYPE] = 4; row[FunNodeData.PARAMCOLLECTION] = "a=1";
            Assert.True(FenbevoPurviewFacade.AddFunctionNodeItem(row));
            // The FunNode constructor takes the WBS but no parent number.
            Assert.True(FenbevoPurviewFacade.AddFunctionNodeItem(new FunNode("F2", "001002", "1", "items.aspx", "Items", true, 2, 5, "b=2")));

            DataRow stored = Utility.GetFunDataByFunNO("F1").Tables[FunNodeData.FUNNODE_TABLENAME].Rows[0];
            Assert.Equal("Orders", stored[FunNodeData.FUNNAME]);
            Assert.Equal("Arial", stored[FunNodeData.TREEFONT]);
            Assert.Equal(2, stored[FunNodeData.DISPSTYLE]);
            Assert.Equal("red", stored[FunNodeData.TREEDYNAMICCOLOR]);
            Assert.Equal("001", stored[FunNodeData.TREENO_WBS]);
            FunNode child = new FunNode("F2");
            Assert.Equal("Items", child.FunName);
            Assert.Equal("items.aspx", child.LinkFile);
            Assert.Equal("001002", child.NodeWBS);
            Assert.True(child.IsNavMenu);
            Assert.Equal(5, child.FunType);
            // The parent stored is 001, the WBS 001002 without its last three digits, although no
            // parent was given.
            Assert.Equal("001", Db.Scalar("SELECT TreeNo_PWBS FROM T_E_Sys_FunNode WHERE FunNo = 'F2'"));

            // The same detached row is edited and passed to the update, which finds the stored
            // node by its FunNo.
            row[FunNodeData.FUNNAME] = "Sales"; row[FunNodeData.TREEFONT] = "Tahoma"; row[FunNodeData.ORDERID] = 7;
            Assert.True(FenbevoPurviewFacade.UpdateFunctionNodeItem(row));
            Assert.True(FenbevoPurviewFacade.UpdateFunctionNodeItem(new FunNode("F2", "001002", "0", "lines.aspx", "Lines", false, 8, 6, "c=3")));

            stored = Utility.GetFunDataByFunNO("F1").Tables[FunNodeData.FUNNODE_TABLENAME].Rows[0];
            Assert.Equal("Sales", stored[FunNodeData.FUNNAME]);
            Assert.Equal("Tahoma", stored[FunNodeData.TREEFONT]);
            Assert.Equal(7, stored[FunNodeData.ORDERID]);
            child = new FunNode("F2");
            Assert.Equal("Lines", child.FunName);
            Assert.Equal("lines.aspx", child.LinkFile);
            Assert.False(child.IsNavMenu);
            Assert.Equal(8, child.OrderId);
            Assert.Equal("c=3", child.ParamCollection);
        }

        [Fact]
        public void NameHoldingAQuoteSurvivesAddAndUpdate()
        {
            // Names, links and parameters holding single quotes must be stored and read back
            // unchanged.
            Add("F1", "Bob's menu", "web1", "", "001");
            Assert.Equal("Bob's menu", new FunNode("F1").FunName);

            Assert.True(FenbevoPurviewFacade.UpdateFunctionNodeItem("F1", "Ann's menu", 1, "a'b.aspx", 1, 0, "", 9, "", "",
                "web1", 1, 1, 0, "q='x'"));
            FunNode node = new FunNode("F1");
            Assert.Equal("Ann's menu", node.FunName);
            Assert.Equal("a'b.aspx", node.LinkFile);
            Assert.Equal("q='x'", node.ParamCollection);
        }

        [Fact]
        public void DeleteTakesTheNodesChildrenAndRoleLinksAndLeavesOtherNodes()
        {
            Add("F1", "Orders", "web1", "", "001");
            Add("F11", "Order lines", "web1", "001", "001002");
            Add("F2", "Stock", "web1", "", "002");
            Db.Execute("INSERT INTO T_E_Sys_Rolelimit (RoleFunctionID, FunNo, RoleID, FunLimit, DeptLimit, IsDealOwen) VALUES ('L1', 'F1', 'R1', '1111111111', 0, 0)");
            Db.Execute("INSERT INTO T_E_Sys_Rolelimit (RoleFunctionID, FunNo, RoleID, FunLimit, DeptLimit, IsDealOwen) VALUES ('L2', 'F2', 'R1', '1111111111', 0, 0)");

            // Deleting F1 also takes F11, whose WBS 001002 lies under 001, and the role link L1;
            // F2 and L2 stay.
            Assert.True(FenbevoPurviewFacade.DeleteFunctionNodeItem("F1"));

            Assert.Equal(new[] { "F2" }, FunNos(FenbevoPurviewFacade.GetFullFunctionNode()));
            Assert.Equal("L2", Db.Scalar("SELECT RoleFunctionID FROM T_E_Sys_Rolelimit"));
            Assert.Equal(1, Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM T_E_Sys_Rolelimit")));
        }

        [Fact]
        public void FullNodeListForAWebIdKeepsTopLevelNodesOfOtherSites()
        {
            Add("A", "Site A", "web1", "", "001");
            Add("A1", "Page A", "web1", "001", "001002");
            Add("B", "Site B", "web2", "", "002");
            Add("B1", "Page B", "web2", "002", "002003");

            // Asking for web1 returns its own nodes plus top-level nodes of other sites, so B is
            // listed but B1 is not.
            Assert.Equal(new[] { "A", "A1", "B" }, FunNos(FenbevoPurviewFacade.GetFullFunctionNode("web1")));
            Assert.Equal(new[] { "A", "A1", "B" }, FunNos(Utility.GetFullFunctionNode("web1")));
            Assert.Equal(new[] { "A", "A1", "B", "B1" }, FunNos(FenbevoPurviewFacade.GetFullFunctionNode()));
        }

        [Fact]
        public void DealFunNodeAppliesAddedChangedAndDeletedRowsInOneCall()
        {
            Add("F1", "Orders", "web1", "", "001");
            Add("F2", "Stock", "web1", "", "002");
            FunNodeData data = Utility.GetFunDataByFunNO("F1");
            // Merging two single-row sets gives one table keyed by FunNo, which Rows.Find needs.
            data.Merge(Utility.GetFunDataByFunNO("F2"));
            DataTable table = data.Tables[FunNodeData.FUNNODE_TABLENAME];

            table.Rows.Find("F1")[FunNodeData.FUNNAME] = "Sales";
            // The table now holds a Modified, a Deleted and an Added row, and Deal_FunNode must
            // apply each by its row state.
            table.Rows.Find("F2").Delete();
            DataRow added = table.NewRow();
            // Copying F1's values fills every column of the new row before its key, name and WBS
            // are changed.
            added.ItemArray = table.Rows.Find("F1").ItemArray;
            added[FunNodeData.FUNNO] = "F3"; added[FunNodeData.FUNNAME] = "Returns"; added[FunNodeData.TREENO_WBS] = "003";
            table.Rows.Add(added);

            Assert.True(Utility.Deal_FunNode(data));

            Assert.Equal(new[] { "F1", "F3" }, FunNos(FenbevoPurviewFacade.GetFullFunctionNode()));
            Assert.Equal("Sales", new FunNode("F1").FunName);
            Assert.Equal("F3", Utility.GetFunnoByTreeNoWbs("003"));
        }

        [Fact]
        public void BatchUpdateMovesANodeUnderTheParentGetSonFunctionNodeWbsNumbersFor()
        {
            Add("F1", "Orders", "web1", "", "001");
            Add("F2", "Stock", "web1", "", "002");
            // Returns the number for a new child of 001, which the next Add then uses.
            string wbs = Utility.GetSonFunctionNodeWBS("001");
            Add("F3", "Lines", "web1", "001", wbs);

            DataTable moves = new DataTable();
            moves.Columns.Add("FunNo"); moves.Columns.Add("TreeNo_WBS"); moves.Columns.Add("TreeNo_PWBS");
            string moved = Utility.GetSonFunctionNodeWBS("002");
            // Each row of the table names a node and its new WBS and parent, matched by column
            // name.
            moves.Rows.Add("F3", moved, "002");
            Assert.True(FenbevoPurviewFacade.BatchUpdateFunctionNode(moves));

            Assert.StartsWith("002", moved);
            // Six characters: the parent's three plus three for the child.
            Assert.Equal(6, moved.Length);
            Assert.Equal("F3", Utility.GetFunnoByTreeNoWbs(moved));
            // GetFunTree returns a table named tb1 that uses department-tree column names, holding
            // the FunNo in DeptId.
            DataRow inTree = Utility.GetFunTree().Tables["tb1"].Select("DeptId = 'F3'")[0];
            Assert.Equal("002", inTree["DT_PWBS"]);
            Assert.Equal(moved, inTree["DT_WBS"]);
        }

        [Fact]
        public void ChildrenOfASecondLevelNodeGetWbsNumbersApart()
        {
            Add("F1", "Orders", "web1", "", "001");
            string level2 = Utility.GetSonFunctionNodeWBS("001");
            Add("F11", "Order lines", "web1", "001", level2);

            string first = Utility.GetSonFunctionNodeWBS(level2);
            Add("F111", "Line items", "web1", level2, first);
            // Asked again after a child exists, it gives a different number, so it takes stored
            // children into account; at the third level the number has nine characters.
            string second = Utility.GetSonFunctionNodeWBS(level2);

            Assert.StartsWith(level2, first);
            Assert.StartsWith(level2, second);
            Assert.Equal(9, second.Length);
            Assert.NotEqual(first, second);
        }
    }
}
