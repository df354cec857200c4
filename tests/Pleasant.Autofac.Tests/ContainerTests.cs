using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Pleasant.Authorization;
using Pleasant.DependencyInjection;
using Pleasant.Events.Domain;
using Xunit;

namespace Pleasant.Autofac.Tests
{
    public interface IGreeter { string Greet(); }
    public class English : IGreeter { public string Greet() => "Hello"; }
    public class French : IGreeter { public string Greet() => "Bonjour"; }
    public class German : IGreeter { public string Greet() => "Hallo"; }
    public class Clock { }
    public class Job { public Job(Clock clock, IEnumerable<IGreeter> greeters) { Clock = clock; Greeters = greeters.ToList(); } public Clock Clock; public List<IGreeter> Greeters; }
    public class PerRun : InstanceScope { }
    public class RunState { }
    public class Saved : IDomainEvent { public string Name; }
    public class SavedHandler : IDomainEventHandler<Saved> { public static readonly List<string> Handled = new List<string>(); public void Handle(Saved args) => Handled.Add(args.Name); }
    public class ViewPermission : Permission { public override string Identifier => "V"; public override string Name => "View"; public override string Description => "View things"; }

    /// <summary>
    /// Found by assembly scanning. English and French register at the default level, and German
    /// only when debugging.
    /// </summary>
    public class GreeterModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level => new DefaultModuleLevel();
        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<IGreeter, English>();
            typeMappings.Register<IGreeter, French>();
            typeMappings.Register<Clock>(InstanceScope.Singleton);
            typeMappings.Register<Job>();
            typeMappings.Register<IDomainEventHandler<Saved>, SavedHandler>();
            typeMappings.Register<Permission, ViewPermission>();
        }
        public void BuildDebug(TypeMappingCollection typeMappings) => typeMappings.Register<IGreeter>(x => new German());
    }

    /// <summary>
    /// The application level runs after the default level and takes English back out.
    /// </summary>
    public class ProductModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level => new ApplicationModuleLevel();
        public void Build(TypeMappingCollection typeMappings) => typeMappings.Unregister<IGreeter, English>();
        public void BuildDebug(TypeMappingCollection typeMappings) { }
    }

    public class ContainerTests
    {
        [Fact]
        public void Modules_found_in_the_domain_build_the_container_that_Service_resolves_through()
        {
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new ApplicationModuleLevel());

            // The application level removed English; French was registered last.
            Assert.Equal("Bonjour", Service.Get<IGreeter>().Greet());
            // Unregistering removes English from the full list, not only from the single
            // resolution.
            Assert.Equal(new[] { "Bonjour" }, Service.GetAll<IGreeter>().Select(g => g.Greet()));
            var job = Service.Get<Job>();
            // Clock is a singleton and is shared. Job has no scope given and is built anew on each
            // resolve.
            Assert.Same(job.Clock, Service.Get<Job>().Clock);
            Assert.NotSame(job, Service.Get<Job>());
            Assert.Single(job.Greeters);

            // The core's own module: registered permissions listed, events handled.
            Assert.Contains(Service.GetAll<IPermissionList>().SelectMany(l => l), p => p.Identifier == "V");
            // Handled is static and never cleared, so only containment is checked.
            DomainEvents.Raise(new Saved { Name = "x" });
            Assert.Contains("x", SavedHandler.Handled);
        }

        [Fact]
        public void Levels_run_in_order_and_debug_mappings_only_when_debugging()
        {
            var builder = new TypeMappingBuilder();
            builder.RegisterAssembly(typeof(ContainerTests).Assembly);

            // Without debugging and without the application level, both greeters remain in
            // registration order.
            Assert.Equal(new[] { "Hello", "Bonjour" }, Greetings(builder.Build(false, new DefaultModuleLevel())));
            Assert.Equal(new[] { "Bonjour", "Hallo" }, Greetings(builder.Build(true, new DefaultModuleLevel(), new ApplicationModuleLevel())));
            // Without the default level nothing registers a greeter, so unregistering English
            // leaves an empty list.
            Assert.Empty(Greetings(builder.Build(true, new ApplicationModuleLevel(), new BusinessModuleLevel())));
        }

        private static IEnumerable<string> Greetings(TypeMappingCollection typeMappings)
        {
            // ToList materialises the greetings before the container is disposed; a lazy Select
            // would run after disposal.
            using (var container = PleasantAutofac.Initialize(typeMappings))
                return container.Resolve<IEnumerable<IGreeter>>().Select(g => g.Greet()).ToList();
        }

        [Fact]
        public void Nested_scopes_share_their_scoped_instances_and_end_with_them()
        {
            var typeMappings = new TypeMappingCollection();
            typeMappings.Register<Clock>(InstanceScope.Singleton);
            using (var root = PleasantAutofac.Initialize(typeMappings).AsResolver())
            {
                var scoped = new TypeMappingCollection();
                // RunState is known only to nested PerRun scopes built from this collection.
                scoped.Register<RunState>(new PerRun());
                RunState first;
                using (var run = root.BeginNestedScope<PerRun>(scoped))
                {
                    first = run.GetInstance<RunState>();
                    Assert.Same(first, run.GetInstance<RunState>());
                    Assert.Same(root.GetInstance<Clock>(), run.GetInstance<Clock>());
                    // Resolving IResolver inside the scope yields the scope itself, which returns
                    // the same RunState.
                    Assert.Same(run.GetInstance<IResolver>().GetInstance<RunState>(), first);
                }
                using (var run = root.BeginNestedScope<PerRun>(scoped))
                    Assert.NotSame(first, run.GetInstance<RunState>());
                // The root never received the scoped mapping.
                Assert.ThrowsAny<Exception>(() => root.GetInstance<RunState>());
            }
        }
    }
}
