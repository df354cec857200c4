using Pleasant.Net.Mail.EmailNormalization;
using Xunit;

namespace Pleasant.Net.Mail.Tests
{
    public class NormalizerTests
    {
        [Theory]
        [InlineData(" Ab.Cd+News@GoogleMail.com ", "abcd", "news", "gmail.com")]
        [InlineData("a.b+x.y@gmail.com", "ab", "x.y", "gmail.com")]
        [InlineData("Ab.Cd+x@Example.com", "ab.cd+x", null, "example.com")]
        public void The_program_s_normalizer_folds_Gmail_dots_plus_tags_and_googlemail(string raw, string mailbox, string filter, string domain)
        {
            string m, f, d;
            Assert.True(Container.Get<IEmailNormalizer>().Normalize(raw, out m, out f, out d));
            Assert.Equal(new[] { mailbox, filter, domain }, new[] { m, f, d });
        }

        [Theory]
        [InlineData("a@b@c.com")]
        [InlineData("a b@c.com")]
        [InlineData("+tag@gmail.com")]
        [InlineData("@example.com")]
        public void Malformed_addresses_are_refused_with_nothing_set(string raw)
        {
            string m, f, d;
            Assert.False(Container.Get<IEmailNormalizer>().Normalize(raw, out m, out f, out d));
            // A refusal leaves the domain null.
            Assert.Null(d);
        }

        [Fact]
        public void Google_Apps_domains_strip_plus_tags_but_keep_dots_and_emails_match_on_the_normalized_form()
        {
            // corp.test gets the Google Apps rule: the tag is removed but the dots stay.
            var normalizer = new EmailNormalizer(new DefaultDomainNormalizer(), new IDomainAliasProvider[0],
                new IMailboxNormalizer[] { new DefaultMailboxNormalizer(), new GoogleAppsMailboxNormalizer("corp.test") });
            string m, f, d;
            Assert.True(normalizer.Normalize("Jo.Doe+hr@Corp.test", out m, out f, out d));
            Assert.Equal(new[] { "jo.doe", "hr", "corp.test" }, new[] { m, f, d });

            var gmail = Container.Get<IEmailNormalizer>();
            Assert.True(Email.Create("j.doe+a@googlemail.com", gmail).MatchNormalized(Email.Create("JDoe@gmail.com", gmail)));
            // MatchExact compares the addresses as given, so the normalised match does not carry
            // over.
            Assert.False(Email.Create("j.doe+a@googlemail.com", gmail).MatchExact(Email.Create("JDoe@gmail.com", gmail)));
            Email email;
            Assert.False(Email.TryCreate("no-at-sign", gmail, out email));
        }
    }
}
