/*
 * A configuration type for the BelriZo session factory that adds nothing to
 * TypedSessionFactoryConfiguration.
 */
namespace BelriZo.Business.Data
{
    public sealed class BelriZoModelSessionFactoryConfiguration : MelveTec.Typed.TypedSessionFactoryConfiguration
    {
        public BelriZoModelSessionFactoryConfiguration()
        {
        }
    }
}
