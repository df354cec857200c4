using Pleasant.Wpf.Collections;
using Xunit;

namespace Pleasant.Wpf.Tests
{
    public class EditableCollectionViewTests
    {
        private class Row
        {
            public string Name { get; set; }
        }

        [Fact]
        public void A_view_given_no_source_yet_lets_a_grid_neither_add_nor_remove_rows()
        {
            // As PleasantCollectionView() makes it, before its InternalList is set.
            var view = new PleasantEditableCollectionView<Row>();
            // With no source there is no list to add rows to or remove them from.
            Assert.False(view.CanAddNew);
            Assert.False(view.CanRemove);
        }
    }
}
