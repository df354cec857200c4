using System.ComponentModel;

namespace Pleasant.Templating.Mvc.Models
{
    /// <summary>
    ///     Base VM for a <see cref="TextContentPart" />
    /// </summary>
    public abstract class VMTextContentPartBase<TPart> : VMContentPartBase<TPart> where TPart : TextContentPart
    {
        /// <summary>
        ///     <see cref="TextContentPart.CharLimit" />
        /// </summary>
        [ReadOnly(true)]
        public int? CharLimit { get; set; }

        /// <summary>
        ///     <see cref="TextContentPart.MultiLine" />
        /// </summary>
        [ReadOnly(true)]
        public bool MultiLine { get; set; }

        /// <summary>
        /// Copies the part's limit and multi-line flag so the form can size the text input; both
        /// are read-only to editors.
        /// </summary>
        protected override void LoadTemplatePartProperties(TPart templatePart)
        {
            // Calls the base first so any loading it does comes before these text settings.
            base.LoadTemplatePartProperties(templatePart);
            // Throws if the part passed in is null, for example when the model's part is of
            // another type.
            CharLimit = templatePart.CharLimit;
            MultiLine = templatePart.MultiLine;
        }
    }

    /// <summary>
    ///     VM for a <see cref="TextContentPart" />
    /// </summary>
    public class VMTextContentPart : VMTextContentPartBase<TextContentPart>
    {
    }

    /// <summary>
    ///     VM for a <see cref="SubjectContentPart" />
    /// </summary>
    public class VMSubjectContentPart : VMTextContentPartBase<SubjectContentPart>
    {
    }

    /// <summary>
    ///     VM for a <see cref="TextBodyContentPart" />
    /// </summary>
    public class VMTextBodyContentPart : VMTextContentPartBase<TextBodyContentPart>
    {
    }
}
