using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using LicensingServer;
using Pleasant.Activation.Mvc;
using Pleasant.Activation.Mvc.Controllers;
using Pleasant.Activation.Mvc.Models;
using Pleasant.Activation.WebClient;
using Pleasant.Extensions;
using Pleasant.Licensing.Data;
using Pleasant.Security;
using Pleasant.Web.Mvc.AlertMessenger;
using Xunit;

namespace Pleasant.Activation.Tests
{
    /// <summary>
    /// The licence pages, with the activation manager as the program's container joins it, in a request of their own.
    /// </summary>
    public class LicenseControllerTests
    {
        private const string Key = "ABCDE-FGHJK-MNPQR-TUVWX";

        private static LicenseController Controller(ActivationProgram program)
        {
            // The manager comes from the program's container, as in the running site.
            var controller = new LicenseController(program.Resolve<ActivationManagerMvc>());
            // A real HttpContext for each controller gives its alerts a request of their own.
            var context = new HttpContext(new HttpRequest("", "http://localhost/License/Status", ""), new HttpResponse(new StringWriter()));
            controller.ControllerContext = new ControllerContext(new HttpContextWrapper(context), new RouteData(), controller);
            return controller;
        }

        /// <summary>
        /// Exactly one alert must have been raised.
        /// </summary>
        private static AlertMessage Alert(Controller controller) => Assert.Single(controller.HttpContext.MvcAlertMessenger().RetrieveMessages());

        private static ActivationStatus Status(LicenseController controller) => ((VMActivationPage)((ViewResult)controller.Status()).Model).Status;

        [Fact]
        public void The_status_page_shows_unlicensed_and_an_online_activation_refused_by_the_server_shows_its_message()
        {
            // The server listens at the client's configured base URL, so online activation reaches
            // it.
            using (var server = new ActivationServer(new WebClientAppConfigFactory().Build().BaseUrl))
            using (var program = new ActivationProgram(typeof(LicenseController).Assembly))
            {
                server.Start();
                var controller = Controller(program);
                Assert.Equal("XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX", ((VMActivationPage)((ViewResult)controller.Status()).Model).PlaceholderMask);

                // A null second argument activates online; "manual" goes to manual activation
                // instead.
                var page = (ViewResult)controller.Status(new VMActivationPage { ProductKey = Key }, null);

                Assert.Equal(Key, ((VMActivationPage)page.Model).ProductKey);
                var alert = Alert(controller);
                Assert.Equal(AlertMessageType.Error, alert.Type);
                Assert.StartsWith("Activation Failed!  Licensing Server error: Activation refused", alert.Message);
                Assert.Equal(ActivationStatus.Unlicensed, Status(controller));
                // A refused activation stores no key.
                Assert.Null(program.Store.GetLicenseKey());
            }
        }

        [Fact]
        public void A_manual_activation_request_is_downloaded_and_a_response_signed_by_another_key_is_refused()
        {
            using (var program = new ActivationProgram(typeof(LicenseController).Assembly))
            {
                var controller = Controller(program);
                var product = new TestProduct();
                var manual = (RedirectToRouteResult)controller.Status(new VMActivationPage { ProductKey = Key }, "manual");
                Assert.Equal("ManualActivation", manual.RouteValues["action"]);

                // This fills ViewBag.CacheId, which Download uses to find the request file.
                controller.ManualActivation((string)manual.RouteValues["ProductKey"]);
                var file = (FileStreamResult)controller.Download((Guid)controller.ViewBag.CacheId);

                // Playing the server: Mono's CryptoConfig has no name for XML-Enc's AES-256, which decrypting needs.
                CryptoConfig.AddAlgorithm(typeof(RijndaelManaged), EncryptedXml.XmlEncAES256Url);
                var request = product.Packager.UnpackEncrypted<ActivationRequest>(ActivationTransferObject.LoadFromStream(file.FileStream), product, TestProduct.PrivateKeyXml);
                Assert.Equal(Key, request.LicenseKey);

                string otherPrivateKeyXml, otherPublicKeyXml;
                // A new key pair that is unrelated to the product's.
                AsymmetricEncryption.GenerateKeys(out otherPrivateKeyXml, out otherPublicKeyXml);
                var upload = new MemoryStream();
                // A response to the right request, valid for 30 days, but signed with the other
                // key, so unpacking fails.
                product.Packager.PackSigned(new ActivationResponse(request.RequestId, 7, DateTimeOffset.Now, DateTimeOffset.Now.AddDays(30), new DataBlock()),
                    product, otherPrivateKeyXml).SaveToStream(upload);
                // Rewound, so the controller reads the upload from the start.
                upload.Position = 0;

                Assert.IsType<ViewResult>(controller.ManualActivation(new UploadedFile(upload)));
                Assert.StartsWith("Activation Failed!  Error unpacking Activation Response", Alert(controller).Message);
                Assert.Equal(ActivationStatus.Unlicensed, Status(controller));
                Assert.Null(program.Store.GetActivationLease());

                // A cache id that was never issued gives the Error view.
                Assert.Equal("Error", ((ViewResult)controller.Download(Guid.NewGuid())).ViewName);
            }
        }

        /// <summary>
        /// Only InputStream is given; the base class's other members throw NotImplementedException.
        /// </summary>
        private sealed class UploadedFile : HttpPostedFileBase
        {
            private readonly Stream _Stream;

            public UploadedFile(Stream stream) { _Stream = stream; }

            public override Stream InputStream => _Stream;
        }
    }
}
