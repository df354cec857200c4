/*
 * Defines the persisted state of a question: a text held as a CLOB, a unique non-null title, a
 * type stored by name, and three child collections of answer media, challenges and expected
 * answers. Each collection is an AutomaticObservableCollection wrapping an ObservableList. The
 * constructor subscribes add and remove handlers that point each child's Question back at this
 * object or clear it, and that back-reference is how the inverse mappings get their QuestionId
 * link. Scalar setters raise property-change notification only when the value really changes.
 * Equality goes through EntityHelper, and the audit members expose Id and the title.
 */
using System;
using System.Windows;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System.ComponentModel.DataAnnotations;

namespace BelriZo.Business.Data
{
    public abstract class QuestionBase : ModellerRecordBase, global::BelriZo.Business.Data.IQuestion, IModellerRecordBase, global::BeltaTor.Model.IModellerRecordBase, global::Pleasant.Processing.IModellerRecordBase, global::Pleasant.Templating.IModellerRecordBase, global::Pleasant.VirtualFileSystem.IModellerRecordBase, global::MelveTec.IModellerRecordBase, global::System.ComponentModel.INotifyPropertyChanged, global::BelriZo.Business.IAuditNamed
    {
        public const string QuestionTextProperty = "QuestionText";
        public const string QuestionTitleProperty = "QuestionTitle";
        public const string QuestionTypeProperty = "QuestionType";
        public const string AnswerMediasProperty = "AnswerMedias";
        public const string ChallengesProperty = "Challenges";
        public const string ExpectedAnswersProperty = "ExpectedAnswers";
        private string _questionText;
        private string _questionTitle;
        private global::BelriZo.Business.QuestionTypeEnum _questionType;
        /// <summary>
        /// Each wrapper is assigned only in the constructor; the private *Internal properties
        /// replace just its inner List, so the ItemAdded and ItemRemoved subscriptions on the
        /// wrapper survive a swap.
        /// </summary>
        private global::SelviTia.Support.Wpf.AutomaticObservableCollection<global::BelriZo.Business.Data.IAnswerMedia> _answerMedias;
        private global::SelviTia.Support.Wpf.AutomaticObservableCollection<global::BelriZo.Business.Data.IChallenge> _challenges;
        private global::SelviTia.Support.Wpf.AutomaticObservableCollection<global::BelriZo.Business.Data.IExpectedAnswer> _expectedAnswers;
        
        public QuestionBase()
        {
            // Handlers are attached right after each wrapper is built, so any item added from then
            // on, including during the initializer call below, gets its back-reference.
            _answerMedias = new global::SelviTia.Support.Wpf.AutomaticObservableCollection<global::BelriZo.Business.Data.IAnswerMedia>(new global::SelviTia.Support.Wpf.ObservableList<global::BelriZo.Business.Data.IAnswerMedia>());
            _answerMedias.ItemAdded += AnswerMediasItemAdded;
            _answerMedias.ItemRemoved += AnswerMediasItemRemoved;
            _challenges = new global::SelviTia.Support.Wpf.AutomaticObservableCollection<global::BelriZo.Business.Data.IChallenge>(new global::SelviTia.Support.Wpf.ObservableList<global::BelriZo.Business.Data.IChallenge>());
            _challenges.ItemAdded += ChallengesItemAdded;
            _challenges.ItemRemoved += ChallengesItemRemoved;
            _expectedAnswers = new global::SelviTia.Support.Wpf.AutomaticObservableCollection<global::BelriZo.Business.Data.IExpectedAnswer>(new global::SelviTia.Support.Wpf.ObservableList<global::BelriZo.Business.Data.IExpectedAnswer>());
            _expectedAnswers.ItemAdded += ExpectedAnswersItemAdded;
            _expectedAnswers.ItemRemoved += ExpectedAnswersItemRemoved;
            // Runs last, once all three collections and their handlers exist.
            SelviTia.Support.PartialClassInitializer<global::BelriZo.Business.Data.QuestionBase>.Initialize(this);
        }
        
