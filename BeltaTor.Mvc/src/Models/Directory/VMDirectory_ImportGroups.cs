/*
 * Import view model for directory groups. FromModel creates an instance and loads it from the
 * model, and the override fills the group RDN, object class and filters from the directory schema.
 */
using System.Collections.Generic;
using System.Linq;
using BeltaTor.Model;

namespace BeltaTor.Mvc.Models.Directory
{
	public class VMDirectory_ImportGroups : VMDirectory_Import
	{
		protected override void DoSpecialLoadFromModel(IUserDirectory model, DirectoryServices.DirectorySchema schema)

		{
			RDN = schema.GroupRDN;
            ObjectClass = schema.GroupObjectClass;
			// Appends one filter entry for each key/value pair in the schema's group filter.
			Filter.AddRange(schema.GroupFilter.Select(d => new VMDirectory_Filter(d.Key, d.Value)));
		}

		public static VMDirectory_ImportGroups FromModel(IUserDirectory model)
		{
			var vm = new VMDirectory_ImportGroups();
			vm.LoadFromModel(model, false);
			return vm;
		}
	}
}
