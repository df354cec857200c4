using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Pleasant.Templating
{
    /// <summary>
    /// Read-only view over rendered values keyed by part; key lookups rely on TemplatePart's
    /// type-based equality.
    /// </summary>
    public class RenderedTemplate : IEnumerable<KeyValuePair<ITemplatePart, string>>
    {
        /// <summary>
        /// The given dictionary is kept as is, not copied, so later changes by the caller show
        /// through here.
        /// </summary>
        protected readonly IDictionary<ITemplatePart, string> RenderedParts;

        public RenderedTemplate(IDictionary<ITemplatePart, string> renderedParts)
        {
            RenderedParts = renderedParts;
        }

        /// <summary>
        /// Gets the part of type T, if it exists.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        /// <remarks>Ignores additional parts of type T, dangerous!</remarks>
        private ITemplatePart SingleKey<T>() where T : ITemplatePart
        {
            // SingleOrDefault throws when two or more keys match T, including subtypes, so Part
            // and ContainsPart can throw too.
            return RenderedParts.Keys.SingleOrDefault(k => k is T);
        }

        /// <summary>
        /// Gets all the parts of type T.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        /// <remarks>This method allows for new part types without template changes, such
        /// as a languge by language copy</remarks>
        private IEnumerable<ITemplatePart> AllKeys<T>() where T:ITemplatePart
        {
            // Matches T and every subtype, so several parts may be returned.
            return RenderedParts.Keys.Where(k => k is T);
        }

        private ITemplatePart ExactKey<T>() where T : ITemplatePart
        {
            // Matches the exact runtime type only; a subtype of T is not found.
            return RenderedParts.Keys.SingleOrDefault(k => k.GetType() == typeof(T));
        }

        public bool ContainsPart<T>() where T:ITemplatePart
        {
            // True for a subtype of T as well; throws if more than one matches.
            return SingleKey<T>() != null;
        }

        public bool ContainsAnyPart<T>() where T : ITemplatePart
        {
            return AllKeys<T>().Any();
        } 

        public bool ContainsExactPart<T>() where T : ITemplatePart
        {
            return ExactKey<T>() != null;
        }

        /// <summary>
        /// Returns the part value of type T.  May throw if more than one exists.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public string Part<T>() where T : ITemplatePart
        {
            var key = SingleKey<T>();
            if (key == null) return null;
            // Returns null both when the part is missing and when its rendered value is null.
            return RenderedParts[key];
        }

        public IEnumerable<string> AllParts<T>() where T : ITemplatePart
        {
            // Materialised once so the filter below does not re-scan the keys for each entry.
            var all = AllKeys<T>().ToList();
            // Values come out in the dictionary's enumeration order.
            return RenderedParts.Where(kvp => all.Contains(kvp.Key)).Select(kvp => kvp.Value);
        }

        public string ExactPart<T>() where T : ITemplatePart
        {
            var key = ExactKey<T>();
            if (key == null) return null;
            return RenderedParts[key];
        }

        public IEnumerator<KeyValuePair<ITemplatePart, string>> GetEnumerator()
        {
            return RenderedParts.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
