/*
 * Defines the language-selection contract shared by the account form and VMLanguageSelect.
 * Supported languages become select items whose text is each dictionary value and whose value is
 * its key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace BelriZo.Website.Models
{
    public interface ILanguageModel
    {
        string Language { get; set; }

        IEnumerable<SelectListItem> SupportedLanguages { get; }
    }

    public class VMLanguageSelect : ILanguageModel
    {
        public string Language { get; set; }

        public IEnumerable<SelectListItem> SupportedLanguages
        {
            get { return LocalizationHelper.SupportedLanguages.Select(sl => new SelectListItem { Text = sl.Value, Value = sl.Key }); }
        }
    }
}
