using BeltaTor.Model;
using Pleasant.Web.Mvc.ViewModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Web;


using BeltaTor.Mvc.Localization;
namespace BeltaTor.Mvc.Models.User
{
    [ReadOnly(true)]
    /// <summary>
    /// This class is usd by a mapper. It depends on IUserDirectory interface. If you need to
    /// add a property, make sure the interface has it, both here, and in the Model, and that
    /// the map retreives that property. Remember, all mapping is done explicitly to provide
    /// versioning ability.
    /// </summary>
    public class VMUser_Detail_Directory : VMBase<VMUser_Detail_Directory, IUserDirectory>
    {
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DirectoryName")]
        public string Name { get; set; }
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "FullUserName")]
        public string DirectoryQualifiedName { get; set; }
        public static VMUser_Detail_Directory FromModel(IUser model)
        {
            // A user with no directory gets a null section instead of an exception, so views must
            // check Directory for null before reading its fields.
            if (model.Directory == null)
            {
                return null;
            }
            // Maps only the fields listed in the ModelMap entries below, so a new directory
            // property stays empty until it gets its own map.
            var result = FromModel(model.Directory);
            // The qualified name comes from the user, not the directory record, so it is set after
            // mapping and no map entry covers it.
            result.DirectoryQualifiedName = model.DirectoryQualifiedName();
            return result;
        }

        public VMUser_Detail_Directory()
            : base(true)
        {
        }

        /// <summary>
        /// These entries define which directory fields get copied. Each map is declared explicitly,
        /// with no reflection-based copying.
        /// </summary>
        ModelMap IdMap = ModelMap(m => m.Id);
        ModelMap NameMap = ModelMap(m => m.Name);
    }    
}
