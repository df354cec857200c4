using System.Net.Mail;
using MimeKit;
using Pleasant.DependencyInjection;

namespace Pleasant.Net.Mail.Smtp {
    /// <summary>
    /// Tests the validity of a given Account to confirm that authentication to the provided account succeeds.
    ///  This tester will also send a message to the provided address.
    /// </summary>
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface ISmtpAccountTester {
        /// <summary>
        /// Gets the result of testing the provided account with the provided message.
        /// </summary>
        void Test(ISmtpAccount account, MimeMessage message);
    }
}
