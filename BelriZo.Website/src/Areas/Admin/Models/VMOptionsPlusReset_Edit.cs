/*
 * Edit form model for the same user options, holding policies and roles as Guid ids rather than
 * names so a form can post its selections back. The flags and both policies are mapped by ModelMap
 * fields, the policies through ModelMapId for IUserPolicy. Initial roles have no map and are
 * handled by the two overrides: loading copies role ids out of the model, and saving replaces the
 * model's roles with those looked up by the posted ids.
 */
using BelriZo.Business.Data;
using BelriZo.Localization;
using MelveTec;
using Pleasant.Extensions;
using BeltaTor.Mvc.Localization;
using Pleasant.Web.Mvc.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMOptionsPlusReset_Edit : VMBase<VMOptionsPlusReset_Edit, IUserOptions>
    {
        ModelMap IdMap = VMBaseDynamic<VMOptionsPlusReset_Edit, IUserOptions>.ModelMap(m => m.Id);

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "EmailConfirmationRequiredQuestion")]
        public bool EmailConfirmationRequired { get; set; }
        ModelMap EmailConfirmationRequiredMap = VMBaseDynamic<VMOptionsPlusReset_Edit, IUserOptions>.ModelMap(m => m.EmailConfirmationRequired);

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "ManualConfirmationRequiredQuestion")]
        public bool ManualConfirmationRequired { get; set; }
        ModelMap ManualConfirmationRequiredMap = VMBaseDynamic<VMOptionsPlusReset_Edit, IUserOptions>.ModelMap(m => m.ManualConfirmationRequired);

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DefaultPolicy")]
        public Guid DefaultPolicy { get; set; }
        ModelMap DefaultPolicyMap = VMBaseDynamic<VMOptionsPlusReset_Edit, IUserOptions>.ModelMapId<IUserPolicy>(m => m.DefaultPolicy);

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "DefaultResetPolicy")]
        public Guid DefaultResetPolicy { get; set; }
        ModelMap DefaultResetPolicyMap = VMBaseDynamic<VMOptionsPlusReset_Edit, IUserOptions>.ModelMapId<IUserPolicy>(m => m.DefaultResetPolicy);

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "InitialRoles")]
        public IEnumerable<Guid> InitialRoles { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "AllowRememberMe")]
        public bool AllowRememberMe { get; set; }
        ModelMap AllowRememberMeMap = VMBaseDynamic<VMOptionsPlusReset_Edit, IUserOptions>.ModelMap(m => m.AllowRememberMe);

        protected override void DoSpecialLoadFromModel(IUserOptions model, bool displayFieldsOnly)
        {
            // When only display fields are wanted, role ids are not loaded and InitialRoles keeps
            // whatever value it already had.
            if (displayFieldsOnly)
            {
                return;
            }

            InitialRoles = model.InitialRoles.Select(x => x.Id).ToList();
        }

        protected override void DoSpecialSaveToModel(IUserOptions model)
        {
            // Clearing first makes the save a replacement, so roles left unselected on the form
            // are removed, which appending alone would not do. A null or empty InitialRoles
            // therefore saves the options with no initial roles.
            model.InitialRoles.Clear();
            if (InitialRoles != null && InitialRoles.Any())
            {
                using (var dataScope = new DataScope(RepoSource.Inherit<IRole>()))
                {
                    // Only roles whose Id appears in the posted list are added, so ids that match
                    // no role are dropped without error. For example, posting ids A and B when
                    // only A exists adds just role A.
                    model.InitialRoles.AddRange(dataScope.Repository.Linq<IRole>().Where(x => InitialRoles.Contains(x.Id)));
                }
            }
        }

        public VMOptionsPlusReset_Edit() : base(true) { }
    }
}
