/*
 * Maps ClientConfig as a lazily loaded ActiveRecord entity that adds no members to
 * ClientConfigBase.
 */
using System;
using Castle.ActiveRecord;
using Common.Logging;
using Newtonsoft.Json;
using BelriZo.Licensing;
using Pleasant.Activation;
using Pleasant.Products;

// ReSharper disable once CheckNamespace
namespace BelriZo.Business.Data
{
    /// <summary>
    /// Lazy loading lets NHibernate hand out proxies that fetch the row on first access.
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class ClientConfig: ClientConfigBase
    {
    }
}
