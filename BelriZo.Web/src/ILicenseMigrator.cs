/*
 * Moves older license files into place before activation starts.
 */
using Pleasant.DependencyInjection;

namespace BelriZo.Web
{
    [Injectable( InjectableCardinality.None )]
    public interface ILicenseMigrator
    {
        void MigrateLicenseFiles();
    }
}
