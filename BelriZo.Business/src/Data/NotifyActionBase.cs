/*
 * Maps a notify-action record that belongs to one credential object and one notification, and
 * keeps both sides of each link in step. Assigning either property goes through its Set method.
 * That method stores the new reference, moves this record out of the old owner's NotifyActions
 * collection and into the new owner's, then calls NotifyPropertyChanged with the property's name
 * constant. Equality and the == and != operators defer to EntityHelper.EntityReferenceEquals,
 * while hashing stays with the base class.
 */
using System;

namespace BelriZo.Business.Data
{
public abstract partial class NotifyActionBase : ModellerRecordBase, BelriZo.Business.Data.INotifyAction
{
    /// <summary>
    /// Passed to NotifyPropertyChanged by the Set methods; each equals the name of the property it
    /// reports.
    /// </summary>
    public const string CredentialObjectProperty = "CredentialObject";
    public const string NotificationProperty = "Notification";
    
    private BelriZo.Business.Data.ICredentialObject _credentialObject;
    private BelriZo.Business.Data.INotification _notification;
    /// <summary>
    /// Runs PartialClassInitializer for this type on every construction, before any property has
    /// been assigned.
    /// </summary>
    public NotifyActionBase()
    {
        SelviTia.Support.PartialClassInitializer<NotifyActionBase>.Initialize(this);
    }
    /// <summary>
    /// Mapped to the CredentialObjectId column as a required link; Type names the concrete
    /// CredentialObject class because the property itself is typed by interface.
    /// </summary>
    [Castle.ActiveRecord.BelongsToAttribute("CredentialObjectId", Access = Castle.ActiveRecord.PropertyAccess.StrictCamelCaseField, NotNull = true, Type = typeof(BelriZo.Business.Data.CredentialObject))]
    public virtual BelriZo.Business.Data.ICredentialObject CredentialObject
    {
        get {
            return _credentialObject;
        }
        // Plain assignment passes SetOptions.Default, so the owner collections are synced unless
        // those default options carry Bidirectional set to _false.
        set {
            SetCredentialObject(value, SelviTia.Support.SetOptions.Default);
        }
    }
    [Castle.ActiveRecord.BelongsToAttribute("NotificationId", Access = Castle.ActiveRecord.PropertyAccess.StrictCamelCaseField, NotNull = true, Type = typeof(BelriZo.Business.Data.Notification))]
    public virtual BelriZo.Business.Data.INotification Notification
    {
        get {
            return _notification;
        }
        set {
            SetNotification(value, SelviTia.Support.SetOptions.Default);
        }
    }
    
    /// <summary>
    /// Returns at once when value is the same reference, so reassigning the current owner neither
    /// touches any collection nor calls NotifyPropertyChanged. Any Bidirectional value other than
    /// _false, including the default, syncs the collections, and the casts to NotifyAction mean
    /// that sync only works on NotifyAction instances.
    /// </summary>
    public virtual void SetCredentialObject(BelriZo.Business.Data.ICredentialObject value, SelviTia.Support.SetOptions options)
    {
        if(object.ReferenceEquals(_credentialObject, value) == false)
        {
            BelriZo.Business.Data.ICredentialObject oldValue = _credentialObject;
            // The field is set before the collections are touched, so a re-entrant call with the
            // same value from inside Add or Remove hits the reference check and stops.
            _credentialObject = value;
            if(options.Bidirectional != SelviTia.Support.BooleanOrDefault._false)
            {
                // The Contains checks keep each collection free of duplicates and skip removal
                // when this record is absent. For example, moving from owner A to owner B removes
                // it from A.NotifyActions once and adds it to B's once; a null old or new value
                // skips that side.
                if(oldValue != null && oldValue.NotifyActions.Contains((BelriZo.Business.Data.INotifyAction)((BelriZo.Business.Data.NotifyAction)this)))
                {
                    oldValue.NotifyActions.Remove((BelriZo.Business.Data.INotifyAction)((BelriZo.Business.Data.NotifyAction)this));
                }
                if(value != null && value.NotifyActions.Contains((BelriZo.Business.Data.INotifyAction)((BelriZo.Business.Data.NotifyAction)this)) == false)
                {
                    value.NotifyActions.Add((BelriZo.Business.Data.INotifyAction)((BelriZo.Business.Data.NotifyAction)this));
                }
            }
            NotifyPropertyChanged(CredentialObjectProperty);
        }
    }
    /// <summary>
    /// Same steps as SetCredentialObject, applied to the Notification link and the notification's
    /// NotifyActions collection.
    /// </summary>
    public virtual void SetNotification(BelriZo.Business.Data.INotification value, SelviTia.Support.SetOptions options)
    {
        if(object.ReferenceEquals(_notification, value) == false)
        {
            BelriZo.Business.Data.INotification oldValue = _notification;
            _notification = value;
            if(options.Bidirectional != SelviTia.Support.BooleanOrDefault._false)
            {
                if(oldValue != null && oldValue.NotifyActions.Contains((BelriZo.Business.Data.INotifyAction)((BelriZo.Business.Data.NotifyAction)this)))
                {
                    oldValue.NotifyActions.Remove((BelriZo.Business.Data.INotifyAction)((BelriZo.Business.Data.NotifyAction)this));
                }
                if(value != null && value.NotifyActions.Contains((BelriZo.Business.Data.INotifyAction)((BelriZo.Business.Data.NotifyAction)this)) == false)
                {
                    value.NotifyActions.Add((BelriZo.Business.Data.INotifyAction)((BelriZo.Business.Data.NotifyAction)this));
                }
            }
            NotifyPropertyChanged(NotificationProperty);
        }
    }
    /// <summary>
    /// Equals and both operators go through EntityReferenceEquals, while GetHashCode is left to the
    /// base class.
    /// </summary>
    public override System.Boolean Equals(Object obj)
    {
        return SelviTia.Support.EntityHelper.EntityReferenceEquals(this, obj);
    }
    public override Int32 GetHashCode()
    {
        return base.GetHashCode();
    }
    public static Boolean operator ==(NotifyActionBase a, NotifyActionBase b)
    {
        return SelviTia.Support.EntityHelper.EntityReferenceEquals(a, b);
    }
    public static Boolean operator !=(NotifyActionBase a, NotifyActionBase b)
    {
        return !(a == b);
    }
}
}
