/*
 * Gathers all the sections of a user's read-only detail view into one object, with each section
 * built by its own type's FromModel from the same IUser.
 */
using BeltaTor.Model;
using Pleasant.Web.Mvc.ViewModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;


using BeltaTor.Mvc.Localization;
namespace BeltaTor.Mvc.Models.User
{  
    [ReadOnly(true)]
    public class VMUser_Detail
    {
        public VMUser_Detail_General General { get; set; }
        public VMUser_Detail_Directory Directory { get; set; }
        public IEnumerable<VMUser_RoleInfo> Roles { get; set; }
        public VMUser_Detail_Policy Policy { get; set; }
        public VMUser_Detail_TwoFactor TwoFactor { get; set; }
        public VMUser_Action_Data ActionData { get; set; }

        /// <summary>
        /// Only Policy and TwoFactor also receive the identity configuration; the other sections
        /// read the user alone. Directory ends up null for a user whose Directory is null, because
        /// that section's FromModel returns null in that case.
        /// </summary>
        public static VMUser_Detail FromModel(IUser model, IIdentityConfiguration configuration)
        {
            return new VMUser_Detail
            {
                General = VMUser_Detail_General.FromModel(model),
                Directory = VMUser_Detail_Directory.FromModel(model),
                Roles = VMUser_RoleInfo.FromModel(model),
                Policy = VMUser_Detail_Policy.FromModel(model, configuration),
                TwoFactor = VMUser_Detail_TwoFactor.FromModel(model, configuration),
                ActionData = VMUser_Action_Data.FromModel(model)
            };
        }
    }


    
}
