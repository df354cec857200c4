/*
 * Brackets NHibernate entity loading with a Loading flag. The pre-load listener sets the flag, and
 * the post-load listener calls NotifyPropertyChanged for every public instance property of the
 * loaded entity's type before clearing it. Property lists are cached per type in a per-thread
 * dictionary.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using Pleasant.Watchers;
using NHibernate.Event;

namespace MelveTec
{
    /// <summary>
    /// Base class for records.
    /// </summary>
    public class UnmappedModellerRecordBase : WatcherBase, IPostLoadEventListener, IPreLoadEventListener
    {
        /// <summary>
        /// Stores a cache of all publicly accessible properties for all class types.
        /// Uses a [ThreadStatic] to avoid threading issues.
        /// </summary>
        [ThreadStatic]
        static Dictionary<Type, PropertyInfo[]> propertiesCache;

        /// <summary>
        /// The async pre-load does the same work synchronously and returns an already completed
        /// task.
        /// </summary>
        public virtual System.Threading.Tasks.Task OnPreLoadAsync(NHibernate.Event.PreLoadEvent e, System.Threading.CancellationToken cancellationToken)
        {
            OnPreLoad(e);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public virtual void OnPreLoad(NHibernate.Event.PreLoadEvent e) 
        { 
            Loading = true; 
        }

        public virtual void OnPostLoad(NHibernate.Event.PostLoadEvent e) 
        {
            // A [ThreadStatic] field starts null on every thread, so the cache is created lazily
            // here on each thread that loads entities.
            if(propertiesCache == null) propertiesCache = new Dictionary<Type, PropertyInfo[]>();
            if (!propertiesCache.ContainsKey(e.Entity.GetType()))
                propertiesCache[e.Entity.GetType()] = e.Entity.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach (PropertyInfo p in propertiesCache[e.Entity.GetType()])
            {
                NotifyPropertyChanged(p.Name);
            }

            Loading = false;
        }

        protected virtual bool Loading { get; private set; }
    }
}
