/*
 * Presents a two-factor provider read-only, keyed by a string identifier. The constructor binds
 * Identifier, Name and Description from the ITwoFactorProvider model through three ModelMap
 * fields. ModelExists returning false reports no stored model for any instance.
 */
namespace BeltaTor.Mvc.Models.TwoFactor
{
    using BeltaTor.TwoFactor;
    using Pleasant.Web.Mvc.ViewModel;
    using System.ComponentModel.DataAnnotations;

    [System.ComponentModel.ReadOnly(true)]
    public class VMTwoFactorProvider : VMBaseGeneric<VMTwoFactorProvider, ITwoFactorProvider, string>
    {
        public VMTwoFactorProvider()
            : base(false)
        {
            // Each map pairs a model member with this view model.
            IdMap = VMBaseDynamic<VMTwoFactorProvider, ITwoFactorProvider>.ModelMap(m => m.Identifier);
            NameMap = VMBaseDynamic<VMTwoFactorProvider, ITwoFactorProvider>.ModelMap(m => m.Name);
            DescriptionMap = VMBaseDynamic<VMTwoFactorProvider, ITwoFactorProvider>.ModelMap(m => m.Description);
        }

        public string Name { get; set; }
        public string Description { get; set; }
        
        protected override bool ModelExists()
        {
            // Returns a constant, independent of any model.
            return false;
        }

        private Pleasant.Web.Mvc.ViewModel.ModelMap IdMap;
        private Pleasant.Web.Mvc.ViewModel.ModelMap NameMap;
        private Pleasant.Web.Mvc.ViewModel.ModelMap DescriptionMap;
    }
}
