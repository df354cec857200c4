/*
 * Grid row for a user policy, marked ReadOnly, that maps only the policy's Id and Name from
 * IUserPolicy.
 */
using System.ComponentModel;
using BeltaTor.Model;
using Pleasant.Web.Mvc.ViewModel;

namespace BeltaTor.Mvc.Models.Policy
{
    [ReadOnly(true)]
    public class VMPolicy_GridEntry  : VMBase<VMPolicy_GridEntry, IUserPolicy>
    {
        private ModelMap IdMap;
        private ModelMap NameMap;

        public string Name { get; set; }

        public VMPolicy_GridEntry()
        {
            IdMap = ModelMap(m => m.Id);
            NameMap = ModelMap(m => m.Name);
        }
    }
}
