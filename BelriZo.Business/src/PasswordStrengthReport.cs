/*
 * Rates a password by its length alone. The length becomes the numerical strength, and eight or
 * more characters reads as Strong, fewer as Weak.
 */
using System;

namespace BelriZo.Business
{
    public class PasswordStrength
    {
        public Decimal NumericalStrength { get; set; }
        public String DescriptiveStrength { get; set; }
    }

    public class SimplePasswordStrengthMeasurer : IPasswordStrengthMeasurer
    {
        /// <summary>
        /// "Measures" the strength of the password
        /// </summary>
        private int PasswordStrengthNum(String password)
        {
            return password.Length;
        }

        private String PasswordStrengthString(int strength)
        {
            // A seven-character password gives 7 and Weak, and an eight-character one gives 8 and
            // Strong; a null password already fails at password.Length.
            if (strength >= 8)
            {
                return "Strong";
            }   
            else
            {
                return "Weak";
            }
        }

        public PasswordStrength PasswordStrength(String password)
        {
            int passwordStrengthNum = PasswordStrengthNum(password);
            var passwordstrength = new PasswordStrength()
            {
                NumericalStrength = passwordStrengthNum,
                DescriptiveStrength = PasswordStrengthString(passwordStrengthNum)
            };
            return passwordstrength;
        }
    }
}
