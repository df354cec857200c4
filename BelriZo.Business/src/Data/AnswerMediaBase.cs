using System;
using System.Collections.Generic;
using System.Linq;
using Castle.ActiveRecord;
using SelviTia.Support.UserTypes;
using Pleasant.Processing;
using BeltaTor.Model;
using MelveTec;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Pleasant.Templating;
using Pleasant.Watchers;
using Pleasant.VirtualFileSystem;
namespace BelriZo.Business.Data
{
    /// <summary>
    /// Model-generated base class for AnswerMedia
    /// </summary>
    public abstract class AnswerMediaBase :
        ModellerRecordBase,
        IAnswerMedia
    {
        private byte[] _mediaContent;
        public const string MediaContentProperty = "MediaContent";
        private AutomaticObservableCollection<IExpectedAnswer> _expectedAnswers;
        public const string ExpectedAnswersProperty = "ExpectedAnswers";
        private IQuestion _question;
        public const string QuestionProperty = "Question";

        /// <summary>
        /// Initializes a new instance of the <see cref="AnswerMediaBase" /> class.
        /// </summary>
        public AnswerMediaBase()
        {
            // Created here so ExpectedAnswers is never null. The handlers are attached before the
            // partial initializer runs, so items it adds already get their back reference.
            _expectedAnswers = new AutomaticObservableCollection<IExpectedAnswer>(new ObservableList<IExpectedAnswer>());
            _expectedAnswers.ItemAdded += ExpectedAnswersItemAdded;
            _expectedAnswers.ItemRemoved += ExpectedAnswersItemRemoved;

            PartialClassInitializer<AnswerMediaBase>.Initialize(this);
        }

        #region SELVITIA GENERATED PROPERTIES

        /// <summary>
        /// Gets or sets the MediaContent value.
        /// </summary>
        [Property(ColumnType="BinaryBlob", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true)]
        public virtual byte[] MediaContent
        {
            get { return _mediaContent; }
            set
            {
                // Arrays compare by reference: assigning a new array with the same bytes still
                // notifies, while changing bytes inside the current array does not. The column is
                // mapped NotNull, so a value must be set before saving.
                if (_mediaContent != value)
                {
                    _mediaContent = value;
                    NotifyPropertyChanged(MediaContentProperty);
                 }
            }
        }

        /// <summary>
        /// Swaps the list inside the existing observable collection instead of replacing the
        /// collection, so the ItemAdded and ItemRemoved handlers stay attached.
        /// </summary>
        private IObservableList<IExpectedAnswer> ExpectedAnswersInternal
        {
            get { return _expectedAnswers.List; }
            set { _expectedAnswers.List = value; }
        }

        /// <summary>
        /// Gets the collection of ExpectedAnswer instances relating to this instance.
        /// </summary>
        [HasMany(typeof(ExpectedAnswer), Lazy=true, OptimisticLock=false, Inverse=true, ColumnKey="AnswerMediaId", RelationType=RelationType.Bag, CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", CollectionType = typeof(ObservableBagType<IExpectedAnswer>))]
        public virtual IObservableList<IExpectedAnswer> ExpectedAnswers
        {
            // Mapped Inverse, so the ExpectedAnswer side owns the AnswerMediaId column. An item
            // added here is stored with this link only because ItemAdded sets its AnswerMedia.
            get { return _expectedAnswers; }
        }

        /// <summary>
        /// Gets or sets the Question instance.
        /// </summary>
        [BelongsTo("QuestionId", Type=typeof(Question), Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual IQuestion Question
        {
            get { return _question; }
            set
            {
                SetQuestion(value, SetOptions.Default);
            }
        }

        /// <summary>
        /// Sets the value of the Question property
        /// </summary>
        public virtual void SetQuestion(IQuestion value, SetOptions options)
        {
            // Same rules as the other setters: the same reference does nothing, Bidirectional False
            // leaves Question.AnswerMedias alone, and the Contains checks prevent duplicates.
            if (!ReferenceEquals(_question, value))
            {
                var old = _question;
                _question = value;
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    if (old != null && old.AnswerMedias.Contains(this)) old.AnswerMedias.Remove(this);
                    if (value != null && !value.AnswerMedias.Contains(this)) value.AnswerMedias.Add(this);
                }
                NotifyPropertyChanged(QuestionProperty);
            }
        }

        private void ExpectedAnswersItemAdded(IExpectedAnswer item)
        {
            // The cast throws InvalidCastException for any AnswerMediaBase subclass other than
            // AnswerMedia.
            item.AnswerMedia = (AnswerMedia)this;
        }

        private void ExpectedAnswersItemRemoved(IExpectedAnswer item)
        {
            // Removing an item clears its link, so once it is saved its AnswerMediaId no longer
            // points here.
            item.AnswerMedia = null;
        }
        #endregion

        #region SELVITIA GENERATED SUPPORT

        /// <summary>
        /// Compares AnswerMedia instances.
        /// </summary>
        /// <returns>True if the two instances are equal, false if not.</returns>
        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        /// <summary>
        /// Custom, AnswerMedia specific iplementation of GetHashCode.
        /// </summary>
        /// <returns>A hashcode of the instance.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Custom, AnswerMedia specific implementation of the equals operator.
        /// </summary>
        public static bool operator ==(AnswerMediaBase a, AnswerMediaBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }

        /// <summary>
        /// Custom, AnswerMedia specific implementation of the not equals operator.
        /// </summary>
        public static bool operator !=(AnswerMediaBase a, AnswerMediaBase b)
        {
            return !(a == b);
        }
        #endregion
    }
}
