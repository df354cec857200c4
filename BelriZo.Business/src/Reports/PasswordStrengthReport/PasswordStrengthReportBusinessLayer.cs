/*
 * Builds a password strength report for the current user. StrengthReportGetCredentials loads the
 * credentials whose passwords that user may see and rates each one through GetPassStr and the
 * injected IPasswordStrengthMeasurer. It keeps only those at or below a strength limit and drops
 * expired credentials unless asked to show them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NHibernate.Linq;
using BelriZo.Business.AccessVerification;
using MelveTec;

namespace BelriZo.Business.Reports.PasswordStrengthReport
{
    class PasswordStrengthReportBusinessLayer : IPasswordStrengthReportBusinessLayer  
    {
        private IPasswordStrengthMeasurer _strengthMeasurer;

        public PasswordStrengthReportBusinessLayer(IPasswordStrengthMeasurer passwordStrengthMeasurer)
        {
            _strengthMeasurer = passwordStrengthMeasurer;
        }

        public IDictionary<Credential, PasswordStrength> StrengthReportGetCredentials(BelriZoDataContext dataContext, bool showExpired, int maxStr)
        {
            using (var s = new DataScope())            
            {
                // The first ToDictionary runs the query and calls GetPassStr once per credential,
                // and each call opens its own DataScope and reloads the credential. The filtering
                // that follows happens in memory. A credential is kept when Expires is null or not
                // yet past, or when showExpired is true.
                return 
                    s.Repository.Linq<Data.ICredential>()
                    .Where(CredentialObjectExpressions.IsCredentialPasswordVisible(dataContext.CurrentUser))
                    .Select(x => Credential.FromDataModel(x, dataContext.CurrentUser))
                    .ToDictionary(x => x, x => GetPassStr(dataContext, x.Id))
                    .Where(x => x.Value.NumericalStrength <= maxStr)
                    .Where(x => showExpired || x.Key.Expires == null || x.Key.Expires.Value >= DateTimeOffset.Now) 
                    .ToDictionary(x => x.Key, x => x.Value);
            }
        }


        private PasswordStrength GetPassStr(BelriZoDataContext dataContext, Guid credentialId)
        {
            PasswordStrength ps;
            using (var s = new DataScope())
            {
                var cred = s.Repository.Linq<Data.ICredential>()
                        .Fetch(x => x.AccessRows)
                        .SingleOrDefault(c => c.Id == credentialId);

                // A missing id raises BLFaultExceptionInvalidArgument, which aborts the whole
                // report.
                if (cred == null)
                    throw new BLFaultExceptionInvalidArgument(BelriZoBusinessLayer.ErrorMessageCredentialNotFound);

                try
                {
                    ps = _strengthMeasurer.PasswordStrength(cred.PlainTextPassword);
                }
                catch(Exception)
                {
                    // Any measurer error yields NumericalStrength -1 with a localized error text.
                    // With maxStr of 0 or above, such credentials still pass the strength filter
                    // and appear in the report.
                    ps = new PasswordStrength 
                    {
                        DescriptiveStrength = BelriZo.Localization.BelriZo_Website_Resources.PasswordStrengthError,
                        NumericalStrength = -1 
                    };
                }
                            
                return ps;
            }            
        }
    }
}
