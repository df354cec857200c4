using System;
using MimeKit;
using Pleasant.DependencyInjection;

namespace Pleasant.Net.Mail.Smtp {
	/// <summary>
	/// Every send attempt ends in exactly one of these three calls.
	/// </summary>
	[Injectable(InjectableCardinality.ZeroOrMore)]
	public interface ISmtpMessageLogger {
		void SentMessage(ISmtpAccount account, MimeMessage message);
		void FailedMessage(ISmtpAccount account, MimeMessage message, Exception exception);

	    /// <summary>
	    /// The assumption here is that the message did not send because it didn't have the appropriate required values. 
	    /// </summary>
	    void UnsentMessage(ISmtpAccount account, MimeMessage message, string reason);
	}
}
