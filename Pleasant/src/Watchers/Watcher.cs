/*
 * Builds watchers for a binding string such as MyList[].MyProp and caches one factory per root
 * type and binding string. Create parses an uncached string once through GetWatcher into a chain
 * of property and collection watcher factories, then reuses the stored factory for later roots.
 * WatcherEventArgs pairs a changed object with nested inner event args.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Pleasant.Watchers
{
    class Watcher
    {
        public static IWatcher Create(object root, string bindingString)
        {
            // Key uses the root's runtime type, so a null root throws here.
            var key = Tuple.Create(root.GetType(), bindingString);
            IWatcherFactory watcherFactory;
            if (!_FactoryForTypeAndBindingString.TryGetValue(key, out watcherFactory))
            {
                var watcher = GetWatcher(null, bindingString);
                watcherFactory = watcher.WatcherFactory;
                _FactoryForTypeAndBindingString[key] = watcherFactory;
            }
            return watcherFactory.Create(root);
        }

        private static WatchedObject GetWatcher(object root, string bindingString)
        {
            // Leading dot makes splitting uniform: "List[].Prop" becomes ".List[].Prop", giving
            // pieces "List", "]" and "Prop".
            bindingString = bindingString.StartsWith("[") ? bindingString : "." + bindingString;
            if (!Regex.IsMatch(bindingString, @"((\[\])|(\.[a-zA-Z_][a-zA-Z0-9_]*))+"))
            {
                throw new ArgumentException("Binding expressions may only have properties or [] for all collection elements.  Here is a valid example: MyList[].MyProp");
            }
            var watcher = new WatchedObject(root);
            foreach(var portion in bindingString.Split('.'))
            {
                foreach (var smallPortion in portion.Split('['))
                {
                    // Empty pieces come from the leading dot or a leading '['.
                    if(smallPortion == "")
                        continue;
                    if(smallPortion == "]")
                        watcher = watcher.AddWatcherFactory(new CollectionWatcherFactory());
                    else
                        watcher = watcher.AddWatcherFactory(new PropertyWatcherFactory(smallPortion));
                }
            }
            return watcher;
        }

        public static Dictionary<Tuple<Type, string>, IWatcherFactory> _FactoryForTypeAndBindingString
            = new Dictionary<Tuple<Type, string>, IWatcherFactory>();
    }

    public class WatcherEventArgs : EventArgs
    {
        public WatcherEventArgs(object changedObject, WatcherEventArgs innerEventArgs)
        {
            ChangedObject = changedObject;
            InnerEventArgs = innerEventArgs;
        }

        public object ChangedObject { get; protected set; }
        public WatcherEventArgs InnerEventArgs { get; protected set; }
    }
}
