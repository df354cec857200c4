/*
 * Declares the contract for an audit event aimed at a user. It adds description, item-locating,
 * JSON payload, status and usage-comment properties to the inherited audit-event and record-base
 * contracts. It also exposes change notification through INotifyPropertyChanged. It holds no
 * logic, so implementers supply storage and behaviour.
 */
using Pleasant;
using Pleasant.Services;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using SelviTia.Support;
using Pleasant.Registration;
using BeltaTor.Model;
using MelveTec;
using BeltaTor;
using Pleasant.Products;
using Pleasant.Processing;
using Pleasant.VirtualFileSystem;
using BelriZo.Business.Data;
using Pleasant.Templating;
using Pleasant.Net.Mail.Smtp;
using Pleasant.Net.Mail;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Several base interfaces share the name IModellerRecordBase in different namespaces, so each
    /// is written fully qualified to tell them apart.
    /// </summary>
    public interface IAuditUserEvent:
            BelriZo.Business.Data.IAuditEvent,
            BelriZo.Business.Data.IModellerRecordBase,
            BeltaTor.Model.IModellerRecordBase,
            Pleasant.Net.Mail.Smtp.IModellerRecordBase,
            Pleasant.Processing.IModellerRecordBase,
            Pleasant.Templating.IModellerRecordBase,
            Pleasant.VirtualFileSystem.IModellerRecordBase,
            MelveTec.IModellerRecordBase,
            System.ComponentModel.INotifyPropertyChanged
    {
        #region Description

        string Description
        {
            get;
            set;
        }

        #endregion
        #region ItemId

        /// <summary>
        /// Nullable, so an event may carry no item identifier; ItemPath is a separate string and
        /// nothing here ties the two together.
        /// </summary>
        System.Nullable<System.Guid> ItemId
        {
            get;
            set;
        }

        #endregion
        #region ItemPath

        string ItemPath
        {
            get;
            set;
        }

        #endregion
        #region JsonString

        string JsonString
        {
            get;
            set;
        }

        #endregion
        #region Status

        /// <summary>
        /// A nullable enum, so an implementer can hold no status value at all.
        /// </summary>
        System.Nullable<BelriZo.Business.AuditStatusEnum> Status
        {
            get;
            set;
        }

        #endregion
        #region UsageComment

        string UsageComment
        {
            get;
            set;
        }

        #endregion
        #region System.Guid Id

        /// <summary>
        /// The new modifier hides any same-named member inherited from the base interfaces, so code
        /// using IAuditUserEvent binds Id here rather than meeting an ambiguous reference; the
        /// timestamps and version below follow the same pattern.
        /// </summary>
        new System.Guid Id
        {
            get;
            set;
        }
        #endregion
        #region System.Nullable<System.DateTimeOffset> RecordCreatedAt

        new System.Nullable<System.DateTimeOffset> RecordCreatedAt
        {
            get;
            set;
        }
        #endregion
        #region System.Nullable<System.DateTimeOffset> RecordModifiedAt

        new System.Nullable<System.DateTimeOffset> RecordModifiedAt
        {
            get;
            set;
        }
        #endregion
        #region int RecordVersion

        new int RecordVersion
        {
            get;
            set;
        }
        #endregion

        #region Target

        /// <summary>
        /// Redeclared with new and typed as IUser, so callers working through this interface get a
        /// user-typed target.
        /// </summary>
        new IUser Target
        {
            get;
            set;
        }
        #endregion
        #region SetTarget(BelriZo.Business.Data.IUser value, SelviTia.Support.SetOptions options)

        /// <summary>
        /// Pairs with Target and takes SetOptions alongside the value; what the options change is
        /// left to implementers.
        /// </summary>
        new void SetTarget(BelriZo.Business.Data.IUser value, SelviTia.Support.SetOptions options);
        #endregion
        

    }
}
