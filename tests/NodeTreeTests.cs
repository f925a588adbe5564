/*
 * Checks that the tree control builds its nodes lazily from BINF_RationClass. The constructor
 * empties that table and stores five classes: two at the top level, two children under WBS 001,
 * and one top-level row with DelFlag 1. It then points the control at the test database and places
 * it on a form that is shown. Each test calls init, expands or collapses nodes, and compares the
 * node texts. Dispose releases the form, and with it the tree it holds.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Security.Tests
{
    public class NodeTreeTests : IDisposable
    {
        private readonly Form form = new Form();
        private readonly NodeTree.NodeTree tree = new NodeTree.NodeTree();

        public NodeTreeTests()
        {
            Db.Reset("BINF_RationClass");
            Add("1", "Buildings", "001", "", 0);
            Add("2", "Walls", "001001", "001", 0);
            Add("3", "Roofs", "001002", "001", 0);
            Add("4", "Roads", "002", "", 0);
            // The only row with DelFlag 1; the first test expects just Buildings and Roads at the
            // top, so init leaves this row out.
            Add("5", "Retired", "003", "", 1);
            tree.ConnString = Db.ConnectionString;
            form.Controls.Add(tree);
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        private static void Add(string id, string name, string wbs, string pwbs, int delFlag)
        {
            Db.Execute("INSERT INTO BINF_RationClass (RC_ID, RC_Name, RC_WBS, RC_PWBS, DelFlag) VALUES ('" +
                       id + "', '" + name + "', '" + wbs + "', '" + pwbs + "', " + delFlag + ")");
        }

        private static string[] Texts(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void InitShowsTopLevelAndExpandBringsChildren()
        {
            tree.init();
            Assert.Equal(new[] { "Buildings", "Roads" }, Texts(tree.Nodes));
            // Each node's Tag holds a string array whose first element is that class's WBS code,
            // so 001 for Buildings.
            Assert.Equal("001", ((string[])tree.Nodes[0].Tag)[0]);

            tree.Nodes[0].Expand();
            Assert.Equal(new[] { "Walls", "Roofs" }, Texts(tree.Nodes[0].Nodes));
        }

        [Fact]
        public void ClassWithoutChildrenGetsNoPlaceholder()
        {
            tree.init();
            TreeNode roads = tree.Nodes[1];
            Assert.Empty(roads.Nodes);
            // Roads has no child rows, so it gets no dummy child. Walls is a leaf child, and the
            // test pins its ImageIndex to the -100 the control assigns.
            Assert.Equal(-100, tree.Nodes[0].Nodes[0].ImageIndex);
        }

        [Fact]
        public void NodeExpandedTwiceReadsItsChildrenOnce()
        {
            tree.init();
            tree.Nodes[0].Expand();
            // Floors is written after Buildings was first expanded. The second Expand still shows
            // only Walls and Roofs, so a node reads its children once and does not reload them.
            Add("6", "Floors", "001003", "001", 0);
            tree.Nodes[0].Collapse();
            tree.Nodes[0].Expand();
            Assert.Equal(new[] { "Walls", "Roofs" }, Texts(tree.Nodes[0].Nodes));
        }
    }
}
