using BeltaTor.DirectoryServices;
using Pleasant.DependencyInjection;

namespace BelriZo.Business
{
    public partial class VerifyPasswordDirectoryManager
    {
        /// <summary>
        /// The directory connections of the program's registered providers, schema serializers and validators.
        /// </summary>
        class VerifyPasswordConfigurationFactory : DirectoryConnectionFactory
        {
            public VerifyPasswordConfigurationFactory()
                : base(Service.GetAll<DirectoryConnectionProvider>(), Service.GetAll<IDirectorySchemaSerializer>(), Service.GetAll<IDirectoryValidator>())
            {
            }
        }
    }
}
