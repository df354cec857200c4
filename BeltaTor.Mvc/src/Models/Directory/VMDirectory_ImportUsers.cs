/*
 * Import view model for directory users. FromModel creates an instance and loads it from the
 * model, and the override fills the user RDN, object class and filters from the directory schema.
 */
using System.Collections.Generic;
using System.Linq;
using BeltaTor.Model;

namespace BeltaTor.Mvc.Models.Directory
{
	public class VMDirectory_ImportUsers : VMDirectory_Import
	{
		protected override void DoSpecialLoadFromModel(IUserDirectory model, DirectoryServices.DirectorySchema schema)
		{
			RDN = schema.UserRDN;
            ObjectClass = schema.UserObjectClass;
			// Appends one filter entry for each key/value pair in the schema's user filter.
			Filter.AddRange(schema.UserFilter.Select(d => new VMDirectory_Filter(d.Key, d.Value)));
		}

		public static VMDirectory_ImportUsers FromModel(IUserDirectory model)
		{
			var vm = new VMDirectory_ImportUsers();
			vm.LoadFromModel(model, false);
			return vm;
		}
	}
}
