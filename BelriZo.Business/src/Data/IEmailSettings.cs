/*
 * Email settings record holding the SavedToServer and UpgradedRecently flags and an observable
 * list of its email details records.
 */
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System;

namespace BelriZo.Business.Data
{
    public interface IEmailSettings : IModellerRecordBase
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }

        bool SavedToServer { get; set; }
        bool UpgradedRecently { get; set; }

        IObservableList<IEmailDetails> EmailDetails { get; }
    }
}
