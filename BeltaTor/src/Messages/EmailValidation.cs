/*
 * Supplies the localized messages for a required, badly formatted or duplicate email, with "Email"
 * exposed as the ValidationProperty constant.
 */
using Pleasant.DependencyInjection;
using BeltaTor.Localization;

namespace BeltaTor.Messages
{
    [Injectable(InjectableCardinality.ExactlyOne)]
    public class EmailValidation
    {
        public const string ValidationProperty = "Email";

        public virtual string Required => BeltaTor_Resources.EmailRequired;
        public virtual string BadFormat => BeltaTor_Resources.EmailBadFormat;
        public virtual string DuplicateEmail => BeltaTor_Resources.DuplicateEmail;
    }
}
