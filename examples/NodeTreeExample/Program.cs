using System;
using System.Configuration;
using System.Windows.Forms;

namespace NodeTreeExample
{
    /// <summary>
    /// A form that hosts a NodeTree: the connection string comes from the command line or from
    /// the setting "ConnString", then init() loads the top level of the ration-class tree.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            NodeTree.NodeTree tree = new NodeTree.NodeTree();
            tree.Dock = DockStyle.Fill;
            tree.ConnString = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["ConnString"];
            Form form = new Form();
            form.Text = "Ration classes";
            form.Controls.Add(tree);
            tree.init();
            Application.Run(form);
        }
    }
}
