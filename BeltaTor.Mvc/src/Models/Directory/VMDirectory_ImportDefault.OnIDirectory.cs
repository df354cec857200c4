/*
 * Default dynamic import view model for an IDirectory; its Name comes from the directory type's
 * name, not from the directory's own name.
 */
using BeltaTor.Model;
using Prisavo.Web.Mvc.ViewModel;

namespace BeltaTor.Mvc.Models.Directory
{
	public class VMDirectory_ImportDefault : VMBaseDynamic<VMDirectory_ImportDefault, IDirectory>
	{
        private ModelMap NameMap;
	    /// <summary>
        /// Default directory view model
		/// </summary>
		public VMDirectory_ImportDefault()
		{
            NameMap = ModelMap(m => m.DirectoryType.Name);
        }
	}
}
