/*
 * Persists a titled challenge policy: an attempt limit, an enrollment minimum, a required number
 * of answers, several flags, an ordered list of challenges and the user policies that refer to it.
 * Both collections are AutomaticObservableCollection wrappers. Their ItemAdded and ItemRemoved
 * handlers assign or clear the item's ChallengePolicy, which mirrors
 * ChallengeBase.SetChallengePolicy adding itself to and removing itself from Challenges. Scalar
 * setters notify only when the value actually changes. For IAuditNamed, the class exposes its Id
 * and Title.
 */
namespace BelriZo.Business.Data
{
  using System;
  using System.Collections.Generic;
  using Castle.ActiveRecord;
  using Pleasant.Activation;
  using SelviTia.Support;
  using SelviTia.Support.Wpf;
  using Pleasant;
  using BeltaTor;
  using BeltaTor.Model;
  using Pleasant.Processing;
  using Pleasant.Templating;
  using Pleasant.VirtualFileSystem;
  using MelveTec;
  using Pleasant.Watchers;


  public abstract class ChallengePolicyBase : ModellerRecordBase, IChallengePolicy, IAuditNamed
  {

    public ChallengePolicyBase()
    {
      // The wrappers are created and their handlers attached before PartialClassInitializer runs,
      // so every instance has live collections from construction onward.
      _challenges = new AutomaticObservableCollection<IChallenge>(new ObservableList<IChallenge>());
      _challenges.ItemAdded += ChallengesItemAdded;
      _challenges.ItemRemoved += ChallengesItemRemoved;
      _userPolicies = new AutomaticObservableCollection<IUserPolicy>(new ObservableList<IUserPolicy>());
      _userPolicies.ItemAdded += UserPoliciesItemAdded;
      _userPolicies.ItemRemoved += UserPoliciesItemRemoved;
      PartialClassInitializer<ChallengePolicyBase>.Initialize(this);
    }

    #region Collections

    #region Challenges

    /// <summary>
    /// Defines the Challenges property name.
    /// </summary>
    public const string ChallengesProperty = "Challenges";
    private AutomaticObservableCollection<IChallenge> _challenges;

    /// <summary>
    /// Replacing the inner list keeps the same wrapper instance. The handlers attached in the
    /// constructor, and any reference already handed out through Challenges, therefore stay valid.
    /// </summary>
    private IObservableList<IChallenge> ChallengesInternal
    {
      get
      {
        return _challenges.List;
      }

      set
      {
        _challenges.List = value;
      }
    }

