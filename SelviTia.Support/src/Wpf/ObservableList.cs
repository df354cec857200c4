using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SelviTia.Support.Wpf
{
    public class ObservableList<T> : ObservableCollection<T>, IObservableList<T>
    {
        public ObservableList()
        {
        }

        public ObservableList(IEnumerable<T> items)
            : base(items)
        {
        }

        /// <summary>
        /// Adds one at a time, so each item raises its own CollectionChanged event.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
                Add(item);
        }
    }
}
