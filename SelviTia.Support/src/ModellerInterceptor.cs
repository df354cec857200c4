/*
 * Acts as an NHibernate lazy-loading proxy interceptor that adds property-change notification to
 * proxies. PropertyChanged subscriptions made on the proxy are kept in a local delegate and are
 * not forwarded to the entity. Other calls go through the base lazy initializer. Once the entity
 * has loaded, its own PropertyChanged event is hooked a single time and re-raised to the stored
 * subscribers. Exceptions thrown inside reflected calls are unwrapped, so callers see the entity's
 * own exception.
 */
using NHibernate.Engine;
using NHibernate.Type;
using System;
using System.ComponentModel;
using System.Reflection;
using NHibernate.Proxy;
using NHibernate.Proxy.DynamicProxy;

namespace SelviTia.Support
{
    public class ModellerInterceptor : DefaultLazyInitializer, IInterceptor
    {
        /// <summary>
        /// Looked up once per type through reflection on a non-public framework method; used in the
        /// catch block to keep the inner exception's original stack trace when it is rethrown.
        /// </summary>
        static readonly MethodInfo Exception_InternalPreserveStackTrace = typeof(Exception).GetMethod("InternalPreserveStackTrace", BindingFlags.Instance | BindingFlags.NonPublic);

        object _sender;

        /// <summary>
        /// Starts as an empty delegate, so invoking it never fails for lack of listeners.
        /// </summary>
        PropertyChangedEventHandler _subscribers = delegate { };
        /// <summary>
        /// Tracks whether the implementation's event has been hooked yet; it stays true until the
        /// first call made after the entity is loaded.
        /// </summary>
        bool _isUninitialized = true;

        public ModellerInterceptor(string EntityName, Type persistentClass, object id, MethodInfo getIdentifierMethod, MethodInfo setIdentifierMethod, IAbstractComponentType aType, ISessionImplementor session, bool overridesEquals)
            : base(EntityName, persistentClass, id, getIdentifierMethod, setIdentifierMethod, aType, session, overridesEquals)
        {

        }


        public new object Intercept(InvocationInfo invocation)
        {
            try
            {
                // Event accessors are handled here, so subscribers attach to the proxy even before
                // the entity is loaded.
                if (invocation.TargetMethod.Name == "add_PropertyChanged" || invocation.TargetMethod.Name == "remove_PropertyChanged")
                {
                    var d = (PropertyChangedEventHandler)invocation.Arguments[0];

                    if (invocation.TargetMethod.Name == "add_PropertyChanged")
                        _subscribers += d;
                    else
                        _subscribers -= d;

                    return null;
                }


                object returnValue = Invoke(invocation.TargetMethod, invocation.Arguments, invocation.Target);

                // The base returns the InvokeImplementation marker when the call must run on the
                // real entity instead of being answered by the proxy.
                if (returnValue == InvokeImplementation)
                {
                    object implementation = GetImplementation();

                    // Runs once, when the entity has loaded and before the call that may change
                    // it, hooking the implementation's event a single time.
                    if (_isUninitialized && !this.IsUninitialized)
                    {
                        INotifyPropertyChanged obj = implementation as INotifyPropertyChanged;
                        // Listeners receive the proxy as sender rather than the loaded
                        // implementation.
                        _sender = invocation.Target;

                        if (obj != null)
                            obj.PropertyChanged += Implementation_PropertyChanged;

                        // The branch runs only when IsUninitialized is false, so this sets the
                        // flag to false and the hook is never added twice.
                        _isUninitialized = IsUninitialized;
                    }

                    returnValue = invocation.TargetMethod.Invoke(implementation, invocation.Arguments);
                }
                return returnValue;
            }
            catch (TargetInvocationException targetInvocationEx)
            {
                // Without this step, rethrowing the inner exception would replace its stack trace
                // with this frame.
                Exception_InternalPreserveStackTrace.Invoke(targetInvocationEx.InnerException, new object[0]);
                throw targetInvocationEx.InnerException;
            }
        }

        void Implementation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_subscribers != null)
                _subscribers(_sender, e);
        }

    }
}
