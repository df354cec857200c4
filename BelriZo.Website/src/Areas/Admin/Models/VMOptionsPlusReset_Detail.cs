/*
 * Read-only detail view model for user options. Each ModelMap field pairs a display property with
 * an expression over IUserOptions, and related objects are reduced to text for showing. The
 * default policy and the reset policy are shown by their Name, and initial roles become a list of
 * role names. The three flags are copied as plain booleans. No save logic is declared here, which
 * matches the class-level ReadOnly attribute.
 */
using BelriZo.Business.Data;
using BelriZo.Localization;
using MelveTec;
using Pleasant.Extensions;
using BeltaTor.Mvc;
using BeltaTor.Mvc.Localization;
using Pleasant.Web.Mvc.ViewModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;

namespace BelriZo.Website.Areas.Admin.Models
{
    [ReadOnly(true)]
    public class VMOptionsPlusReset_Detail : VMBase<VMOptionsPlusReset_Detail, IUserOptions>
    {
        ModelMap IdMap = VMBaseDynamic<VMOptionsPlusReset_Detail, IUserOptions>.ModelMap(m => m.Id);

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "ConfirmedEmailRequired")]
        public bool EmailConfirmationRequired { get; set; }
        ModelMap EmailConfirmationRequiredMap = VMBaseDynamic<VMOptionsPlusReset_Detail, IUserOptions>.ModelMap(m => m.EmailConfirmationRequired);

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "ManualConfirmationRequired")]
        public bool ManualConfirmationRequired { get; set; }
        ModelMap ManualConfirmationRequiredMap = VMBaseDynamic<VMOptionsPlusReset_Detail, IUserOptions>.ModelMap(m => m.ManualConfirmationRequired);

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DefaultPolicy")]
        public string DefaultPolicy { get; set; }
        /// <summary>
        /// The mapping reads through the related policy to its Name, so the view shows a label
        /// rather than the policy's identity; the Edit model maps the same option by id instead.
        /// </summary>
        ModelMap DefaultPolicyMap = VMBaseDynamic<VMOptionsPlusReset_Detail, IUserOptions>.ModelMap(m => m.DefaultPolicy.Name);

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "DefaultResetPolicy")]
        public string DefaultResetPolicy { get; set; }
        ModelMap DefaultResetPolicyMap = VMBaseDynamic<VMOptionsPlusReset_Detail, IUserOptions>.ModelMap(m => m.DefaultResetPolicy.Name);

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "InitialRoles")]
        public IEnumerable<string> InitialRoles { get; set; }
        /// <summary>
        /// ToList turns the role names into a list that fits the IEnumerable&lt;string&gt;
        /// property, with one entry per initial role.
        /// </summary>
        ModelMap InitialRolesMap = VMBaseDynamic<VMOptionsPlusReset_Detail, IUserOptions>.ModelMap(m => m.InitialRoles.Select(x => x.Name).ToList());

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "AllowRememberMe")]
        public bool AllowRememberMe { get; set; }
        ModelMap AllowRememberMeMap = VMBaseDynamic<VMOptionsPlusReset_Detail, IUserOptions>.ModelMap(m => m.AllowRememberMe);

        public VMOptionsPlusReset_Detail() : base(true) { }
    }
}
