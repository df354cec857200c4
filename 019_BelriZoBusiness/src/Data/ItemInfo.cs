using Pleasant.Data;
using BelriZo.Business.Data;
using Pleasant.Reflection;
using BelriZo.Configuration;
using Pleasant.Conversion;
using BelriZo.Business.Util;
using System.Net.Mail;
using BelriZo.Converter;
using BelriZo.Converter.Events;
using Pleasant.Configuration;
using BelriZo;
using NHibernate.Criterion;
using BelriZo.Business.Exceptions;
using Newtonsoft.Json;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Pairs a changed item kind with the name used for it.
    /// </summary>
    public class ItemInfo
    {
        public ItemType Item { get; set; }
        public string Name { get; set; }
        public ItemInfo(ItemType item, string name)
        {
            this.Item = item;
            this.Name = name;
        }
    }
}
