using System;
using BelriZo.Business.Data;

namespace BelriZo.Website.Areas.Users.Models
{
    /// <summary>
    /// The IP filter actions as the policy forms carry them: the action's name.
    /// </summary>
    public static class IpFilteringActionHelper
    {
        public static string Convert(IpFilteringAction action)
        {
            return action.ToString();
        }

        public static IpFilteringAction Convert(string action)
        {
            return (IpFilteringAction)Enum.Parse(typeof(IpFilteringAction), action, true);
        }
    }
}
