/*
 * Read-only grid row for a user directory, filled through the ModelMaps set in its constructor,
 * which adds a derived flag telling whether the directory can connect with stored or default
 * credentials.
 */
using System.ComponentModel;
using BeltaTor.Model;
using Pleasant.Web.Mvc.ViewModel;

namespace BeltaTor.Mvc.Models.Directory
{
    [ReadOnly(true)]
    public class VMDirectory_GridEntry : VMBase<VMDirectory_GridEntry, IUserDirectory>
    {
        private ModelMap IdMap;
        private ModelMap NameMap;
        private ModelMap AliasMap;
        private ModelMap HostMap;
        private ModelMap HasStoredCredentialsMap;

        public VMDirectory_GridEntry() : base(true)
        {
            IdMap = ModelMap(u => u.Id);
            NameMap = ModelMap(u => u.Name);
            AliasMap = ModelMap(u => u.Alias);
            HostMap = ModelMap(u => u.Host);
            // True when a username is stored or default credentials are allowed. For example,
            // Username "" with AllowDefaultCredentials false gives false, and Username null with
            // it true gives true.
            HasStoredCredentialsMap = ModelMap(m => !string.IsNullOrEmpty(m.Username) || m.AllowDefaultCredentials);
        }

        public string Name { get; set; }
        public string Alias { get; set; }
        public string Host { get; set; }
        public bool HasStoredCredentials { get; set; }
    }
}
