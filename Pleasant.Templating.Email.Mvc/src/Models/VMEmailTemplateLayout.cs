/*
 * Binds the generic template view model to EmailTemplateLayout and passes the part view model
 * factory unchanged to the base constructor.
 */
using Pleasant.Templating.Mvc;
using Pleasant.Templating.Mvc.Models;
using System.Net.Mail;

namespace Pleasant.Templating.Mvc.Models
{
	public class VMEmailTemplateLayout : VMTemplate<EmailTemplateLayout>
	{
		public VMEmailTemplateLayout(TemplatePartViewModelFactory partViewModelFactory) : base(partViewModelFactory)
		{
		}
	}
}
