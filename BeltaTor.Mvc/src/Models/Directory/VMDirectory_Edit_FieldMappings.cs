/*
 * Carries the six directory field mapping strings between a DirectoryFieldMappings model and an
 * edit form, with labels drawn from the localized resource class. The model constructor copies all
 * six values in. SaveToModel writes them back, always writing display name, email and phone, but
 * writing group name, unique id and user name only when the caller passes true for advanced
 * fields.
 */
namespace BeltaTor.Mvc.Models.Directory
{
    using BeltaTor.DirectoryServices;
    using BeltaTor.Mvc.Localization;
    using System.ComponentModel.DataAnnotations;
    public class VMDirectory_Edit_FieldMappings
    {
        public VMDirectory_Edit_FieldMappings() { }

        /// <summary>
        /// Copies every mapping from the model. A null model throws on the first read.
        /// </summary>
        public VMDirectory_Edit_FieldMappings(DirectoryFieldMappings model)
        {
            this.UserName = model.UserName;
            this.DisplayName = model.DisplayName;
            this.Email = model.Email;
            this.Phone = model.Phone;
            this.UniqueDirectoryId = model.UniqueDirectoryId;
            this.GroupName = model.GroupName;

            return;
        }

        [Display(Name = "UserNameAttribute", ResourceType = typeof(BeltaTor_Mvc_Resources))]
        public string UserName { get; set; }
        [Display(Name = "DisplayNameAttribute", ResourceType = typeof(BeltaTor_Mvc_Resources))]
        public string DisplayName { get; set; }
        [Display(Name = "EmailAddressAttribute", ResourceType = typeof(BeltaTor_Mvc_Resources))]
        public string Email { get; set; }
        [Display(Name = "PhoneNumberAttribute", ResourceType = typeof(BeltaTor_Mvc_Resources))]
        public string Phone { get; set; }
        [Display(Name = "UniqueDirectoryIdAttribute", ResourceType = typeof(BeltaTor_Mvc_Resources))]
        public string UniqueDirectoryId { get; set; }
        [Display(Name = "GroupNameAttribute", ResourceType = typeof(BeltaTor_Mvc_Resources))]
        public string GroupName { get; set; }

        public void SaveToModel(DirectoryFieldMappings model, bool saveAdvancedFields)
        {
            // When false, the model's group name, unique directory id and user name keep their
            // current values. The three lines after this block overwrite their targets either way,
            // even with null.
            if (saveAdvancedFields) {
                model.GroupName = this.GroupName;
                model.UniqueDirectoryId = this.UniqueDirectoryId;
                model.UserName = this.UserName;
            }
            model.DisplayName = this.DisplayName;
            model.Email = this.Email;
            model.Phone = this.Phone;
            return;
        }
    }
}
