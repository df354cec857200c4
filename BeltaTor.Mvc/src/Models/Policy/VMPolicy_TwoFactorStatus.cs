/*
 * Builds read-only rows that list each two-factor provider and whether it is enabled. FromList
 * matches each provider to a configuration by identifier, loads Name and Description from the
 * provider through the base mapper, and sorts enabled providers first, then by name.
 */
using BeltaTor.TwoFactor;
using Pleasant.Web.Mvc.ViewModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BeltaTor.Mvc.Models.Policy
{
    [ReadOnly(true)]
    public class VMPolicy_TwoFactorStatus : VMBaseGeneric<VMPolicy_TwoFactorStatus, ITwoFactorProvider, string>
    {
        public VMPolicy_TwoFactorStatus()
            : base(false) { }

        private ModelMap IdMap =
            ModelMap(m => m.Identifier);

        protected override bool ModelExists()
        {
            return false;
        }

        private ModelMap NameMap =
            ModelMap(m => m.Name);

        public string Name { get; set; }

        private ModelMap DescriptionMap =
            ModelMap(m => m.Description);

        public string Description { get; set; }

        public bool Enabled { get; set; }

        public static IEnumerable<VMPolicy_TwoFactorStatus> FromList(
            IEnumerable<ITwoFactorProvider> twoFactorProviders,
            IEnumerable<TwoFactorConfiguration> twoFactorConfigurations
        )
        {
            // The query is deferred, so matching and sorting run again each time the result is
            // enumerated.
            return twoFactorProviders
                .Select(p =>
                {
                    // SingleOrDefault throws if two configurations name the same provider; with no
                    // match, the provider is shown as disabled.
                    var configuration = twoFactorConfigurations
                        .SingleOrDefault(c => c.Provider == p.Identifier);

                    var model = FromModel(p);
                    model.Enabled = configuration != null && !configuration.Disabled;

                    return model;
                })
                .OrderByDescending(x => x.Enabled)
                .ThenBy(x => x.Name);
        }
    }
}
