/*
 * Holds the fields of a new-user form and writes them onto an IUser. Both constructors build the
 * same four model maps for id, user name, display name and policy. They differ only in how
 * InitialRoles is seeded. DoSpecialSaveToModel then sets email and phone with their confirmed
 * flags and attaches the chosen roles.
 */
namespace BeltaTor.Mvc.Models.User
{
    using Kendo.Mvc.Extensions;
    using MelveTec;
    using BeltaTor.Model;
    using BeltaTor.Mvc.Localization;
    using Pleasant.Web.Mvc.ViewModel;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;

    public class VMUser_Create : VMBase<VMUser_Create, IUser>
    {
        /// <summary>
        /// Each is assigned once in each constructor and is not otherwise used in this class.
        /// </summary>
        private ModelMap IdMap;
        private ModelMap UserNameMap;
        private ModelMap DisplayNameMap;
        private ModelMap DirectPolicyMap;

        public VMUser_Create() : base(true)
        {
            IdMap = ModelMap(m => m.Id);
            UserNameMap = ModelMap(m => m.UserName);
            DisplayNameMap = ModelMap(m => m.DisplayName);
            DirectPolicyMap = ModelMapId<IUserPolicy>(m => m.DirectPolicy);

            // An empty sequence rather than null lets the Contains call in DoSpecialSaveToModel
            // run when no roles were given.
            InitialRoles = Enumerable.Empty<Guid>();
        }

        public VMUser_Create(IEnumerable<IRole> initialRoles) : base(true)
        {
            IdMap = ModelMap(m => m.Id);
            UserNameMap = ModelMap(m => m.UserName);
            DisplayNameMap = ModelMap(m => m.DisplayName);
            DirectPolicyMap = ModelMapId<IUserPolicy>(m => m.DirectPolicy);

            // Only the role ids are kept, and ToList copies them once so later reads do not re-run
            // the query over initialRoles. A null argument makes Select throw.
            InitialRoles = initialRoles.Select(x => x.Id).ToList();
        }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Username")]
        [Required]
        public string UserName { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DisplayName")]
        public string DisplayName { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "EmailAddress")]
        public string Email { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "EmailAddressConfirmedQuestion")]
        public bool EmailConfirmed { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "PhoneNumber")]
        public string Phone { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "PhoneNumberConfirmedQuestion")]
        public bool PhoneConfirmed { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "InitialRoles")]
        public IEnumerable<Guid> InitialRoles { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Policy")]
        public Guid? DirectPolicy { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Password")]
        [Required]
        [DataType(DataType.Password)]
        public string Password { get; set; }

        [DataType(DataType.Password)]
        [Required]
        [Compare("Password", ErrorMessageResourceType = typeof(BeltaTor_Mvc_Resources), ErrorMessageResourceName = "PasswordMatch")]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "PasswordConfirm")]
        public string ConfirmPassword { get; set; }

        protected override void DoSpecialSaveToModel(IUser model)
        {
            // The setters take each confirmed flag together with its value.
            model.SetEmail(Email, EmailConfirmed);
            model.SetPhoneNumber(Phone, PhoneConfirmed);

            // Roles are looked up in the repository by id, so ids with no matching role are
            // skipped. For example, InitialRoles {A, B} where only A exists adds just A.
            using (var dataScope = new DataScope(RepoSource.Inherit<IRole>()))
                model.DirectRoles.AddRange(dataScope.Repository.Linq<IRole>().Where(x => InitialRoles.Contains(x.Id)));
        }
    }
}
