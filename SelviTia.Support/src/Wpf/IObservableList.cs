using System.Collections.Generic;
using System.Collections.Specialized;

namespace SelviTia.Support.Wpf
{
    /// <summary>
    /// A list that reports its changes; the collection type of every generated model relation.
    /// </summary>
    public interface IObservableList<T> : IList<T>, INotifyCollectionChanged
    {
        void AddRange(IEnumerable<T> items);
    }
}
