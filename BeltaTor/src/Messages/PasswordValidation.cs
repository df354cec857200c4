/*
 * Supplies a localized message for each password rule, read from the resource class on each
 * access, with "Password" exposed as the ValidationProperty constant. The rules cover minimum and
 * maximum length, the minimum counts of lowercase, uppercase, digit and special characters,
 * character variety and repetition.
 */
using Pleasant.DependencyInjection;
using BeltaTor.Localization;

namespace BeltaTor.Messages
{
    [Injectable(InjectableCardinality.ExactlyOne)]
    public class PasswordValidation
    {
        public const string ValidationProperty = "Password";

        public virtual string MinLength => BeltaTor_Resources.PasswordMinLength;

        public virtual string MaxLength => BeltaTor_Resources.PasswordMaxLength;

        public virtual string MinLower => BeltaTor_Resources.PasswordMinLower;

        public virtual string MinUpper => BeltaTor_Resources.PasswordMinUpper;

        public virtual string MinDigits => BeltaTor_Resources.PasswordMinDigits;

        public virtual string MinSpecial => BeltaTor_Resources.PasswordMinSpecial;

        public virtual string MinVariety => BeltaTor_Resources.PasswordMinVariety;

        public virtual string Repeat => BeltaTor_Resources.PasswordRepeat;
    }
}
