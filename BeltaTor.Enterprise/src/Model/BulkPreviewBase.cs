namespace BeltaTor.Enterprise.Model
{
    using System;

    /// <summary>
    /// Shared preview row for one entity: id, name, a status and an optional warning.
    /// </summary>
    public abstract class BulkPreviewBase
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public BulkPropertyEnum Status { get; set; }
        
        public string WarningMessage { get; set; }
    }
}
