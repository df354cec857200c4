using System;
using MelveTec.Search;
using Xunit;

namespace MelveTec.Tests
{
    /// <summary>Search fields on members that no database maps, so they are checked in memory.</summary>
    public class SearchTests
    {
        public class Entry
        {
            public string Name { get; set; }
            public DateTimeOffset? Date { get; set; }
        }

        [Fact]
        public void An_equals_field_keeps_only_entries_with_the_value()
        {
            // Setting Value is what turns the filter on.
            var field = new SearchFieldEquals<string, Entry>("Name", "", e => e.Name) { Value = "a" };
            Assert.True(field.ApplyFilter);
            Assert.True(field.Filter(new Entry { Name = "a" }));
            Assert.False(field.Filter(new Entry { Name = "b" }));
        }

        [Fact]
        public void A_days_ago_field_keeps_the_entries_inside_its_window()
        {
            // The window runs from 0 to 7 days back from now: 3 days ago is inside it, 10 days ago
            // is outside.
            var field = new SearchFieldRangeDaysAgo<Entry>("Date", "", 0, 7, e => e.Date);
            Assert.True(field.Filter(new Entry { Date = DateTimeOffset.Now.AddDays(-3) }));
            Assert.False(field.Filter(new Entry { Date = DateTimeOffset.Now.AddDays(-10) }));
        }

        [Fact]
        public void A_date_range_open_at_one_end_is_saved_and_loaded()
        {
            var start = new DateTimeOffset(2020, 1, 2, 0, 0, 0, TimeSpan.FromHours(1));
            // Both ends start null, so Start can only come from Load.
            var loaded = new SearchFieldRangeDateTimeOffset<Entry>("Date", "", null, null, e => e.Date);
            loaded.Load(new SearchFieldRangeDateTimeOffset<Entry>("Date", "", start, null, e => e.Date).Save());
            Assert.Equal(start, loaded.Start);
            // The open end stays null after the round trip.
            Assert.Null(loaded.End);
        }
    }
}
