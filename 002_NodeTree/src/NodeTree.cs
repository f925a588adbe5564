/*
 * A TreeView that loads a category hierarchy from a SQL Server table one level at a time. init
 * fills the top level, and each later level is fetched by GetRationTreeByPWBS only when its parent
 * node is first expanded. Both ResetTree overloads turn the result rows into nodes. Each node's
 * Tag is a three-item string array holding its WBS code, its id and its isdefine value. A node
 * that has children gets one placeholder child with image index -100, which OnAfterExpand uses to
 * tell whether that level still needs loading.
 */
namespace NodeTree {
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

public class NodeTree : TreeView {
    // Required designer variable

    private System.ComponentModel.Container components = null;

    // 返回指定父标识符的子标识符的 SQL 语句

    private string mVarstrGetTreeByPWBS = "Select RC_ID DeptId,RC_Name DeptName,RC_WBS DT_WBS,RC_PWBS DT_PWBS,'xxx' as isdefine,(select count(1) from BINF_RationClass where RC_PWBS=a.RC_WBS) as soncount from BINF_RationClass a where DelFlag=0 and RC_PWBS =@RC_WBS order by RC_WBS";

    // 连接数据库的连接串

    private string mVarConnString = "";

    public NodeTree() {
        // This call is required by the Windows.Forms Designer.
        InitializeComponent();
    }

    // Clean up any resources being used.
    protected override void Dispose(bool disposing) {
        if(disposing && components != null) 
            components.Dispose();

        base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
        this.components = new System.ComponentModel.Container();
    }
    #endregion

    protected override void OnAfterExpand(TreeViewEventArgs e) {
        base.OnAfterExpand(e);

        // A lone child with image index -100 is the unloaded placeholder. Loaded children carry
        // image 0 or 2, so expanding the node again does not re-query. For example, a node with
        // three children shows one placeholder, gets three real nodes on first expand, and is
        // skipped after that.
        if(e.Node.Nodes.Count == 1 && e.Node.Nodes[0].ImageIndex == -100) {
            // Tag[0] is this node's WBS code, passed as the parent code so the query returns its
            // children.
            DataSet DsTree = this.GetRationTreeByPWBS(((string[]) e.Node.Tag)[0]);
            ResetTree(DsTree, e.Node, "所有节点", 1);
        }

    }

    public void init() {
        // ConnString must be set before this call, because the query runs at once.
        DataSet DsTree = this.GetRationTreeByPWBS("");
        ResetTree(DsTree, this, "所有节点", 1);
    }

    // 重设 TreeView 的树状结构
    public static void ResetTree(DataSet ds, TreeNode maintree, string Root, int LevelNum) {
        TreeNode item;
        DataTable myTable = ds.Tables[0];
        // Clearing first also removes the placeholder before the real children are added.
        maintree.Nodes.Clear();
        for(int i = 0;i < ds.Tables[0].Rows.Count;i++) {
            item = new TreeNode();
            item.Text = myTable.Rows[i]["DeptName"].ToString();
            string[] strTags = new string[3];
            strTags[0] = myTable.Rows[i]["DT_WBS"].ToString();
            strTags[1] = myTable.Rows[i]["DeptId"].ToString();
            strTags[2] = myTable.Rows[i]["isdefine"].ToString();
            item.Tag = strTags;
            item.ImageIndex = 0;
            // soncount comes from the query's subquery. Any non-zero count adds a dummy child so
            // the node shows an expand sign before its children are loaded.
            if(myTable.Rows[i]["soncount"].ToString() != "0")
                item.Nodes.Add(new TreeNode("d", -100, -100));
            if(strTags[2] == "yes") {
                item.ImageIndex = 2;
                item.SelectedImageIndex = 2;
            }
            maintree.Nodes.Add(item);
        }
    }


    /// <summary>
    /// Same row-to-node mapping as the TreeNode overload, but it fills the control's top level.
    /// </summary>
    public static void ResetTree(DataSet ds, TreeView maintree, string Root, int LevelNum) {
        TreeNode item;
        DataTable myTable = ds.Tables[0];
        maintree.Nodes.Clear();
        for(int i = 0;i < ds.Tables[0].Rows.Count;i++) {
            item = new TreeNode();
            item.Text = myTable.Rows[i]["DeptName"].ToString();
            string[] strTags = new string[3];
            strTags[0] = myTable.Rows[i]["DT_WBS"].ToString();
            strTags[1] = myTable.Rows[i]["DeptId"].ToString();
            strTags[2] = myTable.Rows[i]["isdefine"].ToString();
            item.Tag = strTags;
            item.ImageIndex = 0;
            if(myTable.Rows[i]["soncount"].ToString() != "0")
                item.Nodes.Add(new TreeNode("d", -100, -100));
            if(strTags[2] == "yes") {
                //定额根节点显示为特殊颜色    
                item.ImageIndex = 2;
                item.SelectedImageIndex = 2;
            }
            maintree.Nodes.Add(item);
        }
    }

    // 根据父标识符的取到定额分类数据表

    public DataSet GetRationTreeByPWBS(string strPwbs) {
        SqlParameter Parameter = new SqlParameter();
        Parameter.SqlDbType = SqlDbType.VarChar;
        // This name must match the @RC_WBS placeholder in the query text.
        Parameter.ParameterName = "@RC_WBS";
        Parameter.Value = strPwbs;

        DataSet ds = new DataSet();
        SqlDataAdapter myCommand = new SqlDataAdapter(this.strGetTreeByPWBS, this.ConnString);
        myCommand.SelectCommand.Parameters.Add(Parameter);
        // Fill opens and closes the connection itself, so no connection stays open between calls.
        myCommand.Fill(ds);
        return ds;
    }

    // 返回指定父标识符的子标识符的 SQL 语句

    public string strGetTreeByPWBS {
        get {
            return this.mVarstrGetTreeByPWBS;
        }

        set {
            this.mVarstrGetTreeByPWBS = value;
        }
    }

    // 连接数据库的连接串

    public string ConnString {
        get {
            return this.mVarConnString;
        }

        set {
            this.mVarConnString = value;
        }
    }
}

}
