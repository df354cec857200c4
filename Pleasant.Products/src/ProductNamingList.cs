/*
 * Keeps a fixed table of products, each linking a ProductType value to a code name and a display
 * name, and looks entries up by either key. A shared instance is built on first use, and the
 * static URL helpers read from it to build installer download addresses from each entry's
 * SafeSimpleName.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pleasant.Products
{
    public class ProductNamingList : List<ProductNaming>
    {
        static ProductNamingList _Instance = null;
        /// <summary>
        /// Creates the list on the first read and returns that same object afterwards; instances
        /// made directly through the public constructor are separate copies.
        /// </summary>
        public static ProductNamingList Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new ProductNamingList();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Throws InvalidOperationException from First when no entry has the type; if several
        /// match, the earliest added wins.
        /// </summary>
        public ProductNaming this[ProductType type]
        {
            get
            {
                return this.Where(o => o.Type == type).First();
            }
        }

        /// <summary>
        /// Codes are compared with ordinal, case-sensitive string equality, so "pinger" does not
        /// find "Pinger"; an unknown code throws.
        /// </summary>
        public ProductNaming this[string codeName]
        {
            get
            {
                return this.Where(o => o.CodeName == codeName).First();
            }
        }

        public static string GetDownloadFileUrl(ProductType type)
        {
            var naming = ProductNamingList.Instance[type];

            // SafeSimpleName forms both the folder and the file prefix: a value X gives
            // X/XInstaller.exe after the host.
            return "http://downloads.vendor.example/" + naming.SafeSimpleName + "/" + naming.SafeSimpleName + "Installer.exe";
        }

        public static string GetDownloadFileUrl(ProductType type, string extension)
        {
            var naming = ProductNamingList.Instance[type];

            // Pass the extension without a leading dot, since one is added here: "msi" gives
            // XInstaller.msi.
            return "http://downloads.vendor.example/" + naming.SafeSimpleName + "/" + naming.SafeSimpleName + "Installer." + extension;
        }

        /// <summary>
        /// Every construction adds the same thirteen entries in this order, and that order decides
        /// which entry a lookup returns first.
        /// </summary>
        public ProductNamingList()
        {
            this.Add(new ProductNaming(ProductType.BerryExtract, "BerryExtract", "Berry Extract"));
            this.Add(new ProductNaming(ProductType.PleasantGeotag, "PleasantGeotag", "Pleasant GeoTagger"));
            this.Add(new ProductNaming(ProductType.InstantCalendar, "InstantCalendar", "Instant Calendar Viewer"));
            this.Add(new ProductNaming(ProductType.SelviTia, "SelviTia", "SelviTia"));
            this.Add(new ProductNaming(ProductType.PaperCRM, "PaperCRM", "Paper CRM"));
            this.Add(new ProductNaming(ProductType.Pinger, "Pinger", "Simply Ping"));
            this.Add(new ProductNaming(ProductType.SolutionBuilder, "SolutionBuilder", "Pleasant Solution Builder"));
            this.Add(new ProductNaming(ProductType.WorkTimer, "WorkTimer", "Pleasant Time Tracker"));
            this.Add(new ProductNaming(ProductType.PunchCardTracker, "PunchCardTracker", "Punch Card Tracker"));
            this.Add(new ProductNaming(ProductType.Wrapex, "Wrapex", "Wrapex Application"));
            this.Add(new ProductNaming(ProductType.XenViewer, "XenViewer", "XenViewer"));
            this.Add(new ProductNaming(ProductType.KeywordBuilder, "KeywordBuilder", "Keyword Builder"));
            this.Add(new ProductNaming(ProductType.PasswordServer, "PasswordServer", "Pleasant Password Server"));
        }
    }
}
