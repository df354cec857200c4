/*
 * View model carrying the available directory connection metadata types.
 */
using System.Collections.Generic;
using System.Web;
using BeltaTor.DirectoryServices;

namespace BeltaTor.Mvc.Models.Directory {
	public class IndexModel {
        public IEnumerable<IDirectoryConnectionMetadata> ConnectionTypes { get; set; }
	}
}
