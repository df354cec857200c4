using System;
using Pleasant.Products;
using Xunit;

namespace Pleasant.Products.Tests
{
    public class ProductsTests
    {
        [Fact]
        public void GetUrl_names_product_and_action()
        {
            var url = new ProductUrlFactory("Berry Extract").GetUrl(ProductUrlAction.CheckForUpdates);
            // The product name is percent-encoded: the space becomes %20.
            Assert.Equal("http://www.priretia.example/Redirector/?Product=Berry%20Extract&Action=CheckForUpdates", url);
        }

        [Fact]
        public void Catalogue_lookup_and_download_link()
        {
            var naming = ProductNamingList.Instance["PasswordServer"];
            // Lookup by name and by enum value give the same instance.
            Assert.Same(naming, ProductNamingList.Instance[ProductType.PasswordServer]);
            Assert.Equal("PasswordServer", naming.SafeSimpleName);
            Assert.Equal("http://downloads.vendor.example/TimeTracker/TimeTrackerInstaller.msi",
                ProductNamingList.GetDownloadFileUrl(ProductType.WorkTimer, "msi"));
            // An unknown name throws rather than returning null.
            Assert.Throws<InvalidOperationException>(() => ProductNamingList.Instance["NoSuchProduct"]);
        }
    }
}
