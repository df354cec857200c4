namespace Pleasant.Templating
{
    /// <summary>
    /// A non-content part of a template, such as a conditional render expression.
    /// </summary>
    public abstract class TemplatePart : ITemplatePart
    {
        /// <summary>
        /// The name on the front-end
        /// </summary>
        public abstract string Name { get; }
        /// <summary>
        /// A description for what this part is supposed to do.
        /// </summary>
        public abstract string Description { get; }

        /// <summary>
        /// Null means the part has no default content; subclasses override to supply one.
        /// </summary>
        public virtual string DefaultContent
        {
            get { return null; }
        }

        /// <summary>
        /// Set once by the constructor; ContentPart always passes true, as does
        /// ConditionalRenderPart.
        /// </summary>
        public bool IsRendered { get; private set; }

        protected TemplatePart(bool isRendered)
        {
            IsRendered = isRendered;
        }

        /// <summary>
        /// Sealed so every part keeps type-based equality, which lets a fresh instance find its
        /// entry in a dictionary keyed by parts.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            // Our part info is based on the type. Anything of the same type is equivalant.
            var other = obj as ITemplatePart;
            // Two instances of the same concrete type are equal even if their other values differ;
            // a subtype is never equal to its base.
            return other != null && GetType() == other.GetType();
        }

        public sealed override int GetHashCode()
        {
            // Must stay consistent with Equals: every instance of one type hashes alike.
            return GetType().GetHashCode();
        }
    }
}
