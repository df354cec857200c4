/*
 * Exposes a chain of objects as a read-only sequence: the given object first, then each next item
 * is one named property of the previous item, until that property is null. A watcher on the same
 * property, whose ChildFactory returns itself, reports changes. Each change is raised as a Reset
 * collection notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Pleasant.Core;
using Pleasant.Watchers;

namespace Pleasant.Collections {
  public class RecursivePropertyObservableCollection<T> : IEnumerable<T>, INotifyCollectionChanged where T:class {

    readonly Func<T, T> _PropertyGetter;
    readonly T _ContainingObject;

    public RecursivePropertyObservableCollection(T containingObject, string propertyName) {

      IWatcher w=new RecursivePropertyWatcherFactory(propertyName).Create(containingObject);
      w.Changed+=Watcher_Changed;

      _PropertyGetter=CoreReflection.GetPropertyGetter<T, T>(propertyName);
      _ContainingObject=containingObject;
    }

    void Watcher_Changed(object sender, WatcherEventArgs e) {
      // Every watcher change becomes a Reset, so listeners must re-read the whole chain rather
      // than apply an item delta.
      NotifyCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    public IEnumerator<T> GetEnumerator() {
      return GetEnumerable().GetEnumerator();
    }
    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }
    /// <summary>
    /// Lazy, so each pass reads the property afresh. With a.P = b and b.P = null it yields a, then
    /// b. A null containing object yields nothing, and the chain must end in null for the loop to
    /// stop.
    /// </summary>
    IEnumerable<T> GetEnumerable() {
      T recursiveObject=_ContainingObject;
      while(recursiveObject!=null) {
        yield return recursiveObject;
        recursiveObject=_PropertyGetter(recursiveObject);
      }
    }

    class RecursivePropertyWatcherFactory:PropertyWatcherFactory {
      public RecursivePropertyWatcherFactory(string propertyName):base(propertyName, null) {
      }
      /// <summary>
      /// Returning this factory means nested levels are watched through the same property name.
      /// </summary>
      public override IWatcherFactory ChildFactory {
        get { return this; }
      }
    }

    #region INotifyCollectionChanged Members

    NotifyCollectionChangedEventHandler _CollectionChanged;
    public event NotifyCollectionChangedEventHandler CollectionChanged {
      add {
        NotifyCollectionChangedEventHandler current=_CollectionChanged;
        NotifyCollectionChangedEventHandler previous;
        do {
          previous=current;
          // Combine with the snapshot, then publish only if the field still holds that snapshot;
          // otherwise retry with the newer value so concurrent subscriptions are kept.
          NotifyCollectionChangedEventHandler combined=(NotifyCollectionChangedEventHandler)Delegate.Combine(previous, value);
          current=System.Threading.Interlocked.CompareExchange<NotifyCollectionChangedEventHandler>(ref _CollectionChanged, combined, previous);
        } while(current!=previous);
      }
      remove {
        NotifyCollectionChangedEventHandler current=_CollectionChanged;
        NotifyCollectionChangedEventHandler previous;
        do {
          previous=current;
          NotifyCollectionChangedEventHandler remaining=(NotifyCollectionChangedEventHandler)Delegate.Remove(previous, value);
          current=System.Threading.Interlocked.CompareExchange<NotifyCollectionChangedEventHandler>(ref _CollectionChanged, remaining, previous);
        } while(previous!=current);
      }
    }
    void NotifyCollectionChanged(NotifyCollectionChangedEventArgs e) {
      if(_CollectionChanged!=null) {
        _CollectionChanged(this, e);
      }
    }

    #endregion
  }

}
