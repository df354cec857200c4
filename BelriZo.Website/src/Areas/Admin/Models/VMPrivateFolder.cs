/*
 * Read-only row showing a user's full name, user name and whether a private folder exists for
 * them. It builds on VMBase over IUser.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business.Data;
using Pleasant.Web.Mvc.ViewModel;
using BelriZo.Localization;

namespace BelriZo.Website.Areas.Admin.Models
{
    [ReadOnly(true)]
    public class VMPrivateFolder : VMBase<VMPrivateFolder, IUser>
    {
        /// <summary>
        /// These ModelMap fields are declared here but not set anywhere in this class.
        /// </summary>
        ModelMap IdMap;
        ModelMap FullNameMap;
        ModelMap UserNameMap;
        ModelMap HasFolderMap;

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "FullName")]
        public String FullName { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "PrivateFolderUserName")]
        public String UserName { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "PrivateFolderExistsForUser")]
        public Boolean HasFolder { get; set; }
    }
}
