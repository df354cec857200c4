/*
 * Builds a read-only list of MVC select options from a select-list template part; the base load
 * hands in the model's part as TPart, and this override fills Items from its entries.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web.Mvc;

namespace Pleasant.Templating.Mvc.Models
{
    /// <summary>
    ///     Base VM for a <see cref="SelectListContentPart" />
    /// </summary>
    public abstract class VMSelectListContentPartBase<TPart> : VMContentPartBase<TPart>
        where TPart : SelectListContentPart
    {
        /// <summary>
        ///     <see cref="SelectListContentPart.SelectListItems" />
        /// </summary>
        [ReadOnly(true)]
        public IEnumerable<SelectListItem> Items { get; set; }

        protected override void LoadTemplatePartProperties(TPart templatePart)
        {
            base.LoadTemplatePartProperties(templatePart);
            // Each entry's Key becomes the shown Text and its Value the submitted Value; LINQ
            // Select is deferred, so the mapping runs each time Items is enumerated.
            Items = templatePart.SelectListItems.Select(i => new SelectListItem {Text = i.Key, Value = i.Value});
        }
    }

    /// <summary>
    ///     VM for a <see cref="SelectListContentPart" />
    /// </summary>
    public class VMSelectListContentPart : VMSelectListContentPartBase<SelectListContentPart>
    {
    }
}
