/*
 * Checks an SMTP account's settings; SmtpMailSender rejects the account as soon as any result is
 * returned.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pleasant.DependencyInjection;

namespace Pleasant.Net.Mail.Smtp {
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface ISmtpAccountValidator {
        IEnumerable<ValidationResult> Validate(ISmtpAccount account);
    }
}
