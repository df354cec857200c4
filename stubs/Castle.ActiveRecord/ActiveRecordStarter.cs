// Stands in for Castle ActiveRecord (not served): the start that builds the models of the given
// types, hands them to ModelsValidated, and puts their hbm.xml into one NHibernate Configuration.
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.ActiveRecord.Framework;
using Castle.ActiveRecord.Framework.Internal;
using NHibernate.Cfg;

namespace Castle.ActiveRecord
{
    public delegate void ModelsDelegate(ActiveRecordModelCollection models, IConfigurationSource source);

    public delegate void SessionFactoryHolderDelegate(ISessionFactoryHolder holder);

    public static class ActiveRecordStarter
    {
        private static readonly object InitLock = new object();
        private static bool _initialized;

        public static event ModelsDelegate ModelsValidated;

        public static event SessionFactoryHolderDelegate SessionFactoryHolderCreated;

        /// <summary>
        /// Maps the types with one NHibernate Configuration per root type of the source. A second
        /// call fails until ResetInitializationFlag is called.
        /// </summary>
        public static void Initialize(IConfigurationSource source, params Type[] types)
        {
            lock (InitLock)
            {
                if (_initialized)
                {
                    throw new InvalidOperationException("ActiveRecordStarter is already initialized.");
                }
                _initialized = true;
            }

            var models = ActiveRecordModel.Build(types);
            ModelsValidated?.Invoke(models, source);

            var configurations = new List<Configuration>();
            foreach (var properties in source.Properties.Values)
            {
                var cfg = new Configuration();
                cfg.AddProperties(properties.ToDictionary(p => p.Key, p => p.Value));
                foreach (var model in models.Where(m => m.Parent == null && !m.IsNestedType))
                {
                    var visitor = new XmlGenerationVisitor();
                    visitor.CreateXml(model);
                    cfg.AddXmlString(visitor.Xml);
                }
                configurations.Add(cfg);
            }
            SessionFactoryHolderCreated?.Invoke(new SessionFactoryHolder(configurations.ToArray()));
        }

        public static void ResetInitializationFlag()
        {
            lock (InitLock)
            {
                _initialized = false;
            }
        }

        private class SessionFactoryHolder : ISessionFactoryHolder
        {
            private readonly Configuration[] _configurations;

            public SessionFactoryHolder(Configuration[] configurations)
            {
                _configurations = configurations;
            }

            public Configuration[] GetAllConfigurations()
            {
                return _configurations;
            }
        }
    }
}

namespace Castle.ActiveRecord.Framework
{
    /// <summary>NHibernate properties per root type (the type whose subclasses share them).</summary>
    public interface IConfigurationSource
    {
        IDictionary<Type, IDictionary<string, string>> Properties { get; }
    }

    /// <summary>Holds the NHibernate configurations Initialize built.</summary>
    public interface ISessionFactoryHolder
    {
        Configuration[] GetAllConfigurations();
    }
}

namespace Castle.ActiveRecord.Framework.Config
{
    public class InPlaceConfigurationSource : IConfigurationSource
    {
        public IDictionary<Type, IDictionary<string, string>> Properties { get; } = new Dictionary<Type, IDictionary<string, string>>();

        public void Add(Type rootType, IDictionary<string, string> properties)
        {
            Properties[rootType] = properties;
        }
    }
}
