using System;
using Castle.ActiveRecord;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
	/// <summary>
	/// Abstract base class for Install. Properties and methods of this class will be overridden in the Install class.
	/// </summary>
	public abstract class InstallBase : ModellerRecordBase, IInstall, IModellerRecordBase
	{
		#region Constructors

		/// <summary>
		/// Provides a constructor for initializing Install
		/// </summary>
		public InstallBase()
		{
			// Runs after field initializers, before any id has been assigned.
			PartialClassInitializer<InstallBase>.Initialize(this);
		}

		#endregion

		#region Properties and fields

		#region InstallationId

		/// <summary>
		/// InstallationId property's property name.
		/// </summary>
		public const string InstallationIdProperty = "InstallationId";

		/// <summary>
		/// Private property. Use the <see cref="InstallationId"/> property to access.
		/// </summary>
		private Guid _installationId;

		/// <summary>
		/// Gets or sets the unique id of this installation.
		/// <para>Database column type: Guid</para>
		/// </summary>
		[Property(ColumnType = "Guid", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
		public virtual Guid InstallationId
		{
			// NotNull never rejects this field, because a Guid cannot be null. A record saved
			// before an id is assigned stores the field's default.
			get { return _installationId; }
			set
			{
				// Guids compare by value, so only a different id raises a notification.
				if (_installationId != value)
				{
					_installationId = value;
					this.NotifyPropertyChanged(InstallationIdProperty);
				}
			}
		}

		#endregion

		#endregion

		#region ReSharper Equals

		/// <summary>
		/// Returns true if the two entities are the same.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Equality goes through EntityHelper rather than comparing InstallationId here.
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		/// <summary>
		/// Returns the hash code for this entity.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Static, so either operand may be null without a call being made on it.
		/// </summary>
		public static bool operator ==(InstallBase a, InstallBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}
		public static bool operator !=(InstallBase a, InstallBase b)
		{
			return !(a == b);
		}
		#endregion
	}
}
