/*
 * Persists a link record that ties one challenge policy to one question, using Castle
 * ActiveRecord. Each reference setter keeps the other side in step: unless options switch
 * bidirectional updates off, it removes this record from the old owner's Challenges collection and
 * adds it to the new owner's. On the policy side, the Challenges collection in ChallengePolicyBase
 * sets the reference back from its item handlers, so an update can start from either end. Equality
 * goes through EntityHelper.EntityReferenceEquals.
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


  public abstract class ChallengeBase : ModellerRecordBase, IChallenge
  {

    public ChallengeBase()
    {
      PartialClassInitializer<ChallengeBase>.Initialize(this);
    }

    #region References

    #region ChallengePolicy
    /// <summary>
    /// Defines the ChallengePolicy property name.
    /// </summary>
    public const string ChallengePolicyProperty = "ChallengePolicy";
    private IChallengePolicy _challengePolicy;

    /// <summary>
    /// Gets or sets the value of the ChallengePolicy property.
    /// </summary>
    [BelongsTo("ChallengePolicyId", Access = PropertyAccess.FieldCamelcaseUnderscore, Type = typeof(ChallengePolicy))]
    public virtual IChallengePolicy ChallengePolicy
    {
      get
      {
        return _challengePolicy;
      }

      set
      {
        SetChallengePolicy(value, SetOptions.Default);
      }
    }

    /// <summary>
    /// Sets the value of the ChallengePolicy property.
    /// </summary>
    public virtual void SetChallengePolicy(IChallengePolicy value, SetOptions options)
    {
      // The reference check also stops round trips. When the policy's ItemAdded handler assigns
      // this same policy back, the field already holds it and the call returns here.
      if (ReferenceEquals(_challengePolicy, value))
      {
        return;
      }

      var originalValue = _challengePolicy;
      // The field is updated before either collection is touched, so any handler that reads or
      // reassigns the property during the Remove or Add already finds the new value.
      _challengePolicy = value;
      // Both True and the default value synchronize the collections; only an explicit False leaves
      // both Challenges collections as they are.
      if (options.Bidirectional != BooleanOrDefault.False)
      {
        // The Contains checks keep the list free of duplicates and skip removing what is absent.
        // Example: moving from policy A to policy B removes this record from A.Challenges and adds
        // it to B.Challenges; assigning null only removes it from A.
        if (originalValue != null && originalValue.Challenges.Contains(this))
        {
          originalValue.Challenges.Remove(this);
        }

        if (value != null && !value.Challenges.Contains(this))
        {
          value.Challenges.Add(this);
        }
      }

      // The notification fires after the collections are updated, and only when the reference
      // actually changed.
      NotifyPropertyChanged(ChallengePolicyProperty);
    }
    #endregion

    #region Question
    /// <summary>
    /// Defines the Question property name.
    /// </summary>
    public const string QuestionProperty = "Question";
    private IQuestion _question;

    /// <summary>
    /// Gets or sets the value of the Question property.
    /// </summary>
    [BelongsTo("QuestionId", Access = PropertyAccess.FieldCamelcaseUnderscore, Type = typeof(Question))]
    public virtual IQuestion Question
    {
      get
      {
        return _question;
      }

      set
      {
        SetQuestion(value, SetOptions.Default);
      }
    }

    /// <summary>
    /// Sets the value of the Question property.
    /// </summary>
    public virtual void SetQuestion(IQuestion value, SetOptions options)
    {
      if (ReferenceEquals(_question, value))
      {
        return;
      }

      var originalValue = _question;
      _question = value;
      // This is the same synchronization as in SetChallengePolicy, run against the question's
      // Challenges collection.
      if (options.Bidirectional != BooleanOrDefault.False)
      {
        if (originalValue != null && originalValue.Challenges.Contains(this))
        {
          originalValue.Challenges.Remove(this);
        }

        if (value != null && !value.Challenges.Contains(this))
        {
          value.Challenges.Add(this);
        }
      }

      NotifyPropertyChanged(QuestionProperty);
    }
    #endregion

    #endregion

    public override bool Equals(object obj)
    {
      return EntityHelper.EntityReferenceEquals(this, obj);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    public static bool operator ==(ChallengeBase a, ChallengeBase b)
    {
      // Writing a == b here would call this operator again, so it calls the helper directly.
      return EntityHelper.EntityReferenceEquals(a, b);
    }

    public static bool operator !=(ChallengeBase a, ChallengeBase b)
    {
      return !(a == b);
    }
  }
}
