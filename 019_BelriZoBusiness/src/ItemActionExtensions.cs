using Pleasant.Data;
using BelriZo.Business.Data;
using Pleasant.Reflection;
using BelriZo.Configuration;
using Pleasant.Conversion;
using BelriZo.Business.Util;
using System.Net.Mail;
using BelriZo.Converter;
using BelriZo.Converter.Events;
using Pleasant.Configuration;
using BelriZo;
using NHibernate.Criterion;
using BelriZo.Business.Exceptions;

namespace BelriZo.Business
{
    public static class ItemActionExtensions
    {
        /// <summary>
        /// Only these two actions take a credential as their parameter.
        /// </summary>
        public static bool AcceptsCredentials(this ItemAction a)
        {
            return a == ItemAction.NoParameter || a == ItemAction.CredentialHistory;
        }

        public static bool AcceptsCredentialGroups(this ItemAction a)
        {
            return a == ItemAction.ItemShow;
        }
    }
}
