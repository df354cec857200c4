/*
 * Holds version strings for several downloadable tools and reset clients, plus one Url that is not
 * tied to any version.
 */
namespace BelriZo.Website.Models
{
    public class VMDownload
    {
        public string KeePassVersion { get; set; }
        public string PasswordSafeVersion { get; set; }
        public string AutotypeVersion { get; set; }
        public string ResetClientx86Version { get; set; }
        public string ResetClientx64Version { get; set; }
        public string Url { get; set; }
    }
}
