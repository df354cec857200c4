/*
 * Maps AuditSession as a lazily loaded ActiveRecord entity adding nothing to AuditSessionBase.
 */
using System;
using Castle.ActiveRecord;
using NHibernate;
using NHibernate.Envers;
using NHibernate.Type;

namespace BelriZo.Business.Data
{
    [ActiveRecord(Lazy = true)]
    public class AuditSession: AuditSessionBase
    {
    }
}
