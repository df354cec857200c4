using System;
using Castle.ActiveRecord;
using Common.Logging;
using Newtonsoft.Json;
using BelriZo.Localization.Settings;
using BelriZo.Localization.Settings.Admin;
using BelriZo.Licensing;
using Pleasant.Activation;
using Pleasant.Activation.Web;
using Pleasant.Challenge.Consumer;
using Pleasant.Localization;
using Pleasant.Modelling;
using Pleasant.Modelling.Common;
using Pleasant.Modelling.Json;
using Pleasant.Products;

// ReSharper disable once CheckNamespace
namespace BelriZo.Business.Data
{
    /// <summary>
    /// Lazy loading hands out NHibernate proxies; touching members after the session closes fails,
    /// and added members must stay virtual.
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class ClientConfig: ClientConfigBase
    {
    }
}
