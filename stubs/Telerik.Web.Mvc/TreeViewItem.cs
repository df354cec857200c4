// Stand-in for Telerik.Web.Mvc (not served here): a tree view node as the tree view posts its checked nodes
// (e.g. TreeView_checkedNodes[0].Value, .Text, .Checked).
namespace Telerik.Web.Mvc.UI
{
    public class TreeViewItem
    {
        public string Text { get; set; }

        public string Value { get; set; }

        public bool Checked { get; set; }
    }
}
