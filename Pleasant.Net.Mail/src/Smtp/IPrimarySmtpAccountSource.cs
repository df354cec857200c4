using Pleasant.DependencyInjection;

namespace Pleasant.Net.Mail.Smtp {
    /// <summary>
    /// Types implementing this interface are those that provide the SMTP client with the connection details for
    /// outbound emails sent by the SMTP client.
    /// </summary>
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface IPrimarySmtpAccountSource {
        /// <summary>
        /// May be called for every message, so a source can return a different account each time.
        /// </summary>
        ISmtpAccount Get();
    }
}
