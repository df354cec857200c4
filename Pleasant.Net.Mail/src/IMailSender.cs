/*
 * Contract for sending a MimeKit message, either blocking or as an awaitable Task.
 */
using System.Threading.Tasks;
using MimeKit;
using Pleasant.DependencyInjection;

namespace Pleasant.Net.Mail {
    [Injectable(InjectableCardinality.Ignore)]
    public interface IMailSender {
        void Send(MimeMessage message);
        Task SendAsync(MimeMessage message);
    }
}
