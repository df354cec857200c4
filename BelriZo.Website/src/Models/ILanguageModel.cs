/*
 * Contract for view models holding a chosen language and the read-only selectable languages list.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace BelriZo.Website.Models
{
	public interface ILanguageModel
	{
		string Language { get; set; }

		IEnumerable<SelectListItem> SupportedLanguages { get; }
	}
}
