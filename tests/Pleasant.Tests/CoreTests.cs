using System;
using System.Linq;
using System.Security.Cryptography;
using Pleasant.Algorithms;
using Pleasant.Configuration;
using Pleasant.Core;
using Pleasant.Ranges;
using Pleasant.RegistryAccess;
using Xunit;

namespace Pleasant.Tests
{
    public class CoreTests
    {
        // +01:00, daylight saving (+02:00) from the last Sunday of March 02:00 to the last Sunday of October 03:00.
        private static readonly TimeZoneInfo Zone = TimeZoneInfo.CreateCustomTimeZone("Test", TimeSpan.FromHours(1), "Test", "Test", "Test Summer",
            new[]
            {
                TimeZoneInfo.AdjustmentRule.CreateAdjustmentRule(DateTime.MinValue.Date, DateTime.MaxValue.Date, TimeSpan.FromHours(1),
                    TimeZoneInfo.TransitionTime.CreateFloatingDateRule(new DateTime(1, 1, 1, 2, 0, 0), 3, 5, DayOfWeek.Sunday),
                    TimeZoneInfo.TransitionTime.CreateFloatingDateRule(new DateTime(1, 1, 1, 3, 0, 0), 10, 5, DayOfWeek.Sunday))
            });

        [Fact]
        public void Dtz_calendar_days_keep_the_wall_clock_across_daylight_saving()
        {
            // 27 March 2021 is the Saturday before the last Sunday of March, the night the zone
            // moves from +01:00 to +02:00.
            var saturday = new Dtz(new DateTime(2021, 3, 27, 9, 0, 0), Zone);
            var sunday = saturday.AddCalendarDays(1);

            Assert.Equal(new DateTime(2021, 3, 28, 9, 0, 0), sunday.DT);
            Assert.Equal(TimeSpan.FromHours(2), sunday.DTO.Offset);
            // A calendar day keeps 09:00 on the wall clock, but that Sunday has only 23 hours.
            Assert.Equal(TimeSpan.FromHours(23), sunday - saturday);
            // By contrast, 24 elapsed hours land at 10:00 local time.
            Assert.Equal(new DateTime(2021, 3, 28, 10, 0, 0), saturday.AddElapsedDays(1).DT);
            // 23:30 UTC on 1 June is already 2 June in the zone.
            var startOfDay = new Dtz(new DateTimeOffset(2021, 6, 1, 23, 30, 0, TimeSpan.Zero), Zone).StartOfDay;
            // Midnight of 2 June falls in summer time, so its offset is +02:00.
            Assert.Equal(new DateTimeOffset(2021, 6, 2, 0, 0, 0, TimeSpan.FromHours(2)), startOfDay.DTO);
        }

        [Fact]
        public void Ranges_intersect_contain_and_cover_whole_user_days()
        {
            var a = new Int64Range(0, 10, true, false);
            // [0,10) intersected with [5,20] gives [5,10). It takes its end and exclusivity from
            // a, so its span is 5.
            Assert.Equal(new[] { 5L, 10L, 5L }, new[] { a.Intersect(new Int64Range(5, 20, true, true)) }.SelectMany(r => new[] { r.Start, r.End, r.Span }));
            Assert.False(a.Intersect(new Int64Range(5, 20, true, true)).EndInclusive);
            // The two ranges meet only at 10, which a excludes, so the intersection is empty.
            Assert.True(a.Intersect(new Int64Range(10, 20, true, true)).IsEmpty);
            Assert.True(a.Contains(0) && !a.Contains(10));

            // The last user day is included in full. The end is midnight after 28 March, already
            // at +02:00, so the range is 47 hours long.
            var days = DateTimeOffsetRange.FromUserDateRange(new DateTime(2021, 3, 27), new DateTime(2021, 3, 28), Zone);
            Assert.Equal(new DateTimeOffset(2021, 3, 27, 0, 0, 0, TimeSpan.FromHours(1)), days.Start);
            Assert.Equal(new DateTimeOffset(2021, 3, 29, 0, 0, 0, TimeSpan.FromHours(2)), days.End);
            // The end itself lies outside the range.
            Assert.True(days.Contains(new DateTimeOffset(2021, 3, 28, 23, 59, 0, TimeSpan.FromHours(2))) && !days.Contains(days.End));
        }

        [Fact]
        public void Dependency_graph_sorts_dependants_first_and_rejects_cycles()
        {
            // c needs b, b needs a; d needs a.
            var needs = new System.Collections.Generic.Dictionary<string, string[]> { ["a"] = new string[0], ["b"] = new[] { "a" }, ["c"] = new[] { "b" }, ["d"] = new[] { "a" } };
            // The items are listed out of dependency order, so a sort that only kept the input
            // order would fail.
            var graph = new DependencyGraph<string>(new[] { "a", "c", "d", "b" }, x => needs[x]);
            var sorted = graph.GetSorted().ToList();
            Assert.True(sorted.IndexOf("c") < sorted.IndexOf("b") && sorted.IndexOf("b") < sorted.IndexOf("a") && sorted.IndexOf("d") < sorted.IndexOf("a"));
            // The result includes b itself, after its dependant c.
            Assert.Equal(new[] { "c", "b" }, graph.GetSortedDependants("b"));
            // Unlike the call above, the result leaves out a itself. Only the contents are
            // compared, not the order.
            Assert.Equal(new[] { "c", "b", "d" }.OrderBy(x => x), graph.GetSortedDependants("a", false).OrderBy(x => x));

            // The lambda reads needs on every call, so changes made here take effect. A
            // self-dependency leaves the order unchanged.
            needs["a"] = new[] { "a" };
            Assert.Equal(sorted, graph.GetSorted());
            // a needs c, c needs b, b needs a: a real cycle.
            needs["a"] = new[] { "c" };
            Assert.Throws<InvalidOperationException>(() => graph.GetSorted());
        }

