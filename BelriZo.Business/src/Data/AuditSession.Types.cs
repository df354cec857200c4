/*
 * Declares an NHibernate type that stores AuditSessionType values as their enum names.
 */
using System.Data.Common;
using System.Data.SqlClient;
using NHibernate;
using NHibernate.SqlCommand;
using NHibernate.Type;

namespace BelriZo.Business.Data
{
    public class BelriZoModelEnumStringUserTypeAuditSessionType: EnumStringType<AuditSessionType>
    {}
}
