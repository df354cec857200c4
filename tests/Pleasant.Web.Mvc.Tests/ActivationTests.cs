using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Web.Mvc.Activation;
using Xunit;

namespace Pleasant.Web.Mvc.Tests
{
    public class ActivationTests
    {
        /// <summary>
        /// Static, because the recording methods add to it from each activator without a reference
        /// to the test.
        /// </summary>
        private static readonly List<string> Steps = new List<string>();

        private abstract class Recording : IMvcModuleActivator
        {
            public abstract IEnumerable<Type> Dependencies { get; }
            public void PreApplicationStart() { Steps.Add("pre " + GetType().Name); }
            public void PostApplicationStart() { Steps.Add("post " + GetType().Name); }
            public void ApplicationShutdown() { Steps.Add("shutdown " + GetType().Name); }
        }

        private class Database : Recording { public override IEnumerable<Type> Dependencies => Type.EmptyTypes; }
        private class Identity : Recording { public override IEnumerable<Type> Dependencies => new[] { typeof(Database) }; }
        /// <summary>
        /// Site depends on both of the others, so it must start last and shut down first.
        /// </summary>
        private class Site : Recording { public override IEnumerable<Type> Dependencies => new[] { typeof(Identity), typeof(Database) }; }

        [Fact]
        public void Activators_start_after_what_they_depend_on_and_shut_down_before_it()
        {
            // They are given in reverse dependency order, so the order asserted below can only
            // come from the manager's sorting.
            MvcModuleActivationManager.InitializeMvcModuleActivators(new Recording[] { new Site(), new Identity(), new Database() });

            MvcModuleActivationManager.PreApplicationStart();
            MvcModuleActivationManager.PostApplicationStart();
            MvcModuleActivationManager.ApplicationShutdown();

            // Start phases follow dependency order, and shutdown runs in the reverse order.
            Assert.Equal(new[] { "pre Database", "pre Identity", "pre Site", "post Database", "post Identity", "post Site",
                "shutdown Site", "shutdown Identity", "shutdown Database" }, Steps);
        }

        [Fact]
        public void A_dependency_that_is_not_registered_is_reported()
        {
            // Site names Identity, which is left out, so initialization throws and names the
            // missing type in full.
            var e = Assert.Throws<Exception>(() => MvcModuleActivationManager.InitializeMvcModuleActivators(new Recording[] { new Site(), new Database() }));

            Assert.Contains(typeof(Identity).FullName + " not registered", e.Message);
        }
    }
}
