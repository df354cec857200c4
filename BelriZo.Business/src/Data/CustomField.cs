/*
 * Maps custom fields with ActiveRecord and stores CustomFieldType enum values as strings through
 * NHibernate.
 */
using System;
using System.Web;
using Castle.ActiveRecord;
using NHibernate.Type;

namespace BelriZo.Business.Data
{
    [ActiveRecord(Lazy = true)]
    public class CustomField : CustomFieldBase
    {
    }

    public class BelriZoModelEnumStringUserTypeCustomFieldType : EnumStringType<CustomFieldType>
    {
    }
}
