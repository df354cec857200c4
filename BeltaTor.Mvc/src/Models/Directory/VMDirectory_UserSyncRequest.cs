namespace BeltaTor.Mvc.Models.Directory
{
    using BeltaTor.Mvc.Localization;
    using System;
    using System.ComponentModel.DataAnnotations;
    /// <summary>
    /// Holds a request to sync one item by Id, with two switches and directory admin credentials.
    /// Both switches start true, so a new request asks to update both fields and groups unless the
    /// form clears them.
    /// </summary>
    public class VMDirectory_UserSyncRequest
    {
        public VMDirectory_UserSyncRequest()
        {
            // These defaults apply only to the parameterless constructor, which model binding
            // uses.
            this.SyncFields = true;
            this.SyncGroups = true;
        }

        public Guid Id { get; set; }
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "UpdateFieldsQuestion")]
        public bool SyncFields { get; set; }
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "UpdateRolesQuestion")]
        public bool SyncGroups { get; set; }
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DirectoryAdminUser")]
        public string UserName { get; set; }
        /// <summary>
        /// The Password data type makes the view render a masked input.
        /// </summary>
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Password")]
        public string Password { get; set; }
    }
}
