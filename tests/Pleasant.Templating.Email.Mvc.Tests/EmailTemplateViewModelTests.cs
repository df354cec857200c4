using System;
using System.IO;
using System.Linq;
using MelveTec;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using Pleasant.Templating.Mvc.Models;
using Pleasant.Tests.Web;
using Xunit;

namespace Pleasant.Templating.Mvc.Tests
{
    public class EmailTemplateViewModelTests
    {
        [Fact]
        public void An_email_template_loads_into_the_email_layout_view_model_with_a_view_model_for_each_kind_of_part()
        {
            // Only the null and default levels, so no application-level module is built.
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel());
            // A new temp file per run, deleted after the engine is disposed.
            var file = Path.Combine(Path.GetTempPath(), "templates-" + Guid.NewGuid().ToString("N") + ".db");
            using (var engine = new DatabaseEngine(c => c.ConnectTo(DatabaseSQLite.DatabaseTypeName, "Data Source=" + file)
                .WithModelAndStructure(new SiteStructure(TemplatingModelHelper.GetModelInfo())).AsDefaultEngine()))
            {
                engine.Initialize();
                var template = Service.Get<ITemplateRepository>().New(typeof(EmailTemplateLayout), typeof(ExpiryData));
                template[typeof(EmailSubjectContentPart)] = "Your password expires";

                var vm = Service.Get<TemplateViewModelFactory>().FromModel(template);

                Assert.IsType<VMEmailTemplateLayout>(vm);
                // Nine parts in layout order: four plain text parts, subject, text body, HTML and
                // two with the default view model.
                Assert.Equal(new[] { typeof(VMTextContentPart), typeof(VMTextContentPart), typeof(VMTextContentPart), typeof(VMTextContentPart),
                    typeof(VMSubjectContentPart), typeof(VMTextBodyContentPart), typeof(VMHtmlContentPart), typeof(VMTemplatePartDefault), typeof(VMTemplatePartDefault) },
                    vm.Parts.Select(p => p.GetType()));
                // Index 4 is the subject part in the order above.
                var subject = vm.Parts[4];
                // ContentType is the part type's full name plus its assembly's simple name.
                Assert.Equal(new object[] { "Your password expires", typeof(EmailSubjectContentPart).FullName + ", Pleasant.Templating.Email", false }, new object[] { subject.Content, subject.ContentType, subject.PreviewHtml });
                // The HTML part is previewed as HTML, unlike the subject.
                Assert.True(vm.Parts[6].PreviewHtml);
            }
            File.Delete(file);
        }
    }
}
