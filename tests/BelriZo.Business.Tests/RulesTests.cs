using System;
using System.Linq;
using BelriZo.Business.Data;
using BelriZo.Localization;
using MelveTec;
using Xunit;

namespace BelriZo.Business.Tests
{
    public class RulesTests
    {
        [Fact]
        public void Generated_passwords_hold_each_required_class_and_keep_out_excluded_characters()
        {
            // Length 12 with all four classes required. The excluded characters are the
            // look-alikes 0, O, o, 1, l and I.
            var options = new PasswordGeneratorOptions(12, consecutiveCharacters: false, repeatCharacters: true, includeLowerCase: true, includeUpperCase: true,
                includeNumbers: true, includeSymbols: true, exclusions: "0Oo1lI");
            // Generation is random, so 50 runs make it unlikely that a missing class or an
            // excluded character passes by chance.
            for (int i = 0; i < 50; i++)
            {
                var password = new PasswordGenerator(options).Generate();
                Assert.Equal(12, password.Length);
                Assert.Contains(password, char.IsLower);
                Assert.Contains(password, char.IsUpper);
                Assert.Contains(password, char.IsDigit);
                // Any character that is neither a letter nor a digit counts as a symbol.
                Assert.Contains(password, c => !char.IsLetterOrDigit(c));
                Assert.DoesNotContain(password, c => "0Oo1lI".IndexOf(c) >= 0);
            }
            // Only that some exception is thrown is checked, so its type may change without
            // failing the test.
            Assert.ThrowsAny<Exception>(() => new PasswordGenerator(new PasswordGeneratorOptions(3, includeSymbols: true)).Generate());
        }

        [Fact]
        public void Strength_is_the_zxcvbn_entropy_rounded_down_and_named_weak_below_32_and_strong_from_64()
        {
            var measurer = new ZxcvbnStrengthMeasurer();
            var weak = measurer.PasswordStrength("password");
            Assert.True(weak.NumericalStrength < 32);
            Assert.Equal(BelriZo_Website_Resources.PasswordStrengthWeak, weak.DescriptiveStrength);
            var strong = measurer.PasswordStrength("q7#Vt9!mZ2&wLp4@Xc8^");
            Assert.True(strong.NumericalStrength >= 64);
            // The strength must be a whole number: 71.4 would fail this, 71 passes.
            Assert.Equal(decimal.Floor(strong.NumericalStrength), strong.NumericalStrength);
            Assert.Equal(BelriZo_Website_Resources.PasswordStrengthStrong, strong.DescriptiveStrength);
            // The two passwords fall on opposite sides of both thresholds, so their names must
            // differ.
            Assert.NotEqual(strong.DescriptiveStrength, weak.DescriptiveStrength);
        }

        /// <summary>
        /// Unlicensed, the licence's feature flags are all off, and the feature lookup HasFeature (feature ||
        /// !IsRegistered) opens every feature as a trial; the trial's own limit stays: an unregistered server holds
        /// at most 20 entries in folders.
        /// </summary>
        [Fact]
        public void An_unlicensed_server_answers_every_feature_and_keeps_its_trial_limit_of_twenty_entries()
        {
            BusinessSetup.Start();
            // The test runs with no licence registered. The asserts below depend on that.
            Assert.False(PasswordServerActivation.IsRegistered);
            // The licence grants nothing, but the feature lookup opens each feature to the unregistered server.
            Assert.False(PasswordServerActivation.EditAccessLevels);
            Assert.False(PasswordServerActivation.BackupRestore);
            Assert.True(PasswordServerActivation.HasFeature(PasswordServerActivation.EditAccessLevels));
            Assert.True(PasswordServerActivation.HasFeature(PasswordServerActivation.BackupRestore));

            using (BusinessSetup.NewSeededEngine())
            {
                var business = Pleasant.DependencyInjection.Service.Get<IBelriZoBusinessLayer>();
                var admin = BusinessSetup.ContextOf("admin");
                Guid rootId;
                using (var scope = new DataScope(RepoSource.New()))
                {
                    // The root is the only group with no parent.
                    rootId = scope.Repository.Linq<ICredentialGroup>().Single(g => g.Parent == null).Id;
                }
                // Twenty entries are allowed. The twenty-first, below, is the first refused.
                for (int i = 0; i < 20; i++)
                {
                    business.CreateCredential(admin, new Credential { Name = "Entry " + i, CredentialGroupId = rootId });
                }
                var refused = Assert.Throws<BLFaultExceptionAccessDenied>(() => business.CreateCredential(admin, new Credential { Name = "Entry 21", CredentialGroupId = rootId }));
                // The message pins the refusal to the trial limit rather than to missing rights.
                Assert.Equal(BelriZoBusinessLayer.ErrorMessageTrialModeLimitReached, refused.Message);
            }
        }
    }
}
