/*
 * Holds a token, username and provider name for a two-factor step.
 */
namespace BelriZo.Website.Models
{
    public class VMForgotPasswordTwoFactor
    {
        public string Token { get; set; }

        public string Username { get; set; }

        public string Provider { get; set; }
    }
}
