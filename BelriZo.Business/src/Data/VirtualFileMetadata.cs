using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Concrete class for VirtualFileMetadataBase
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class VirtualFileMetadata : VirtualFileMetadataBase
    {
    }
}
