using Pleasant.DependencyInjection;

namespace Pleasant.Net.Mail {
    /// <summary>
    /// The program's own sender (SmtpMailSender unless a module replaces it), injected where mail
    /// goes out.
    /// </summary>
    [Injectable(InjectableCardinality.ExactlyOne)]
    public interface IPrimaryMailSender : IMailSender {
    }
}
