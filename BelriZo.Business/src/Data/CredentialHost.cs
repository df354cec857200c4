/*
 * Maps credential hosts with ActiveRecord and stores CredentialHostType enum values as strings
 * through NHibernate.
 */
using System;
using Castle.ActiveRecord;
using NHibernate.Type;

namespace BelriZo.Business.Data
{
    [ActiveRecord(Lazy = true)]
    public class CredentialHost : CredentialHostBase
    {
    }

    public class BelriZoModelEnumStringUserTypeCredentialHostType : EnumStringType<CredentialHostType>
    {
    }

}
