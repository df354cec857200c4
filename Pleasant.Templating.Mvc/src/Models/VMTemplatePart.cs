using System;
using System.Web.Mvc;

namespace Pleasant.Templating.Mvc.Models
{
    /// <summary>
    ///     Non-generic base class for VM equivalents of <see cref="ITemplatePart" />
    /// </summary>
    public abstract class VMTemplatePart : VMTemplatePartBase
    {
        /// <summary>
        /// Lets callers holding only the non-generic base find which template part type this view
        /// model handles.
        /// </summary>
        public abstract Type ForType { get; }
    }

    /// <summary>
    ///     Generic base class for VM equivalents of <see cref="ITemplatePart" />
    /// </summary>
    public abstract class VMTemplatePart<TPart> : VMTemplatePart where TPart : class, ITemplatePart
    {
        public sealed override Type ForType => typeof(TPart);

        protected override void DoSpecialLoadFromModel(ITemplateContent model, bool displayFieldsOnly)
        {
            base.DoSpecialLoadFromModel(model, displayFieldsOnly);
            // The "as" cast yields null when the model's part is not a TPart, so overrides receive
            // null rather than an exception.
            LoadTemplatePartProperties(model.TemplatePart as TPart);
        }

        /// <summary>
        ///     Load the properties of the <paramref name="templatePart" />.
        /// </summary>
        protected virtual void LoadTemplatePartProperties(TPart templatePart) { }
    }
}
