/*
 * Declares the common shape of the processing model's persisted records: a Guid key, optional
 * creation and modification timestamps and an integer version, with property-change notification,
 * layered over the modeller's own base interface.
 */
using System;
using System.ComponentModel;
using NHibernate.Type;
using Pleasant.DependencyInjection;
using SelviTia.Support;
using IModellerRecordBase = MelveTec.IModellerRecordBase; // Provided by Modeler

namespace Pleasant.Processing.Database
{
    /// <summary>
    /// The four entity interfaces re-declare these four members with new.
    /// </summary>
    public interface IModellerRecordBase : INotifyPropertyChanged, MelveTec.IModellerRecordBase
    {
        // Referenced entity types
        // Referenced value types

        // Primitive properties
        #region Property: Id
        Guid Id { get; set; }
        #endregion
        #region Property: RecordCreatedAt
        DateTimeOffset? RecordCreatedAt { get; set; }
        #endregion
        #region Property: RecordModifiedAt
        DateTimeOffset? RecordModifiedAt { get; set; }
        #endregion
        #region Property: RecordVersion
        int RecordVersion { get; set; }
        #endregion

        // Referencing properties
    }
}
