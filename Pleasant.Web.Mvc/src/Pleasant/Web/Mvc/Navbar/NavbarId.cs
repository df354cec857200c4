using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Pleasant.Web.Mvc.Navbar
{
    /// <summary>
    /// Builds deterministic html ids from the navbar structure, so pages can work out a node's id
    /// from its labels.
    /// </summary>
    public static class NavbarId
    {
        /// <summary>
        /// The character that joins a base id and a label
        /// </summary>
        private const string IdJoinChar = "_";

        /// <summary>
        /// Generate an html id based on a base id and a label. This will ensure that every INavbarNode in the navbar has a unique id but
        /// that the ids are predictable from the structure of the navbar
        /// </summary>
        /// <param name="baseId"></param>
        /// <param name="label"></param>
        /// <returns></returns>
        public static string Generate(string baseId, string label)
        {
            // An empty label throws. A label whose characters are all stripped gives an empty id
            // when there is no base id.
            if (string.IsNullOrEmpty(label)) { throw new ArgumentNullException("label"); }

            //Remove any character that is not a valid character for an HTML id to prevent tag errors
            var idFromLabel = Regex.Replace(label, "[^a-zA-Z0-9_./-]+", string.Empty, RegexOptions.Compiled);

            //Ok, the html id to assign is either
            //- base id + "_" + label, for navbar that has a base id, or
            //- "_" + label, for numeric starting ids or
            //- label, all lowercased
            if (string.IsNullOrEmpty(baseId))
            {
                //If it starts with a number, it's not a valid html id, so prefix an underscore
                if (idFromLabel.Length > 0 && char.IsDigit(idFromLabel[0])) return "_" + idFromLabel;

                //Otherwise, lowercase it and return that as our html id
                return idFromLabel.ToLowerInvariant();
            }

            //Otherwise, prefix it
            return baseId + IdJoinChar + idFromLabel;
        }

        /// <summary>
        /// Generate an html id based on a set of labels. This is a convenience method for generateing an id from a
        /// navbar node you know has a navbar group of base id "id" which has two children (in order) labeled "Financials"
        /// and "GL", because this way you dont have to call generate three times
        /// </summary>
        /// <param name="baseId"></param>
        /// <param name="labels"></param>
        /// <returns></returns>
        public static string For(string baseId, params string[] labels)
        {
            if (labels == null) { throw new ArgumentNullException("labels"); }

            // Folds each label in as the next level. For example For("navbar","Financials","GL")
            // gives "navbar_Financials_GL". With no labels it returns baseId unchanged, which can
            // be null.
            return labels.Aggregate(baseId, Generate);
        }
    }
}
