/*
 * Injectable notification contract: given a data context, a credential object and a predicate
 * choosing which notification triggers apply, it sends with an action title and optional usage
 * comment.
 */
using System;
using System.Linq.Expressions;
using Pleasant.DependencyInjection;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    [Injectable]
    public interface IBelriZoNotificationService
    {
        void Send (BelriZoDataContext dataContext, 
                   ICredentialObject credentialObject,
                   Expression<Func<INotificationTrigger, bool>> triggerSelector,
                   string actionTitle,
                   string usageComment = null);
    }
}
