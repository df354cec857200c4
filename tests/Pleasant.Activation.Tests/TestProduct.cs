using System;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Security.Policy;
using Autofac;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using Pleasant.EnvironmentInfo;
using Pleasant.Licensing;
using Pleasant.Licensing.Data;
using Pleasant.Licensing.KeyStrategies;
using Pleasant.Licensing.Packagers;
using Pleasant.Security;

namespace Pleasant.Activation.Tests
{
    /// <summary>
    /// A product made up for the tests, with its own key pair: the private half plays the
    /// licensing server's part.
    /// </summary>
    public class TestProduct : IProduct, IActivationPluginMetadata, IActivationRequestPlugin
    {
        public static readonly string PrivateKeyXml;
        private static readonly string _PublicKeyXml;

        /// <summary>
        /// The keys are made once per AppDomain and shared by all instances, which the stored-lease
        /// test depends on.
        /// </summary>
        static TestProduct()
        {
            AsymmetricEncryption.GenerateKeys(out PrivateKeyXml, out _PublicKeyXml);
        }

        /// <summary>
        /// The program registers this constructor's product. The stored-lease theory changes one of
        /// these two values at a time.
        /// </summary>
        public TestProduct() : this("test_product", new Version(1, 0, 0)) { }

        public TestProduct(string productKey, Version pluginVersion)
        {
            ProductKey = productKey;
            PluginVersion = pluginVersion;
        }

        public string ProductKey { get; }
        public string ProductName => "Test product";
        public IKeyStrategy LicenseKeyStrategy => new GuidKeyStrategy();
        public Version PluginVersion { get; }
        public IActivationPackager Packager => new XmlPackager();
        public IActivationPluginMetadata Metadata => this;
        public string PublicKeyXml => _PublicKeyXml;
        public DataBlock ActivationRequestData => new DataBlock();
        public DataBlock DeactivationRequestData => new DataBlock();
    }

    /// <summary>
    /// The activation parts joined as the program joins them: their modules in the container,
    /// with the test product as plug-in and product, and a fresh isolated-storage area.
    /// </summary>
    public sealed class ActivationProgram : IDisposable, IProductFolderNameProvider
    {
        private readonly IContainer _Container;

        /// <summary>
        /// Any extra assemblies are registered ahead of the activation assemblies.
        /// </summary>
        public ActivationProgram(params Assembly[] parts)
        {
            var builder = new TypeMappingBuilder();
            foreach (var part in parts) builder.RegisterAssembly(part);
            builder.RegisterAssembly(typeof(ActivationManager).Assembly);
            builder.RegisterAssembly(typeof(IsolatedStorage.IsolatedStorageActivationStore).Assembly);
            builder.RegisterAssembly(typeof(WebClient.WebActivationClient).Assembly);
            // The module sits at the application level, which runs after the default level. Its
            // registrations therefore take precedence over the libraries' own.
            builder.RegisterModule(new Module(this));
            _Container = PleasantAutofac.Initialize(builder, false, new DefaultModuleLevel(), new ApplicationModuleLevel());
        }

        /// <summary>
        /// A fresh name per program gives each test its own isolated-storage area. Dispose removes
        /// that area by this same name.
        /// </summary>
        public string Name { get; } = "PleasantActivationTests." + Guid.NewGuid().ToString("N");

        public ActivationManager Manager => _Container.Resolve<ActivationManager>();

        public T Resolve<T>() => _Container.Resolve<T>();

        public IActivationStore Store => _Container.Resolve<IActivationStore>();

        public void Dispose()
        {
            _Container.Dispose();
            // The container is disposed first. The store is then found again through the Name
            // evidence and removed, so no key or lease reaches the next test.
            IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, new Url(Name)).Remove();
        }

        private sealed class Module : ITypeMappingModule
        {
            private readonly ActivationProgram _Program;

            public Module(ActivationProgram program) { _Program = program; }

            public TypeMappingModuleLevel Level => new ApplicationModuleLevel();

            public void Build(TypeMappingCollection typeMappings)
            {
                typeMappings.Register<IActivationRequestPlugin, TestProduct>();
                typeMappings.Register<IProduct, TestProduct>();
                // The store reads its folder name from this program instance.
                typeMappings.Register<IProductFolderNameProvider>(locator => _Program);
            }

            public void BuildDebug(TypeMappingCollection typeMappings) { }
        }
    }
}
