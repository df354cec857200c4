using System;
using System.Collections.Generic;
using BelriZo.MultiTenantDemo.Data.Model;
using MelveTec;
using SelviTia.Support;

namespace BelriZo.MultiTenantDemo.Data
{
    /// <summary>
    /// The demo's own database: one table of the tenants (MultiTenantInfo).
    /// </summary>
    public class MultiTenantDatabaseStructure : ModelDatabaseStructure
    {
        public override long Version
        {
            get { return 1; }
        }

        public override long MinCompatibleVersion
        {
            get { return 1; }
        }

        public override ModelInformation GetModelInformation()
        {
            // IMultiTenantInfo is served by MultiTenantInfo, the only table; there are no
            // relations.
            return new ModelInformation(new[] { typeof(MultiTenantInfo) }, new Type[0],
                new[] { new KeyValuePair<Type, Type>(typeof(IMultiTenantInfo), typeof(MultiTenantInfo)) }, new RelationInfo[0]);
        }
    }
}
