/*
 * Runs Castle ActiveRecord initialization over a set of types only to capture what it produces,
 * then resets ActiveRecord's initialization flag so a later initialization can still run.
 * GetNHibernateConfiguration listens for SessionFactoryHolderCreated to capture the holder in a
 * static field, initializes with a fixed PostgreSQL 8.2 dialect, and returns the single NHibernate
 * configuration. GetHbmXml wraps that call and also listens for ModelsValidated, collecting the
 * generated mapping XML into a static list. Event handlers are attached only for the duration of
 * each call, and the captured results stay in the static fields until the next call replaces them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NHibernate.Cfg;

using Castle.ActiveRecord;
using Castle.ActiveRecord.Queries;
using Castle.ActiveRecord.Framework;
using Castle.ActiveRecord.Framework.Config;
using Castle.ActiveRecord.Framework.Internal;

namespace MelveTec
{
    internal class ActiveRecordConfigurator
    {
        /// <summary>
        /// Filled only while GetHbmXml is running; GetHbmXml returns this same list instance.
        /// </summary>
        private static List<string> _hbmXmls = null;
        private static ISessionFactoryHolder _sessionFactoryHolder = null;

        internal static IEnumerable<string> GetHbmXml(IEnumerable<Type> types)
        {
            ActiveRecordStarter.ModelsValidated += ActiveRecordStarter_ModelsValidated;
            _hbmXmls = new List<string>();
            try
            {
                GetNHibernateConfiguration(types);
            }
            finally
            {
                ActiveRecordStarter.ModelsValidated -= ActiveRecordStarter_ModelsValidated;
            }
            return _hbmXmls;
        }

        internal static Configuration GetNHibernateConfiguration(IEnumerable<Type> types)
        {
            Dictionary<string, string> config = new Dictionary<string, string>
            {
                {"dialect", "NHibernate.Dialect.PostgreSQL82Dialect"}
            };

            var source = new InPlaceConfigurationSource();
            source.Add(typeof(ActiveRecordBase), config);

            // Cleared so the holder read below is the one raised by this call's
            // SessionFactoryHolderCreated event.
            _sessionFactoryHolder = null;
            ActiveRecordStarter.SessionFactoryHolderCreated += ActiveRecordStarter_SessionFactoryHolderCreated;
            try
            {
                ActiveRecordStarter.Initialize(source, types.ToArray());
            }
            catch
            {
                // Resetting the flag on failure means a later Initialize call is not rejected as a
                // repeat initialization.
                ActiveRecordStarter.ResetInitializationFlag();
                throw;
            }
            finally
            {
                ActiveRecordStarter.SessionFactoryHolderCreated -= ActiveRecordStarter_SessionFactoryHolderCreated;
            }

            // Zero or several configurations are both rejected.
            if (_sessionFactoryHolder.GetAllConfigurations().Length != 1)
            {
                throw new Exception("InitializeActiveRecord expects exactly one NHibernate configuration.");
            }
            Configuration cfg = _sessionFactoryHolder.GetAllConfigurations()[0];
            // Reset after reading, so this initialization serves only to build the configuration.
            ActiveRecordStarter.ResetInitializationFlag();

            return cfg;
        }

        static void ActiveRecordStarter_ModelsValidated(ActiveRecordModelCollection models, Castle.ActiveRecord.Framework.IConfigurationSource source)
        {
            if (models != null)
            {
                foreach (ActiveRecordModel model in models)
                {
                    // Only models that are neither nested nor subclasses produce their own XML
                    // document in the list.
                    if (!model.IsNestedType && !model.IsDiscriminatorSubClass && !model.IsJoinedSubClass)
                    {
                        var xmlGeneratorVisitor = new XmlGenerationVisitor();
                        xmlGeneratorVisitor.CreateXml(model);
                        _hbmXmls.Add(xmlGeneratorVisitor.Xml);
                    }
                }
            }
        }
        static void ActiveRecordStarter_SessionFactoryHolderCreated(ISessionFactoryHolder holder)
        {
            _sessionFactoryHolder = holder;
        }
    }
}