    /// <summary>
    /// Gets the value of the Challenges property.
    /// </summary>
    /// <remarks>
    /// This collection's item type is Challenge.
    /// </remarks>
    [HasMany(typeof(Challenge), Lazy = true, RelationType = RelationType.List, Index = "Index", ColumnKey = "ChallengePolicyId", Cascade = ManyRelationCascadeEnum.AllDeleteOrphan, OptimisticLock = false, CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", CollectionType = typeof(ObservableListType<IChallenge>))]
    public virtual IObservableList<IChallenge> Challenges
    {
      // Mapped as a lazy indexed list, ordered by the Index column and keyed by ChallengePolicyId.
      // With the AllDeleteOrphan cascade, saving or deleting the policy cascades to its
      // challenges, and a challenge removed from this list is deleted instead of being kept
      // without a policy. The getter returns the wrapper, so additions and removals pass through
      // the handlers.
      get
      {
        return _challenges;
      }
    }

    private void ChallengesItemAdded(IChallenge item)
    {
      // The cast requires the concrete object to be a ChallengePolicy; any other subclass throws
      // InvalidCastException here. The assignment goes through SetChallengePolicy with default
      // options, which adds the item to this list only if Contains reports it missing.
      item.ChallengePolicy = (ChallengePolicy)this;
    }

    private void ChallengesItemRemoved(IChallenge item)
    {
      // Clearing the reference makes SetChallengePolicy remove the item from this list only if the
      // item is still there.
      item.ChallengePolicy = null;
    }
    #endregion

    #region UserPolicies

    /// <summary>
    /// Defines the UserPolicies property name.
    /// </summary>
    public const string UserPoliciesProperty = "UserPolicies";
    private AutomaticObservableCollection<IUserPolicy> _userPolicies;

    private IObservableList<IUserPolicy> UserPoliciesInternal
    {
      get
      {
        return _userPolicies.List;
      }

      set
      {
        _userPolicies.List = value;
      }
    }

    /// <summary>
    /// Gets the value of the UserPolicies property.
    /// </summary>
    /// <remarks>
    /// This collection's item type is UserPolicy.
    /// </remarks>
    [HasMany(typeof(UserPolicy), Lazy = true, RelationType = RelationType.Set, Inverse = true, ColumnKey = "ChallengePolicyId", OptimisticLock = false, CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", CollectionType = typeof(ObservableBagType<IUserPolicy>))]
    public virtual IObservableList<IUserPolicy> UserPolicies
    {
      // UserPolicies is an inverse set keyed by ChallengePolicyId. NHibernate writes that key from
      // each UserPolicy's own reference, not from this collection, so it is the ItemAdded handler
      // setting item.ChallengePolicy that makes an addition persist. No cascade is declared, so
      // removing a user policy here does not delete it.
      get
      {
        return _userPolicies;
      }
    }

    private void UserPoliciesItemAdded(IUserPolicy item)
    {
      // As with Challenges, the cast throws unless the concrete object is a ChallengePolicy.
      item.ChallengePolicy = (ChallengePolicy)this;
    }

    private void UserPoliciesItemRemoved(IUserPolicy item)
    {
      item.ChallengePolicy = null;
    }
    #endregion

    #endregion

    #region Properties

    public const string AlertAdminsProperty = "AlertAdmins";
    private bool _alertAdmins;
    /// <summary>
    /// Default="true" applies to the database column only. A new instance still starts with this
    /// field false, the C# default, until it is set; OneAtATime behaves the same way.
    /// </summary>
    [Property(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Default = "true")]
    public virtual bool AlertAdmins
    {
      get
      {
        return _alertAdmins;
      }

      set
      {
        if (_alertAdmins == value)
        {
          return;
        }

        _alertAdmins = value;
        NotifyPropertyChanged(AlertAdminsProperty);
      }
    }

    public const string DisabledProperty = "Disabled";
    private bool _disabled;
    [Property(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Default = "false")]
    public virtual bool Disabled
    {
      get
      {
        return _disabled;
      }

      set
      {
        if (_disabled == value)
        {
          return;
        }

        _disabled = value;
        NotifyPropertyChanged(DisabledProperty);
      }
    }

    public const string EmailRequiredProperty = "EmailRequired";
    private bool _emailRequired;
    [Property(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Default = "false")]
    public virtual bool EmailRequired
    {
      get
      {
        return _emailRequired;
      }

      set
      {
        if (_emailRequired == value)
        {
          return;
        }

        _emailRequired = value;
        NotifyPropertyChanged(EmailRequiredProperty);
      }
    }

    public const string MaxAttemptsProperty = "MaxAttempts";
    private int _maxAttempts;
    /// <summary>
    /// MaxAttempts, MinToEnroll and MustAnswerAtLeast are plain ints with no range check here, so
    /// zero and negative values are stored as given.
    /// </summary>
    [Property(ColumnType = "Int32", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Default = "0")]
    public virtual int MaxAttempts
    {
      get
      {
        return _maxAttempts;
      }

      set
      {
        if (_maxAttempts == value)
        {
          return;
        }

        _maxAttempts = value;
        NotifyPropertyChanged(MaxAttemptsProperty);
      }
    }

    public const string MinToEnrollProperty = "MinToEnroll";
    private int _minToEnroll;
    [Property(ColumnType = "Int32", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Default = "0")]
    public virtual int MinToEnroll
    {
      get
      {
        return _minToEnroll;
      }

      set
      {
        if (_minToEnroll == value)
        {
          return;
        }

        _minToEnroll = value;
        NotifyPropertyChanged(MinToEnrollProperty);
      }
    }

    public const string MustAnswerAtLeastProperty = "MustAnswerAtLeast";
    private int _mustAnswerAtLeast;
    [Property(ColumnType = "Int32", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Default = "0")]
    public virtual int MustAnswerAtLeast
    {
      get
      {
        return _mustAnswerAtLeast;
      }

      set
      {
        if (_mustAnswerAtLeast == value)
        {
          return;
        }

        _mustAnswerAtLeast = value;
        NotifyPropertyChanged(MustAnswerAtLeastProperty);
      }
    }

    public const string OneAtATimeProperty = "OneAtATime";
    private bool _oneAtATime;
    [Property(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Default = "true")]
    public virtual bool OneAtATime
    {
      get
      {
        return _oneAtATime;
      }

      set
      {
        if (_oneAtATime == value)
        {
          return;
        }

        _oneAtATime = value;
        NotifyPropertyChanged(OneAtATimeProperty);
      }
    }

    public const string TitleProperty = "Title";
    private string _title;
    /// <summary>
    /// Title must be non-null and unique across policies. "Untitled" is only a column default, so a
    /// new object's Title is null and must be set to a value no other policy uses before it is
    /// saved.
    /// </summary>
    [Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Unique = true, Default = "Untitled")]
    public virtual string Title
    {
      get
      {
        return _title;
      }

      set
      {
        if (_title == value)
        {
          return;
        }

        _title = value;
        NotifyPropertyChanged(TitleProperty);
      }
    }

    public const string TwoFactorRequiredProperty = "TwoFactorRequired";
    private bool _twoFactorRequired;
    [Property(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Default = "false")]
    public virtual bool TwoFactorRequired
    {
      get
      {
        return _twoFactorRequired;
      }

      set
      {
        if (_twoFactorRequired == value)
        {
          return;
        }

        _twoFactorRequired = value;
        NotifyPropertyChanged(TwoFactorRequiredProperty);
      }
    }

    #endregion

    /// <summary>
    /// Gets the value of the AuditId property as part of the IAuditNamed interface.
    /// </summary>
    public virtual System.Guid AuditId
    {
      get
      {
        // AuditId is the inherited Id and AuditName is the Title, so the policy appears in the
        // audit under its current title.
        return Id;
      }
    }

    /// <summary>
    /// Gets the value of the AuditName property as part of the IAuditNamed interface.
    /// </summary>
    public virtual string AuditName
    {
      get
      {
        return Title;
      }
    }

    public override bool Equals(object obj)
    {
      return EntityHelper.EntityReferenceEquals(this, obj);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    public static bool operator ==(ChallengePolicyBase a, ChallengePolicyBase b)
    {
      // Writing a == b here would call this operator again, so it calls the helper directly.
      return EntityHelper.EntityReferenceEquals(a, b);
    }

    public static bool operator !=(ChallengePolicyBase a, ChallengePolicyBase b)
    {
      return !(a == b);
    }
  }
}
