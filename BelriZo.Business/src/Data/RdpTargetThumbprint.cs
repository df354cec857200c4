/*
 * Concrete RdpTargetThumbprint entity mapped lazily by ActiveRecord; its ServerName and Thumbprint
 * columns and its equality rules come from RdpTargetThumbprintBase.
 */
using System;
using System.Windows;
using System.Xml.Serialization;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System.ComponentModel.DataAnnotations;

namespace BelriZo.Business.Data
{
    [global::Castle.ActiveRecord.ActiveRecordAttribute(Lazy=true)]
    public class RdpTargetThumbprint : global::BelriZo.Business.Data.RdpTargetThumbprintBase
    {
    }
}
