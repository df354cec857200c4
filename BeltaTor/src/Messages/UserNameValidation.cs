/*
 * Supplies the localized username messages, with "Username" exposed as the ValidationProperty
 * constant. Required and Duplicate read the same resource entries as DirectoryManager's
 * UserNameRequired and UserNameDuplicate.
 */
using Pleasant.DependencyInjection;
using BeltaTor.Localization;

namespace BeltaTor.Messages
{
    [Injectable(InjectableCardinality.ExactlyOne)]
    public class UserNameValidation
    {
        public const string ValidationProperty = "Username";

        public virtual string Required => BeltaTor_Resources.UserNameRequired;
        public virtual string BadFormat => BeltaTor_Resources.UserNameBadFormat;
        public virtual string Duplicate => BeltaTor_Resources.UserNameDuplicate;
    }
}
