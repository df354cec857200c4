using System;
using Pleasant.Extensions;
using ZendaVia.Contract;
using Xunit;

namespace ZendaVia.Client.Wpf.Tests
{
    public class MessageLogTests
    {
        /// <summary>The manager with a history, as loaded from the stored messages.</summary>
        private class ManagerWithHistory : ZendaViaManager
        {
            public ManagerWithHistory(params ReceivedMessageInfo[] history)
            {
                Messages.AddRange(history);
            }
        }

        [Fact]
        public void The_log_lists_messages_by_number_one_a_line_with_the_sender_named()
        {
            var at = new DateTimeOffset(2020, 3, 4, 5, 6, 7, TimeSpan.Zero);
            // The history is out of order on purpose. Null with true is "You", null with false is
            // "Customer Support", and a name is shown as given.
            var manager = new ManagerWithHistory(
                new ReceivedMessageInfo(3, "Ann", false, at, Guid.Empty, Guid.Empty, "third"),
                new ReceivedMessageInfo(1, null, true, at, Guid.Empty, Guid.Empty, "first"),
                new ReceivedMessageInfo(2, null, false, at, Guid.Empty, Guid.Empty, "second"));

            // The stamp uses local time, so the expected text holds in any time zone.
            var stamp = "[" + at.LocalDateTime + "] ";
            Assert.Equal(stamp + "<You> first\n" + stamp + "<Customer Support> second\n" + stamp + "<Ann> third", manager.MessageLog);
        }
    }
}
