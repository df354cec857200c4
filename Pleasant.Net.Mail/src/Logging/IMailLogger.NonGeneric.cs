/*
 * Injectable callback contract reporting a MailMessage's outcome: sent, failed with the causing
 * exception, or left unsent with a text description.
 */
using System;
using System.Net.Mail;
using Pleasant.DependencyInjection;

namespace Pleasant.Net.Mail.Logging
{
  [Injectable( InjectableCardinality.ReplaceableTolerateMissing ) ]
  public interface IMailLogger
  {
    #region Relationships
    void SentMessage(MailMessage message);
    void FailedMessage(MailMessage message, Exception exception);
    void UnsentMessage(MailMessage message, String description);
    #endregion
  }
}