        [Fact]
        public void Bundles_and_base_conversions_round_trip()
        {
            // Digits are most significant first: ten in base 2 is 1010.
            Assert.Equal(new[] { 1, 0, 1, 0 }, CoreConvert.ConvertBase(new[] { 1, 0 }, 10, 2));
            var digits = new[] { 1, 256, 7, 1 };
            // 256 is a valid digit only in base 257. The round trip through base 29 must bring it
            // back unchanged.
            Assert.Equal(digits, CoreConvert.ConvertBase(CoreConvert.ConvertBase(digits, 257, 29), 29, 257));
            // With the flag true, the space inside the input does not stop it from decoding to 1,
            // 2.
            Assert.Equal(new byte[] { 1, 2 }, CoreConvert.FromBase64String("AQ I", true));

            // The empty middle part comes back as its own entry.
            var parts = Bundler.Unbundle(Bundler.Bundle("one", "", "three"));
            Assert.Equal(new[] { "one", "", "three" }, parts.Select(p => System.Text.Encoding.UTF8.GetString(p)));
            // The bundle begins with four bytes giving the part count, 3, most significant byte
            // first.
            Assert.Equal(new byte[] { 0, 0, 0, 3 }, Bundler.Bundle("a", "b", "c").Take(4));
        }

        [Fact]
        public void Text_replaced_in_a_file_without_byte_order_mark_keeps_its_accented_letters()
        {
            var file = System.IO.Path.GetTempFileName();
            try
            {
                // No byte order mark. The replacement must not add one or damage ü, ß or ö.
                var utf8 = new System.Text.UTF8Encoding(false);
                System.IO.File.WriteAllText(file, "Grüße aus Köln", utf8);
                CoreFile.ReplaceText(file, "Köln", "Zürich");
                Assert.Equal(utf8.GetBytes("Grüße aus Zürich"), System.IO.File.ReadAllBytes(file));
                Pleasant.IO.CoreFile.ModifyText(file, text => text + "!");
                Assert.Equal(utf8.GetBytes("Grüße aus Zürich!"), System.IO.File.ReadAllBytes(file));
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void Random_numbers_come_from_ranges_as_wide_as_the_type()
        {
            // The upper bound is exclusive. The span from -1 to int.MaxValue is 2^31, one more
            // than an Int32 can hold.
            Assert.InRange(CoreRandom.GetInt32(-1, int.MaxValue), -1, int.MaxValue - 1);
            Assert.InRange(CoreRandom.GetInt64(-1, long.MaxValue), -1, long.MaxValue - 1);
        }

        [Fact]
        public void Amounts_with_cents_read_out_under_a_comma_decimal_culture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma. The culture is restored afterwards because tests
            // share the thread.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.Equal("One thousand two hundred thirty four dollars and fifty six cents", Pleasant.Formatters.CurrencyFormatter.ToEnglish(1234.56m, true));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Registry_and_protected_stores_round_trip()
        {
            // A fresh subkey per run, so earlier runs leave nothing to read.
            var subKey = "Tests" + Guid.NewGuid().ToString("N");
            var store = new RegistryGlobalKeyValueStore(subKey, RegistryKeyAccessScope.User);
            try
            {
                Assert.Null(store["Port"]);
                store["Port"] = "10001";
                Assert.Equal("10001", new RegistryGlobalKeyValueStore(subKey, RegistryKeyAccessScope.User)["Port"]);
                // Add on an existing key throws, as a dictionary does.
                Assert.Throws<ArgumentException>(() => store.Add("Port", "1"));

                var entropy = new byte[] { 1, 2, 3 };
                var protectedStore = new ProtectedDataGlobalKeyValueStore(store, DataProtectionScope.LocalMachine, entropy);
                protectedStore["ConnectionString"] = "Server=db;Password=secret";
                // The underlying store holds only the protected value.
                Assert.DoesNotContain("secret", store["ConnectionString"]);
                Assert.Equal("Server=db;Password=secret", new ProtectedDataGlobalKeyValueStore(store, DataProtectionScope.LocalMachine, entropy)["ConnectionString"]);
                // Decryption needs the same entropy. Any other entropy throws instead of returning
                // text.
                Assert.Throws<CryptographicException>(() => new ProtectedDataGlobalKeyValueStore(store, DataProtectionScope.LocalMachine, new byte[] { 9 })["ConnectionString"]);

                Assert.True(store.Remove("Port"));
                Assert.False(store.ContainsKey("Port"));
                Assert.Equal(new[] { "ConnectionString" }, store.Keys);
            }
            finally
            {
                // Removes the subkey even after a failed assertion. Passing false means a missing
                // subkey does not throw.
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\Pleasant Solutions\" + subKey, false);
            }
        }
    }
}
