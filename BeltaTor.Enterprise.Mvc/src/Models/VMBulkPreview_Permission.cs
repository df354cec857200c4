/*
 * Flattens a permission preview into a name and a category path joined with ": ".
 */
namespace BeltaTor.Enterprise.Mvc.Models
{

    public class VMBulkPreview_Permission
    {
        public VMBulkPreview_Permission(Model.PermissionPreview permissionPreview) {
            Category = string.Join(": ", permissionPreview.Categories);
            Name = permissionPreview.Name;
        }

        public string Name { get; }
        public string Category { get; }

        public string FullPermissionName
        {
            // Categories Users and Edit with name Delete give "Users: Edit: Delete". With no
            // categories, only the name is shown.
            get { return string.IsNullOrWhiteSpace(Category) ? Name : Category + ": " + Name; }
        }
    }

}
