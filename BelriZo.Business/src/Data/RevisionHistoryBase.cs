namespace BelriZo.Business.Data {
	using System;
	using System.ComponentModel;
	using Castle.ActiveRecord;
	using SelviTia.Support;

	/// <summary>
	/// The revision entity of the model's history: one row per flushed change set of audited entities, with
	/// its time and the user who made it (set by BelriZoRevisionListener).
	/// </summary>
	public abstract class RevisionHistoryBase : IRevisionHistory {
		public const string RevisionDateProperty = "RevisionDate";
		public const string RevisionNumberProperty = "RevisionNumber";
		public const string UsernameProperty = "Username";
		public const string UserProperty = "User";

		private DateTime _revisionDate;
		private long _revisionNumber;
		private string _username;
		private IUser _user;

		public virtual event PropertyChangedEventHandler PropertyChanged;

		public RevisionHistoryBase() {
			PartialClassInitializer<RevisionHistoryBase>.Initialize(this);
		}

		protected virtual void NotifyPropertyChanged(string propertyName) {
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Native lets the database assign the number when the row is inserted, so a new revision
		/// reads 0 until then.
		/// </summary>
		[PrimaryKey(PrimaryKeyType.Native)]
		public virtual long RevisionNumber {
			get { return _revisionNumber; }
			set {
				if (_revisionNumber == value) return;
				_revisionNumber = value;
				NotifyPropertyChanged(RevisionNumberProperty);
			}
		}

		[Property(Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
		public virtual DateTime RevisionDate {
			get { return _revisionDate; }
			set {
				if (_revisionDate == value) return;
				_revisionDate = value;
				NotifyPropertyChanged(RevisionDateProperty);
			}
		}

		[Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Username {
			get { return _username; }
			set {
				if (_username == value) return;
				_username = value;
				NotifyPropertyChanged(UsernameProperty);
			}
		}

		[BelongsTo("UserId", Access = PropertyAccess.FieldCamelcaseUnderscore, Type = typeof(User))]
		public virtual IUser User {
			get { return _user; }
			set { SetUser(value, SetOptions.Default); }
		}

		/// <summary>
		/// The user's RevisionHistories follow unless the options say one side only.
		/// </summary>
		public virtual void SetUser(IUser value, SetOptions options) {
			// The field changes before the user's collection is touched. If that collection calls
			// back into this setter, this check returns at once.
			if (_user == value) return;
			IUser oldValue = _user;
			_user = value;
			// Only an explicit False skips the sync. The Default options used by the User setter
			// keep both sides in step.
			if (options.Bidirectional != BooleanOrDefault.False) {
				if (oldValue != null && oldValue.RevisionHistories.Contains(this)) {
					oldValue.RevisionHistories.Remove(this);
				}
				if (value != null && !value.RevisionHistories.Contains(this)) {
					value.RevisionHistories.Add(this);
				}
			}
			// Raised after both collections are updated, so listeners see the user's
			// RevisionHistories already matching.
			NotifyPropertyChanged(UserProperty);
		}
	}
}
