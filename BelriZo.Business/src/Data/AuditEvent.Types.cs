/*
 * Declares an NHibernate type that stores AuditStatusEnum values in a column as their enum names.
 */
using System.Data.Common;
using System.Data.SqlClient;
using NHibernate;
using NHibernate.SqlCommand;
using NHibernate.Type;

// ReSharper disable once CheckNamespace
namespace BelriZo.Business.Data
{
    public class BelriZoModelEnumStringUserTypeAuditStatusEnum: EnumStringType<AuditStatusEnum>
    {}
}
