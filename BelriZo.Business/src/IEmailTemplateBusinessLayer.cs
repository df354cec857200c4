/*
 * Lists, loads, saves and resets email templates in a data context, each template named by a data
 * type string.
 */
using Pleasant.Templating;

namespace BelriZo.Business
{
    public interface IEmailTemplateBusinessLayer
    {
        string[] ListTemplates(BelriZoDataContext context);

        ITemplate LoadTemplate(BelriZoDataContext context, string dataType);

        void SaveTemplate(BelriZoDataContext context, ITemplate template);

        bool ResetTemplate(BelriZoDataContext context, string dataType);
    }
}
