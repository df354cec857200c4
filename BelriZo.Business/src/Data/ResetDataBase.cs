/*
 * Holds a reset record with three non-null integer counters, a set of expected answers, and
 * references to a reset user and a user. The expected answers collection is an inverse one-to-many
 * keyed by ResetDataId. Its add and remove handlers set or clear each answer's ResetData, so the
 * key is written from the answer's side. SetResetUser and SetUser assign the field first, then
 * move this record from the old owner's ResetDatas to the new one's unless Bidirectional is False,
 * and notify once. Equality goes through EntityHelper.
 */
using System;
using System.Windows;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace BelriZo.Business.Data
{
    public abstract class ResetDataBase : ModellerRecordBase, global::BelriZo.Business.Data.IResetData, IModellerRecordBase, global::BeltaTor.Model.IModellerRecordBase, global::Pleasant.Processing.IModellerRecordBase, global::Pleasant.Templating.IModellerRecordBase, global::Pleasant.VirtualFileSystem.IModellerRecordBase, global::MelveTec.IModellerRecordBase, global::System.ComponentModel.INotifyPropertyChanged
    {
        public const string AnswersCorrectProperty = "AnswersCorrect";
        public const string QuestionsAnsweredProperty = "QuestionsAnswered";
        public const string ResetFailureCountProperty = "ResetFailureCount";
        public const string ExpectedAnswersProperty = "ExpectedAnswers";
        public const string ResetUserProperty = "ResetUser";
        public const string UserProperty = "User";
        /// <summary>
        /// The counters start at 0 on a new object and are mapped NotNull. The setters accept any
        /// int, negatives included, with no range check.
        /// </summary>
        private int _answersCorrect;
        private int _questionsAnswered;
        private int _resetFailureCount;
        /// <summary>
        /// Assigned only in the constructor; ExpectedAnswersInternal swaps the inner list so the
        /// handlers stay attached.
        /// </summary>
        private global::SelviTia.Support.Wpf.AutomaticObservableCollection<global::BelriZo.Business.Data.IExpectedAnswer> _expectedAnswers;
        /// <summary>
        /// NHibernate loads these straight into the field through FieldCamelcaseUnderscore access,
        /// so loading never calls SetResetUser or SetUser.
        /// </summary>
        private global::BelriZo.Business.Data.IResetUser _resetUser;
        private global::BelriZo.Business.Data.IUser _user;
        
        public ResetDataBase()
        {
            // The collection and its handlers are wired before PartialClassInitializer runs, as in
            // the other record types.
            _expectedAnswers = new global::SelviTia.Support.Wpf.AutomaticObservableCollection<global::BelriZo.Business.Data.IExpectedAnswer>(new global::SelviTia.Support.Wpf.ObservableList<global::BelriZo.Business.Data.IExpectedAnswer>());
            _expectedAnswers.ItemAdded += ExpectedAnswersItemAdded;
            _expectedAnswers.ItemRemoved += ExpectedAnswersItemRemoved;
            SelviTia.Support.PartialClassInitializer<global::BelriZo.Business.Data.ResetDataBase>.Initialize(this);
        }
        
        /// <summary>
        /// PROPERTY <c>AnswersCorrect</c>
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="Int32", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, NotNull=true)]
        public virtual int AnswersCorrect
        {
            get
            {
                return this._answersCorrect;
            }
            set
            {
                // Integer compare: assigning the current value, such as 3 over 3, raises nothing.
                if ((this._answersCorrect != value))
                {
                    this._answersCorrect = value;
                    this.NotifyPropertyChanged(AnswersCorrectProperty);
                }
            }
        }
        
        /// <summary>
        /// PROPERTY <c>QuestionsAnswered</c>
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="Int32", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, NotNull=true)]
        public virtual int QuestionsAnswered
        {
            get
            {
                return this._questionsAnswered;
            }
            set
            {
                if ((this._questionsAnswered != value))
                {
                    this._questionsAnswered = value;
                    this.NotifyPropertyChanged(QuestionsAnsweredProperty);
                }
            }
        }
        
        /// <summary>
        /// PROPERTY <c>ResetFailureCount</c>
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="Int32", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, NotNull=true)]
        public virtual int ResetFailureCount
        {
            get
            {
                return this._resetFailureCount;
            }
            set
            {
                if ((this._resetFailureCount != value))
                {
                    this._resetFailureCount = value;
                    this.NotifyPropertyChanged(ResetFailureCountProperty);
                }
            }
        }
        
        /// <summary>
        /// Replaces the list inside the ExpectedAnswers wrapper while the wrapper and its handlers
        /// remain.
        /// </summary>
        private global::SelviTia.Support.Wpf.IObservableList<global::BelriZo.Business.Data.IExpectedAnswer> ExpectedAnswersInternal
        {
            get
            {
                return _expectedAnswers.List;
            }
            set
            {
                _expectedAnswers.List = value;
            }
        }
        
        /// <summary>
        /// PROPERTY <c>ExpectedAnswers</c>
        /// </summary>
        [global::Castle.ActiveRecord.HasManyAttribute(typeof(global::BelriZo.Business.Data.ExpectedAnswer), Cascade=global::Castle.ActiveRecord.ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey="ResetDataId", CollectionType=typeof(SelviTia.Support.Wpf.ObservableBagType<global::BelriZo.Business.Data.IExpectedAnswer>), CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse=true, Lazy=true, OptimisticLock=false, RelationType=global::Castle.ActiveRecord.RelationType.Bag)]
        public virtual global::SelviTia.Support.Wpf.IObservableList<global::BelriZo.Business.Data.IExpectedAnswer> ExpectedAnswers
        {
            // Under AllDeleteOrphan, removing an answer here clears its ResetData and deletes it
            // at the next flush. QuestionBase maps the same answers with Delete only, so dropping
            // one from a question keeps the row. The mapping is inverse, so the ResetDataId link
            // comes from the answer's side.
            get
            {
                return _expectedAnswers;
            }
        }
        
        /// <summary>
        /// PROPERTY <c>ResetUser</c>
        /// </summary>
        [global::Castle.ActiveRecord.BelongsToAttribute("ResetUserId", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(global::BelriZo.Business.Data.ResetUser))]
        public virtual global::BelriZo.Business.Data.IResetUser ResetUser
        {
            get
            {
                return this._resetUser;
            }
            set
            {
                // Routes through SetResetUser with default options, so a plain assignment also
                // updates the reset user's ResetDatas.
                this.SetResetUser(value, global::SelviTia.Support.SetOptions.Default);
            }
        }
        
        /// <summary>
        /// PROPERTY <c>User</c>
        /// </summary>
        [global::Castle.ActiveRecord.BelongsToAttribute("UserId", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(global::BelriZo.Business.Data.User))]
        public virtual global::BelriZo.Business.Data.IUser User
        {
            get
            {
                return this._user;
            }
            set
            {
                // Routes through SetUser with default options, so a plain assignment also updates
                // the user's ResetDatas.
                this.SetUser(value, global::SelviTia.Support.SetOptions.Default);
            }
        }
        
        #region Methods
        
        private void ExpectedAnswersItemAdded(global::BelriZo.Business.Data.IExpectedAnswer item)
        {
            // The cast assumes this instance is a ResetData; another subclass would throw
            // InvalidCastException.
            item.ResetData = (global::BelriZo.Business.Data.ResetData)this;
        }
        
        private void ExpectedAnswersItemRemoved(global::BelriZo.Business.Data.IExpectedAnswer item)
        {
            // Under the orphan-delete cascade on ExpectedAnswers, an answer left without a
            // ResetData this way is deleted at flush.
            item.ResetData = null;
        }
        
        /// <summary>
        /// Sets the {0:e}.
        /// 
        /// For 1:n relations sets the owner there.
        /// 
        /// For 1:1 relations picks either side that doesn't specify a bidirectional mode of "RequireBidirectional" or "BidirectionalControl"
        /// and sets it there.
        /// </summary>
        public virtual void SetResetUser(global::BelriZo.Business.Data.IResetUser value, global::SelviTia.Support.SetOptions options)
        {
            // An unchanged reference exits first. Because the field is set before the lists are
            // touched, this also ends any call back from the owner's side.
            if ((this._resetUser != value))
            {
                // Example: moving from reset user A to B drops this record from A.ResetDatas if it
                // is there, adds it to B.ResetDatas if it is missing, and raises ResetUser once.
                // Setting null only drops it from A.
                global::BelriZo.Business.Data.IResetUser oldValue = this._resetUser;
                this._resetUser = value;
                // Only Bidirectional set to False skips updating the owners.
                if ((options.Bidirectional != global::SelviTia.Support.BooleanOrDefault.False))
                {
                    if (((oldValue != default(object))
                                && oldValue.ResetDatas.Contains(((global::BelriZo.Business.Data.ResetData)this))))
                    {
                        oldValue.ResetDatas.Remove(((global::BelriZo.Business.Data.ResetData)this));
                    }
                    if (((value != default(object))
                                && !value.ResetDatas.Contains(((global::BelriZo.Business.Data.ResetData)this))))
                    {
                        value.ResetDatas.Add(((global::BelriZo.Business.Data.ResetData)this));
                    }
                }
                this.NotifyPropertyChanged(ResetUserProperty);
            }
        }
        
        /// <summary>
        /// Sets the {0:e}.
        /// 
        /// For 1:n relations sets the owner there.
        /// 
        /// For 1:1 relations picks either side that doesn't specify a bidirectional mode of "RequireBidirectional" or "BidirectionalControl"
        /// and sets it there.
        /// </summary>
        public virtual void SetUser(global::BelriZo.Business.Data.IUser value, global::SelviTia.Support.SetOptions options)
        {
            // Same flow as SetResetUser, against the user's ResetDatas. The user and the reset
            // user are separate references, so this record can appear in both owners' lists at
            // once.
            if ((this._user != value))
            {
                global::BelriZo.Business.Data.IUser oldValue = this._user;
                this._user = value;
                if ((options.Bidirectional != global::SelviTia.Support.BooleanOrDefault.False))
                {
                    if (((oldValue != default(object))
                                && oldValue.ResetDatas.Contains(((global::BelriZo.Business.Data.ResetData)this))))
                    {
                        oldValue.ResetDatas.Remove(((global::BelriZo.Business.Data.ResetData)this));
                    }
                    if (((value != default(object))
                                && !value.ResetDatas.Contains(((global::BelriZo.Business.Data.ResetData)this))))
                    {
                        value.ResetDatas.Add(((global::BelriZo.Business.Data.ResetData)this));
                    }
                }
                // Raised once, after any owner lists are updated.
                this.NotifyPropertyChanged(UserProperty);
            }
        }
        
        /// <summary>
        /// Performs reference equality check.
        /// </summary>
        /// <param name="obj">The other object.</param>
        /// <returns>A value indicating whether the current object and the other object reference the same object.</returns>
        public override bool Equals(object obj)
        {
            // Equality is decided by EntityHelper while GetHashCode below stays on the base
            // implementation; keep them consistent if either changes.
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
        public static bool operator == (global::BelriZo.Business.Data.ResetDataBase a, global::BelriZo.Business.Data.ResetDataBase b)
        {
            // Static and chosen by compile-time type, so comparing through IResetData variables
            // bypasses this operator.
            return EntityHelper.EntityReferenceEquals(a, b);
        }

        /// <summary>
        /// Performs reference equality check.
        /// </summary>
        /// <param name="a">First object.</param>
        /// <param name="b">Second object.</param>
        /// <returns>A value indicating whether both objects reference different objects.</returns>
        public static bool operator != (global::BelriZo.Business.Data.ResetDataBase a, global::BelriZo.Business.Data.ResetDataBase b)
        {
            // Defined as the negation of == so the two operators cannot disagree.
            return !(a == b);
        }
        
        #endregion
    }
}
