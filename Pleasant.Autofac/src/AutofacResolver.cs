/*
 * Implements IResolver over an Autofac lifetime scope, forwarding every resolve call to a
 * CommonServiceLocator adapter built on that same scope. Nested scopes are child lifetime scopes
 * that carry extra type mappings. The tagged variant labels the child so that registrations using
 * that InstanceScope share one instance inside it. Each resolver owns its scope: disposing the
 * resolver disposes the scope, and every public call checks disposal first.
 */
using Autofac;
using CommonServiceLocator;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using System;
using System.Collections.Generic;

namespace Pleasant.Autofac
{
    // Autofac has an IDisposable Disposable class, so we specifically make this class disposable for the ease of the consumer
    internal sealed class AutofacResolver : global::Autofac.Util.Disposable, IResolver
    {
        /// <summary>
        /// Owned by this resolver and disposed with it.
        /// </summary>
        private readonly ILifetimeScope _scope;
        private readonly global::Autofac.Extras.CommonServiceLocator.AutofacServiceLocator _locator;

        internal AutofacResolver(ILifetimeScope scope)
        {
            if (scope == null) throw new ArgumentNullException(nameof(scope));

            _scope = scope;
            // Built once over the scope, so every resolve follows that scope's lifetimes.
            _locator = new global::Autofac.Extras.CommonServiceLocator.AutofacServiceLocator(_scope);
        }

        public IResolver BeginNestedScope(TypeMappingCollection additionalMappings)
        {
            if (additionalMappings == null) throw new ArgumentNullException(nameof(additionalMappings));

            ThrowIfDisposed();
            // The extra mappings are visible only in the child scope and its descendants. The
            // caller owns the returned resolver and must dispose it to end the child scope.
            return new AutofacResolver(_scope.BeginLifetimeScope(builder => { builder.RegisterTypeMappingCollection(additionalMappings); }));
        }
        public IResolver BeginNestedScope<T>(TypeMappingCollection additionalMappings) where T : InstanceScope, new()
        {
            if (additionalMappings == null) throw new ArgumentNullException(nameof(additionalMappings));

            var scope = new T();
            ThrowIfDisposed();
            // The tag is chosen the same way SetScope does it, so InstancePerMatchingLifetimeScope
            // registrations for T match this child. The dictionary lookup with a fresh new T()
            // finds the registered entry only if InstanceScope instances compare equal.
            var tag = PleasantAutofac.NamedScopeMappings.GetOrDefault(scope) ?? scope;
            return new AutofacResolver(_scope.BeginLifetimeScope(tag, builder => { builder.RegisterTypeMappingCollection(additionalMappings); }));
        }

        public object GetService(Type serviceType)
        {
            ThrowIfDisposed();
            return _locator.GetService(serviceType);
        }

        public object GetInstance(Type serviceType)
        {
            ThrowIfDisposed();
            return _locator.GetInstance(serviceType);
        }
        public object GetInstance(Type serviceType, string key)
        {
            ThrowIfDisposed();
            return _locator.GetInstance(serviceType, key);
        }
        public IEnumerable<object> GetAllInstances(Type serviceType)
        {
            ThrowIfDisposed();
            return _locator.GetAllInstances(serviceType);
        }
        public TService GetInstance<TService>()
        {
            ThrowIfDisposed();
            return _locator.GetInstance<TService>();
        }
        public TService GetInstance<TService>(string key)
        {
            ThrowIfDisposed();
            return _locator.GetInstance<TService>(key);
        }
        public IEnumerable<TService> GetAllInstances<TService>()
        {
            ThrowIfDisposed();
            return _locator.GetAllInstances<TService>();
        }

        /// <summary>
        /// IsDisposed comes from Autofac's Disposable base class.
        /// </summary>
        private void ThrowIfDisposed()
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
        }

        /// <summary>
        /// The scope is disposed only when disposing is true; otherwise nothing is released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _scope.Dispose();
            }
        }
    }
}
