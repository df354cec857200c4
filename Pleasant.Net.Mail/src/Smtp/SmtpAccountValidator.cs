using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Pleasant.DataValidation;

namespace Pleasant.Net.Mail.Smtp
{
    /// <summary>
    /// The default <see cref="ISmtpAccountValidator"/> implentation.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Provides some basic validation rules for the mail account if required to check pre-attempted
    /// sending to make sure at least the various data points are present and correct.
    /// </para>
    /// </remarks>
    public class SmtpAccountValidator : ISmtpAccountValidator
    {
        /// <inheritdoc cref="ISmtpAccountValidator.Validate"/>
        public virtual IEnumerable<ValidationResult> Validate(ISmtpAccount account)
        {
            if (account == null)
            {
                throw new System.ArgumentNullException("account");
            }

            var result = new List<ValidationResult>();

            // Nothing else matters if SMTP isn't enabled.
            if (!account.Enabled)
            {
                // A disabled account is valid whatever its other settings, which is why the debug
                // account passes.
                return result;
            }

            // If it's on you have to give the other harder information.
            if (string.IsNullOrWhiteSpace(account.Host))
            {
                result.Add(new ValidationResult(
                    "SMTP server name or IP must be provided.",
                    new[] {"Host"}));
            }
            else if (account.Host.Trim().ToLowerInvariant() == "smtp.gmail.com")
            {
                // Gmail has to be secured using SSL.
                if (account.Port != 587)
                {
                    // The Gmail host is matched ignoring case and surrounding spaces. Only port
                    // 587 is accepted, and such a host skips the generic port range check.
                    result.Add(new ValidationResult(
                                   "Gmail uses port " + 587 + ".",
                                   new[] { "Port" }));
                }

                if (!account.UseSsl)
                {
                    result.Add(new ValidationResult(
                                   "Gmail requires SSL enabled.",
                                   new[] { "UseSsl" }));
                }

                // Gmail needs both username and password. For other hosts a password is required
                // only once a username is given.
                if (string.IsNullOrWhiteSpace(account.Username))
                {
                    result.Add(new ValidationResult(
                                   "Gmail requires a username.",
                                   new[] { "Username" }));
                }

                if (string.IsNullOrWhiteSpace(account.Password))
                {
                    result.Add(new ValidationResult(
                                   "Gmail requires a password.",
                                   new[] { "Password" }));
                }
            }
            else
            {
                // Port 0 and anything above 65535 are rejected. The 25 and 465 in the message are
                // hints, not enforced.
                if (account.Port < 1 || account.Port > 65535)
                {
                    result.Add(
                        new ValidationResult(
                            "Port must be between 1 and 65535. Standard SMTP port is " + 25 +
                            " or " + 465 + " if using SSL.",
                            new[] { "Port" }));
                }

                // Only care about the password if a username is provided.
                if (!string.IsNullOrWhiteSpace(account.Username) && string.IsNullOrEmpty(account.Password))
                {
                    // A whitespace-only username counts as none, but a whitespace-only password
                    // counts as given.
                    result.Add(new ValidationResult(
                        "A password is required when a username is provided.",
                        new[] { "Password" }));
                }
            }

            // Validate the from address if required.
            if (!string.IsNullOrEmpty(account.From) &&
                !account.From.CheckEmailAddress())
            {
                // From is optional, so only a non-empty value is checked, and whitespace counts as
                // non-empty.
                result.Add(new ValidationResult(
                        "The default from address must be a valid email.",
                        new[] { "From" }));
            }

            // Errors accumulate instead of stopping at the first, so every failing field is
            // reported. An empty list means the account is valid.
            return result;
        }
    }
}
