/*
 * Grid-row view model for a directory. The constructor maps the id, name, login settings and
 * failure status from the IDirectory. Status turns the raw numeric failure status into a
 * three-value enum for display.
 */
using BeltaTor.DirectoryServices;
using BeltaTor.Model;
using Prisavo.Web.Mvc.ViewModel;
using BeltaTor.Mvc.Localization;
namespace BeltaTor.Mvc.Models.Directory
{
    public enum DirectoryStatus
    {
        Normal,
        Disconnected,
        Failed
    }

    public class VMDirectory_GridEntry : VMBase<VMDirectory_GridEntry, IDirectory>
    {
        /// <summary>
        /// Each ModelMap field links one IDirectory member to the property with the same name; Id
        /// is mapped even though no Id property is declared here.
        /// </summary>
        private ModelMap IdMap;
        private ModelMap NameMap;
        private ModelMap LoginEnabledMap;
        private ModelMap LoginPriorityMap;
        private ModelMap LoginPrioritySpecifiedMap;
        private ModelMap FailureStatusMap;

        public bool LoginEnabled { get; set; }

        public string Name { get; set; }

        public bool LoginPrioritySpecified { get; set; }

        public int? LoginPriority { get; set; }

        /// <summary>
        /// Is the directory a functioning state.
        /// </summary>
        public int FailureStatus { get; set; }

        /// <summary>
        /// Friendly version of the FailureStatus
        /// </summary>
        public DirectoryStatus Status
        {
            get
            {
                // Disconnected is tested before IsNormal, so that code always reports
                // Disconnected; any other code that is not normal becomes Failed, and everything
                // else is Normal.
                if (FailureStatus == DirectoryStatuses.Disconnected)
                {
                    return DirectoryStatus.Disconnected;
                }
                else if (!DirectoryStatuses.IsNormal(FailureStatus))
                {
                    return DirectoryStatus.Failed;
                }

                return DirectoryStatus.Normal;
            }
        }


        public VMDirectory_GridEntry()
        {
            // Runs before any of the field maps are created.
            MapBooleanFields(false);

            IdMap = ModelMap(m => m.Id);
            NameMap = ModelMap(m => m.Name);
            LoginEnabledMap = ModelMap(m => m.LoginEnabled);
            LoginPriorityMap = ModelMap(m => m.LoginPriority);
            LoginPrioritySpecifiedMap = ModelMap(m => m.LoginPrioritySpecified);
            FailureStatusMap = ModelMap(m => m.FailureStatus);
        }
    }
}
