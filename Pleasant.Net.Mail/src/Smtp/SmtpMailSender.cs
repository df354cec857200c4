/*
 * Sends MimeKit messages over SMTP with MailKit, fetching the account from the account source
 * again on every send. PrepareAccount runs first: it loads the account, stops without error when
 * the account is disabled, rejects invalid accounts and fills in a missing From. The sender then
 * connects, authenticates and sends. Every outcome is reported to the logger, and errors are
 * rethrown wrapped in MailSenderException.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using MailKit;
using MailKit.Net.Smtp;
using MimeKit;
using Pleasant.DataValidation;
using Pleasant.Extensions;

namespace Pleasant.Net.Mail.Smtp {
    public class SmtpMailSender : IPrimaryMailSender {
        protected ISmtpMessageLogger Logger { get; private set; }
        protected IPrimarySmtpAccountSource AccountSource { get; private set; }
        protected ISmtpAccountValidator Validator { get; private set; }

        /// <summary>
        /// All three dependencies are required; a null one throws here rather than on the first
        /// send.
        /// </summary>
        public SmtpMailSender(IPrimarySmtpAccountSource accountSource, ISmtpAccountValidator validator, ISmtpMessageLogger logger) {
            if (accountSource == null) throw new ArgumentNullException("accountSource");
            if (validator == null) throw new ArgumentNullException("validator");
            if (logger == null) throw new ArgumentNullException("logger");

            AccountSource = accountSource;
            Validator = validator;
            Logger = logger;
        }

        public void Send(MimeMessage message) {
            // A null account means sending is disabled; PrepareAccount has already logged the
            // message as unsent, so it is dropped without an error.
            ISmtpAccount account = PrepareAccount(message);
            if (account == null)
                return; // E-mail sending disabled.

            try {
                using (var client = new SmtpClient()) {
                    // UseSsl selects STARTTLS on the given port rather than TLS from the start of
                    // the connection, and false means no encryption at all.
                    client.Connect(account.Host, account.Port, account.UseSsl ? MailKit.Security.SecureSocketOptions.StartTls : MailKit.Security.SecureSocketOptions.None);

                    // Remove support for XOAUTH2 until someone needs it.
                    client.AuthenticationMechanisms.Remove("XOAUTH2");

                    // Authentication is skipped when the username is blank, so servers that accept
                    // mail without a login can be used.
                    if (!String.IsNullOrWhiteSpace(account.Username))
                        client.Authenticate(account.Username, account.Password);

                    client.Send(message);
                }
            }
            catch (Exception ex) {
                // Connect, authenticate and send errors are all logged and then wrapped; the using
                // block disposes the client either way.
                Logger.FailedMessage(account, message, ex);
                throw new MailSenderException("Error sending message.", ex);
            }

            Logger.SentMessage(account, message);
        }


        /// <summary>
        /// Follows the same steps as Send; PrepareAccount runs synchronously before the first
        /// await.
        /// </summary>
        public async Task SendAsync(MimeMessage message) {
            ISmtpAccount account = PrepareAccount(message);
            if (account == null)
                return; // E-mail sending disabled.

            try {
                using (var client = new SmtpClient()) {
                    await client.ConnectAsync(account.Host, account.Port, account.UseSsl ? MailKit.Security.SecureSocketOptions.StartTls : MailKit.Security.SecureSocketOptions.None).ConfigureAwait(false);

                    // Remove support for XOAUTH2 until someone needs it.
                    client.AuthenticationMechanisms.Remove("XOAUTH2");

                    if (!String.IsNullOrWhiteSpace(account.Username))
                        await client.AuthenticateAsync(account.Username, account.Password).ConfigureAwait(false);

                    await client.SendAsync(message).ConfigureAwait(false);
                }
            }
            catch (Exception ex) {
                Logger.FailedMessage(account, message, ex);
                throw new MailSenderException("Error sending message.", ex);
            }

            Logger.SentMessage(account, message);
        }

        /// <summary>
        /// Order matters: the account must load and be enabled before it is validated, and it must
        /// pass validation before the From fallback changes the message. A null return makes both
        /// send methods stop without sending.
        /// </summary>
        protected virtual ISmtpAccount PrepareAccount(MimeMessage message) {
            if (message == null)
                throw new MailSenderException("Message cannot be null.");

            // Get account to use to send the message.
            ISmtpAccount account;
            try {
                account = AccountSource.Get();
            }
            catch (Exception ex) {
                // No account exists at this point, so the failure is logged with a null account.
                Logger.FailedMessage(null, message, ex);
                throw new MailSenderException("Unable to load SMTP account information.", ex);
            }
            if (!account.Enabled) {
                Logger.UnsentMessage(account, message, "Account disabled.");
                return null;
            }

            // Ensure account configuration is valid.
            var results = Validator.Validate(account);
            if (results.Any()) {
                MailSenderException ex = new MailSenderException("Account is not valid.");
                // The validation results are stored in the exception's Data under
                // ValidationResults, where callers can inspect them.
                ex.Data["ValidationResults"] = results;
                Logger.FailedMessage(account, message, ex);
                throw ex;
            }

            // No from address from message - sometimes required.
            if (!message.From.Any()) {
                // When the message has no From, the account's From is tried first and then its
                // Username; for example, an empty From with a full address as Username sends from
                // that address.
                string from = account.From;
                if (String.IsNullOrEmpty(from))
                    from = account.Username;

                // The chosen address must also pass CheckEmailAddress, so a plain login name used
                // as the Username is rejected here.
                if (String.IsNullOrEmpty(from) || !from.CheckEmailAddress()) {
                    ValidationResult result = new ValidationResult("No default From address configured.", new[] { "From" });
                    MailSenderException ex = new MailSenderException("No From address provided on email and no default From address configured.");
                    ex.Data["ValidationResults"] = result.ToEnumerable();
                    Logger.FailedMessage(account, message, ex);
                    throw ex;
                }

                // The default sender is added to the caller's message, so it stays there if the
                // message is reused.
                message.From.Add(new MailboxAddress(null, from));
            }

            return account;
        }
    }
}
