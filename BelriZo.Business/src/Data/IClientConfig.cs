/*
 * Named client configuration record whose settings are held as an XML string in ConfigXml, with
 * its config rules exposed as an observable list.
 */
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System;

namespace BelriZo.Business.Data
{
    public interface IClientConfig : IModellerRecordBase, IAuditNamed
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }

        string Client { get; set; }
        string ConfigXml { get; set; }
        string Name { get; set; }

        IObservableList<IConfigRule> ConfigRules { get; }
    }
}