        /// <summary>
        /// PROPERTY <c>QuestionText</c>
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="StringClob", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string QuestionText
        {
            get
            {
                return this._questionText;
            }
            set
            {
                // C# string inequality compares by value, so assigning an equal string, or null
                // over null, raises no notification.
                if ((this._questionText != value))
                {
                    this._questionText = value;
                    this.NotifyPropertyChanged(QuestionTextProperty);
                }
            }
        }
        
        /// <summary>
        /// PROPERTY <c>QuestionTitle</c>
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="String", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Unique=true, Default="Untitled")]
        public virtual string QuestionTitle
        {
            get
            {
                return this._questionTitle;
            }
            set
            {
                // QuestionTitle is mapped NotNull and Unique, yet this setter accepts null or a
                // title another question already uses; only the database rejects them, at flush.
                // The Untitled default belongs to the column, while the field of a new object
                // stays null until set.
                if ((this._questionTitle != value))
                {
                    this._questionTitle = value;
                    this.NotifyPropertyChanged(QuestionTitleProperty);
                }
            }
        }
        
        /// <summary>
        /// PROPERTY <c>QuestionType</c>
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="BelriZo.Business.Data.BelriZoModelEnumStringUserTypeQuestionTypeEnum, BelriZo.Business", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="Text")]
        public virtual global::BelriZo.Business.QuestionTypeEnum QuestionType
        {
            // Stored through BelriZoModelEnumStringUserTypeQuestionTypeEnum, which writes the
            // member name. Renaming a QuestionTypeEnum member makes existing rows fail to load.
            // The field starts at default(QuestionTypeEnum), not at the "Text" column default.
            get
            {
                return this._questionType;
            }
            set
            {
                if ((this._questionType != value))
                {
                    this._questionType = value;
                    this.NotifyPropertyChanged(QuestionTypeProperty);
                }
            }
        }
        
        /// <summary>
        /// Exposes the raw list behind the AnswerMedias wrapper with a setter. Assigning it swaps
        /// the inner list while the wrapper and its handlers stay in place. The public property has
        /// no setter, and the mapping names a custom accessor rather than field access.
        /// </summary>
        private global::SelviTia.Support.Wpf.IObservableList<global::BelriZo.Business.Data.IAnswerMedia> AnswerMediasInternal
        {
            get
            {
                return _answerMedias.List;
            }
            set
            {
                _answerMedias.List = value;
            }
        }
        
        /// <summary>
        /// PROPERTY <c>AnswerMedias</c>
        /// </summary>
        [global::Castle.ActiveRecord.HasManyAttribute(typeof(global::BelriZo.Business.Data.AnswerMedia), Cascade=global::Castle.ActiveRecord.ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey="QuestionId", CollectionType=typeof(SelviTia.Support.Wpf.ObservableBagType<global::BelriZo.Business.Data.IAnswerMedia>), CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse=true, Lazy=true, OptimisticLock=false, RelationType=global::Castle.ActiveRecord.RelationType.Bag)]
        public virtual global::SelviTia.Support.Wpf.IObservableList<global::BelriZo.Business.Data.IAnswerMedia> AnswerMedias
        {
            // Returns the wrapper, not the inner list, so a caller's Add and Remove fire the
            // back-reference handlers. Because the mapping is inverse, NHibernate takes the link
            // from each item's side, and AllDeleteOrphan deletes an item removed from this
            // collection at the next flush.
            get
            {
                return _answerMedias;
            }
        }
        
        /// <summary>
        /// Same inner-list swap as AnswerMediasInternal, for challenges.
        /// </summary>
        private global::SelviTia.Support.Wpf.IObservableList<global::BelriZo.Business.Data.IChallenge> ChallengesInternal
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
        /// PROPERTY <c>Challenges</c>
        /// </summary>
        [global::Castle.ActiveRecord.HasManyAttribute(typeof(global::BelriZo.Business.Data.Challenge), ColumnKey="QuestionId", CollectionType=typeof(SelviTia.Support.Wpf.ObservableBagType<global::BelriZo.Business.Data.IChallenge>), CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse=true, Lazy=true, OptimisticLock=false, RelationType=global::Castle.ActiveRecord.RelationType.Bag)]
        public virtual global::SelviTia.Support.Wpf.IObservableList<global::BelriZo.Business.Data.IChallenge> Challenges
        {
            // The Challenges mapping names no cascade. Saving or deleting the question does not
            // save or delete its challenges, and removing one only clears its Question through the
            // handler.
            get
            {
                return _challenges;
            }
        }
        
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
        [global::Castle.ActiveRecord.HasManyAttribute(typeof(global::BelriZo.Business.Data.ExpectedAnswer), Cascade=global::Castle.ActiveRecord.ManyRelationCascadeEnum.Delete, ColumnKey="QuestionId", CollectionType=typeof(SelviTia.Support.Wpf.ObservableBagType<global::BelriZo.Business.Data.IExpectedAnswer>), CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse=true, Lazy=true, OptimisticLock=false, RelationType=global::Castle.ActiveRecord.RelationType.Bag)]
        public virtual global::SelviTia.Support.Wpf.IObservableList<global::BelriZo.Business.Data.IExpectedAnswer> ExpectedAnswers
        {
            // Delete cascade only. Deleting the question deletes its expected answers, but
            // removing one from this list keeps the row and just sets its Question to null.
            // ResetDataBase maps the same entity with AllDeleteOrphan on its own key.
            get
            {
                return _expectedAnswers;
            }
        }
        
        #region Methods
        
        /// <summary>
        /// Runs for each item added through the AnswerMedias wrapper. The cast assumes this
        /// instance is a Question; any other subclass of QuestionBase would throw
        /// InvalidCastException here.
        /// </summary>
        private void AnswerMediasItemAdded(global::BelriZo.Business.Data.IAnswerMedia item)
        {
            item.Question = (global::BelriZo.Business.Data.Question)this;
        }
        
        /// <summary>
        /// Leaves the item without a parent; under AllDeleteOrphan it is then deleted at flush.
        /// </summary>
        private void AnswerMediasItemRemoved(global::BelriZo.Business.Data.IAnswerMedia item)
        {
            item.Question = null;
        }
        
        private void ChallengesItemAdded(global::BelriZo.Business.Data.IChallenge item)
        {
            item.Question = (global::BelriZo.Business.Data.Question)this;
        }
        
        private void ChallengesItemRemoved(global::BelriZo.Business.Data.IChallenge item)
        {
            item.Question = null;
        }
        
        private void ExpectedAnswersItemAdded(global::BelriZo.Business.Data.IExpectedAnswer item)
        {
            item.Question = (global::BelriZo.Business.Data.Question)this;
        }
        
        private void ExpectedAnswersItemRemoved(global::BelriZo.Business.Data.IExpectedAnswer item)
        {
            item.Question = null;
        }
        
        /// <summary>
        /// Performs reference equality check.
        /// </summary>
        /// <param name="obj">The other object.</param>
        /// <returns>A value indicating whether the current object and the other object reference the same object.</returns>
        public override bool Equals(object obj)
        {
            // Equality is decided by EntityHelper while GetHashCode below stays on the base
            // implementation; keep the two consistent if either changes, or hashed sets will
            // misbehave.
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
        public static bool operator == (global::BelriZo.Business.Data.QuestionBase a, global::BelriZo.Business.Data.QuestionBase b)
        {
            // These operators are static and chosen by compile-time type, so == between two
            // IQuestion variables uses plain reference comparison and never reaches this method.
            return EntityHelper.EntityReferenceEquals(a, b);
        }

        /// <summary>
        /// Performs reference equality check.
        /// </summary>
        /// <param name="a">First object.</param>
        /// <param name="b">Second object.</param>
        /// <returns>A value indicating whether both objects reference different objects.</returns>
        public static bool operator != (global::BelriZo.Business.Data.QuestionBase a, global::BelriZo.Business.Data.QuestionBase b)
        {
            // Defined as the negation of == so the two operators cannot disagree.
            return !(a == b);
        }
        
        #endregion
        
        public virtual System.Guid AuditId
        {
            get
            {
                // Exposes the Id inherited from ModellerRecordBase for audit use.
                return Id;
            }
        }
        
        public virtual string AuditName
        {
            get
            {
                // Returns the current title, which is null on a new question until one is set.
                return QuestionTitle;
            }
        }
    }
}
