/*
 * Supplies the BelriZoDataContext that is current for the caller.
 */
namespace BelriZo.Business
{
    public interface IBelriZoDataContextProvider
    {
        BelriZoDataContext Current { get; }
    }
}
