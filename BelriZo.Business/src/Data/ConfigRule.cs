/*
 * Concrete, lazily loaded ActiveRecord entity whose mapped state and behaviour all come from
 * ConfigRuleBase.
 */
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System;
using System.ComponentModel.DataAnnotations;
using MelveTec;
using Pleasant.Templating;
using Pleasant.Processing;
using BeltaTor.Model;
using Pleasant.VirtualFileSystem;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework;

namespace BelriZo.Business.Data
{
    [ActiveRecord(Lazy = true)]
    public class ConfigRule : ConfigRuleBase
    {
        public ConfigRule()
        {
        }
    }
}
