using System.Collections.Generic;
using System.Linq;

namespace BeltaTor.DirectoryServices
{
    public class DirectoryFieldMappings
    {
        public DirectoryFieldMappings()
        {
            AdditionalUserFields = new Dictionary<string, string>();
        }

        public string UserName { get; set; }
        public string DisplayName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public IDictionary<string, string> AdditionalUserFields { get; private set; }
        public string GroupName { get; set; }
        public string UniqueDirectoryId { get; set; }
        
		/// <summary>
		/// Gets the list of all mapped fields to retrieve from a directory.
		/// </summary>
		/// <returns>List of all mapped fields.</returns>
		public IEnumerable<string> ListUserFields()
		{
			// The user name and unique id are always included, even when blank; the optional
			// mappings are added only if set.
			var result = new List<string> { this.UserName, this.UniqueDirectoryId };

			if (!string.IsNullOrWhiteSpace(this.DisplayName)) result.Add(this.DisplayName);
			if (!string.IsNullOrWhiteSpace(this.Email)) result.Add(this.Email);
			if (!string.IsNullOrWhiteSpace(this.Phone)) result.Add(this.Phone);
			// Additional fields contribute their directory attribute names (the values), not the
			// user property names (the keys).
			if (this.AdditionalUserFields != null) result.AddRange(this.AdditionalUserFields.Values.Where(x => !string.IsNullOrWhiteSpace(x)));
			
			return result;
		}

		/// <summary>
		/// Gets the list of all mapped fields to retrieve from a directory.
		/// </summary>
		/// <returns>List of all mapped fields.</returns>
		public IEnumerable<string> ListGroupFields()
		{
			// Groups fetch only their name and unique id attributes.
			var result = new List<string> { this.GroupName, this.UniqueDirectoryId };

			return result;
		}
    }
}
