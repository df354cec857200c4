/*
 * Read-only summary of the user policy that actually applies to a user, including how the user
 * came to have it.
 */
using System.ComponentModel;
using Pleasant.Web.Mvc.ViewModel;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using CommonServiceLocator;

namespace BeltaTor.Mvc.Models.User
{
    [ReadOnly(true)]
    public class VMUser_Detail_Policy : VMBase<VMUser_Detail_Policy, IUserPolicy>
    {
        private ModelMap IdMap;
        private ModelMap NameMap;

        public VMUser_Detail_Policy()
            : base(true)
        {
            IdMap = ModelMap(m => m.Id);
            NameMap = ModelMap(m => m.Name);
        }

        public string Name { get; set; }
        public PolicyInheritanceType InheritanceType { get; set; }

        public static VMUser_Detail_Policy FromModel(IUser model, IIdentityConfiguration configuration)
        {
            // Resolves the policy in effect for this user under the given configuration, before
            // the policy is mapped to a view model.
            var policy = model.GetAppliedPolicy<IUserPolicy>(configuration);
            var vm = FromModel(policy);
            // Compares by reference. It gives Direct when the applied policy is the user's own or
            // the configuration default, and Role otherwise. For example, a user with no direct
            // policy who receives the default gets Direct.
            vm.InheritanceType = model.DirectPolicy == policy ? PolicyInheritanceType.Direct : (configuration.GetDefaultPolicy<IUserPolicy>() == policy ? PolicyInheritanceType.Direct : PolicyInheritanceType.Role);
            return vm;
        }
    }
}
