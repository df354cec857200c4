/*
 * Reports which ItemAction values can target credentials (ItemShow and CredentialHistory) and
 * which can target credential groups (ItemShow only); every other action returns false for both.
 */
using BelriZo.Business.Data;
using Pleasant.Reflection;
using Pleasant.Conversion;
using System.Net.Mail;
using Pleasant.Configuration;
using BelriZo;
using NHibernate.Criterion;

namespace BelriZo.Business
{
    public static class ItemActionExtensions
    {
        public static bool AcceptsCredentials(this ItemAction a)
        {
            return a == ItemAction.ItemShow || a == ItemAction.CredentialHistory;
        }

        public static bool AcceptsCredentialGroups(this ItemAction a)
        {
            return a == ItemAction.ItemShow;
        }
    }
}
