using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Pleasant.Wpf.Collections;
using Xunit;

namespace Pleasant.Wpf.Tests
{
    public class SortDescriptionTests
    {
        private class Row
        {
            public string Group { get; set; }
            public int? Rank { get; set; }
            /// <summary>
            /// A null Rank prints as nothing, so "a" in the expected strings is the row without a
            /// rank.
            /// </summary>
            public override string ToString() => Group + Rank;
        }

        [Fact]
        public void Later_descriptions_break_ties_in_their_own_direction_and_null_is_lowest_unless_asked_otherwise()
        {
            var rows = new List<Row>
            {
                new Row { Group = "b", Rank = 1 },
                new Row { Group = "a", Rank = 1 },
                new Row { Group = "a", Rank = null },
                new Row { Group = "a", Rank = 3 },
            };
            var sort = new PleasantSortDescriptionCollection<Row>(r => r.Group);
            // Descending with false: the null rank still sorts ahead of a3, so here null counts as
            // the highest.
            sort.Add(new LambdaSortDescription<Row>(r => r.Rank, ListSortDirection.Descending, false));

            rows.Sort(sort);
            Assert.Equal("a a3 a1 b1", string.Join(" ", rows));

            // Index 0 is the group key from the constructor. This replaces the rank key with the
            // default, ascending with null lowest.
            sort[1] = new LambdaSortDescription<Row>(r => r.Rank);
            rows.Sort(sort);
            Assert.Equal("a a1 a3 b1", string.Join(" ", rows));
        }
    }
}
