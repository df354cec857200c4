using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Autofac;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using Pleasant.EnvironmentInfo;
using Pleasant.Extensions;
using Pleasant.Registration.Mvc.Controllers;
using Pleasant.Registration.Mvc.Models;
using Pleasant.Security;
using Pleasant.Web.Mvc.AlertMessenger;
using Xunit;

namespace Pleasant.Registration.Mvc.Tests
{
    /// <summary>
    /// The registration pages in a request of their own, over a registration of a test product whose key pair is
    /// made here; no key made here passes its check.
    /// </summary>
    public class RegistrationControllerTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own storage area,
        /// removed in Dispose.
        /// </summary>
        private readonly Pleasant.Registration.Tests.IsolatedStorageArea _Area = new Pleasant.Registration.Tests.IsolatedStorageArea();
        private readonly string _PrivateKeyXml;
        private readonly IContainer _Container;

        public RegistrationControllerTests()
        {
            string publicKeyXml;
            // Keys signed with _PrivateKeyXml verify against this publicKeyXml, which only this
            // instance's registration holds.
            AsymmetricEncryption.GenerateKeys(out _PrivateKeyXml, out publicKeyXml);
            // The registration is held statically by PleasantRegistrationMvc, which the controller
            // and IsRegistered read.
            PleasantRegistrationMvc.Initialize(new RegistrationConfig { ProgramName = "Test program" }, new Registration(_Area.Name, "KeyFile.txt", publicKeyXml));
            var builder = new TypeMappingBuilder();
            builder.RegisterAssembly(typeof(IVersionInfoProvider).Assembly);
            builder.RegisterAssembly(typeof(RegistrationController).Assembly);
            _Container = PleasantAutofac.Initialize(builder, false, new NullModuleLevel(), new DefaultModuleLevel());
        }

        public void Dispose()
        {
            _Container.Dispose();
            _Area.Dispose();
        }

        [Fact]
        public void A_refused_key_is_shown_on_the_registration_page_and_the_licence_page_sends_back_to_the_start()
        {
            // The controller context wraps this HttpContext, and the alerts that both Register
            // calls leave collect in it.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Registration/Register", ""), new HttpResponse(new StringWriter()));
            var controller = new RegistrationController(_Container.Resolve<IVersionInfoProvider>());
            controller.ControllerContext = new ControllerContext(new HttpContextWrapper(HttpContext.Current), new RouteData(), controller);
            var lastYear = DateTimeOffset.Now.AddYears(-1);

            // A refused key comes back in the model, so the page shows what was typed.
            var page = (ViewResult)controller.Register(new VMRegistration { Key = "ABCDE-FGHJK-MNPQR-TUVWX" });
            Assert.Equal("ABCDE-FGHJK-MNPQR-TUVWX", ((VMRegistration)page.Model).Key);
            // Key expiry next year but registration expiry last year, so this is refused as
            // RegistrationExpired and not stored.
            controller.Register(new VMRegistration { Key = Registration.CreateRegistrationKey("Someone", DateTimeOffset.Now.AddYears(1), lastYear, _PrivateKeyXml) });

            var alerts = controller.HttpContext.MvcAlertMessenger().RetrieveMessages();
            // Alerts come back in call order: a malformed key is an Error, an expired registration
            // only an Alert.
            Assert.Collection(alerts,
                invalid => Assert.Equal((AlertMessageType.Error, "Invalid Key."), (invalid.Type, invalid.Title)),
                expired => Assert.Equal((AlertMessageType.Alert, "Registration Expired."), (expired.Type, expired.Title)));
            Assert.False(PleasantRegistrationMvc.IsRegistered);
            // Without a registration, the licence page redirects to Index.
            Assert.Equal("Index", ((RedirectToRouteResult)controller.License()).RouteValues["action"]);
            Assert.Equal("Test program", ((ViewResult)controller.Index()).ViewBag.ProgramName);
        }
    }
}
