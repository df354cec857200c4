using System;
using System.Windows;
using System.Xml.Serialization;
using System.ComponentModel;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System.ComponentModel.DataAnnotations;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Remembered certificate thumbprint for a remote desktop server. Neither column is NotNull or
    /// Unique, so several rows may hold the same ServerName and either value may be null.
    /// </summary>
    public abstract class RdpTargetThumbprintBase : ModellerRecordBase, global::BelriZo.Business.Data.IRdpTargetThumbprint, IModellerRecordBase, global::BeltaTor.Model.IModellerRecordBase, global::Pleasant.Processing.IModellerRecordBase, global::Pleasant.Templating.IModellerRecordBase, global::Pleasant.VirtualFileSystem.IModellerRecordBase, global::MelveTec.IModellerRecordBase, global::System.ComponentModel.INotifyPropertyChanged
    {
        public const string ServerNameProperty = "ServerName";
        public const string ThumbprintProperty = "Thumbprint";
        private string _serverName;
        private string _thumbprint;
        
        /// <summary>
        /// Only the partial-class hook runs; both strings start null.
        /// </summary>
        public RdpTargetThumbprintBase()
        {
            SelviTia.Support.PartialClassInitializer<global::BelriZo.Business.Data.RdpTargetThumbprintBase>.Initialize(this);
        }
        
        /// <summary>
        /// PROPERTY <c>ServerName</c>
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="String", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string ServerName
        {
            get
            {
                return this._serverName;
            }
            set
            {
                // Comparison is ordinal and case-sensitive: "Server1" to "SERVER1" counts as a
                // change and raises the event, while assigning the same text does nothing.
                if ((this._serverName != value))
                {
                    this._serverName = value;
                    this.NotifyPropertyChanged(ServerNameProperty);
                }
            }
        }
        
        /// <summary>
        /// PROPERTY <c>Thumbprint</c>
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="String", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Thumbprint
        {
            get
            {
                return this._thumbprint;
            }
            set
            {
                // Same rule for thumbprints: values differing only in letter case or spacing are
                // stored and notified as different strings.
                if ((this._thumbprint != value))
                {
                    this._thumbprint = value;
                    this.NotifyPropertyChanged(ThumbprintProperty);
                }
            }
        }
        
        #region Methods
        
        /// <summary>
        /// Performs reference equality check.
        /// </summary>
        /// <param name="obj">The other object.</param>
        /// <returns>A value indicating whether the current object and the other object reference the same object.</returns>
        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }
        
        /// <summary>
        /// Gets then hash code of the current object.
        /// </summary>
        /// <returns>The hash code of the current object.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Performs reference equality check.
        /// </summary>
        /// <param name="a">First object.</param>
        /// <param name="b">Second object.</param>
        /// <returns>A value indicating whether both objects reference the same object.</returns>
        public static bool operator == (global::BelriZo.Business.Data.RdpTargetThumbprintBase a, global::BelriZo.Business.Data.RdpTargetThumbprintBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }

        /// <summary>
        /// Performs reference equality check.
        /// </summary>
        /// <param name="a">First object.</param>
        /// <param name="b">Second object.</param>
        /// <returns>A value indicating whether both objects reference different objects.</returns>
        public static bool operator != (global::BelriZo.Business.Data.RdpTargetThumbprintBase a, global::BelriZo.Business.Data.RdpTargetThumbprintBase b)
        {
            // Defined through == so the two operators always agree.
            return !(a == b);
        }
        
        #endregion
    }
}
