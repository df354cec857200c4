/*
 * Default dynamic edit-schema view model for an IDirectory, declaring no field maps of its own.
 */
using BeltaTor.Model;
using Prisavo.Web.Mvc.ViewModel;

namespace BeltaTor.Mvc.Models.Directory
{
	public class VMDirectory_Edit_SchemaDefault : VMBaseDynamic<VMDirectory_Edit_SchemaDefault, IDirectory>
	{
		public VMDirectory_Edit_SchemaDefault()
		{
		}
	}
}
