/*
 * Rates a password by its Zxcvbn entropy, floored to an integer, and maps that number onto weak,
 * medium or strong localized labels.
 */
using System.Web;
using BelriZo.Localization;

namespace BelriZo.Business
{
    public class ZxcvbnStrengthMeasurer : IPasswordStrengthMeasurer
    {
        private int PasswordStrengthNum(string password)
        {
            // The password is JavaScript-string-encoded first, so characters such as quotes or
            // backslashes are measured in their escaped forms.
            double entropy = Zxcvbn.Zxcvbn.MatchPassword(HttpUtility.JavaScriptStringEncode(password)).Entropy;
            return (int)System.Math.Floor(entropy);
        }

        public PasswordStrength PasswordStrength(string password)
        {
            var numericalStrength = PasswordStrengthNum(password);
            var descriptiveStrength = DescriptiveStrength(numericalStrength);

            return new PasswordStrength()
            {
                DescriptiveStrength = descriptiveStrength,
                NumericalStrength = numericalStrength
            };
        }

        private string DescriptiveStrength(int numericalStrength)
        {
            // Example: entropy 45.7 floors to 45, which is not under 32 but is under 64, so it
            // reads as medium.
            if (numericalStrength < 32)
            {
                return BelriZo_Website_Resources.PasswordStrengthWeak;
            }

            if (numericalStrength < 64)
            {
                return BelriZo_Website_Resources.PasswordStrengthMedium;
            }

            return BelriZo_Website_Resources.PasswordStrengthStrong;
        }
    }
}
