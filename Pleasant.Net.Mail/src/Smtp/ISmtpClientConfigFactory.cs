/*
 * Injectable contract whose Build method supplies an ISmtpClientConfig of SMTP settings.
 */
using Pleasant.DependencyInjection;

namespace Pleasant.Net.Mail.Smtp
{
    [Injectable( InjectableCardinality.ReplaceableTolerateMissing )]
    public interface ISmtpClientConfigFactory
    {
        ISmtpClientConfig Build();
    }
}
