/*
 * Registration form model carrying a username, an optional display name and email, and a password
 * entered twice. Annotations require the username and both passwords, check the email format, and
 * require the confirmation to equal Password. Labels and the mismatch message come from the
 * resource class.
 */
using System.ComponentModel.DataAnnotations;
using BeltaTor.Mvc.Localization;
using Pleasant.Web.Mvc.ViewModel;

namespace BeltaTor.Mvc.Models.Account
{
    public class VMAccount_Register : VMBase<VMAccount_Register, BeltaTor.Model.IUser>
    {
        private ModelMap IdMap;

        private ModelMap UserNameMap;

        private ModelMap DisplayNameMap;

        private ModelMap EmailMap;

        [Display(Name = nameof(BeltaTor_Mvc_Resources.Username), ResourceType = typeof(BeltaTor_Mvc_Resources))]
        [Required]
        public string UserName { get; set; }

        [Display(Name = nameof(BeltaTor_Mvc_Resources.DisplayName), ResourceType = typeof(BeltaTor_Mvc_Resources))]
        public string DisplayName { get; set; }

        [EmailAddress]
        [Display(Name = nameof(BeltaTor_Mvc_Resources.EmailAddress), ResourceType = typeof(BeltaTor_Mvc_Resources))]
        public string Email { get; set; }

        [Required]
        [Display(Name = nameof(BeltaTor_Mvc_Resources.Password), ResourceType = typeof(BeltaTor_Mvc_Resources))]
        [DataType(DataType.Password)]
        public string Password { get; set; }

        [Compare(nameof(Password), ErrorMessageResourceName = nameof(BeltaTor_Mvc_Resources.PasswordMatch), ErrorMessageResourceType = typeof(BeltaTor_Mvc_Resources))]
        [DataType(DataType.Password)]
        [Display(Name = nameof(BeltaTor_Mvc_Resources.Confirm), ResourceType = typeof(BeltaTor_Mvc_Resources))]
        [Required]
        public string ConfirmPassword { get; set; }

        /// <summary>
        /// Pairs IdMap, UserNameMap, DisplayNameMap and EmailMap with the matching IUser
        /// properties. Password and ConfirmPassword get no map here, so they are not tied to any
        /// model member.
        /// </summary>
        public VMAccount_Register() : base(true)
        {
            IdMap = ModelMap(m => m.Id);
            UserNameMap = ModelMap(m => m.UserName);
            DisplayNameMap = ModelMap(m => m.DisplayName);
            EmailMap = ModelMap(m => m.Email);
        }
    }
}
