/*
 * Pairs one ItemType flag with the text name that ItemTypeHelper.GetList assigns to it.
 */
using BelriZo.Business.Data;
using Pleasant.Reflection;
using Pleasant.Conversion;
using System.Net.Mail;
using Pleasant.Configuration;
using BelriZo;
using NHibernate.Criterion;
using Newtonsoft.Json;

namespace BelriZo.Business.Data
{
    public class ItemInfo
    {
        public ItemType Item { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Stores both values unchanged; no check is made on either.
        /// </summary>
        public ItemInfo(ItemType item, string name)
        {
            this.Item = item;
            this.Name = name;
        }
    }
}
