namespace BeltaTor.Enterprise.Mvc.Models.Role
{
    using BeltaTor.Enterprise.Model;
    using BeltaTor.Mvc.Localization;

    /**
    Delete roles bulk actions have a basic text based preview
    */
    public class VMBulkRolePreview_Delete: VMBulkRolePreviewBase
    {
        /// <summary>
        /// Action stays unset when the status is neither Execute nor Warning, so the text shown
        /// then comes only from the base class.
        /// </summary>
        public VMBulkRolePreview_Delete(BulkRolePreviewDelete preview)
            : base(preview)
        {
            switch (preview.Status)
            {
                // Execute
                case BulkPropertyEnum.Execute:
                    Action = BeltaTor_Mvc_Resources.BulkPreviewDeleteRole;
                    break;
                // Warning
                case BulkPropertyEnum.Warning:
                    // On a warning the message from the preview replaces the usual delete text;
                    // nothing is added to it.
                    Action = preview.WarningMessage;
                    break;
                // NoChange
                default:
                    //We shouldn't ever get here since a delete would always result in a change
                    break;
            }
        }
    }
}
