using System;
using System.Collections.Generic;
using System.Linq;
using Castle.ActiveRecord;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Pleasant.Security;

namespace BelriZo.Business.Data
{
	/// <summary>
	/// Abstract base class for ExpectedAnswer. Properties and methods of this class will be overridden in the ExpectedAnswer class.
	/// </summary>
	public abstract class ExpectedAnswerBase : ModellerRecordBase, IExpectedAnswer, IModellerRecordBase
	{
		#region Constructors

		/// <summary>
		/// Provides a constructor for initializing ExpectedAnswer
		/// </summary>
		public ExpectedAnswerBase()
		{
			PartialClassInitializer<ExpectedAnswerBase>.Initialize(this);
		}

		#endregion

		#region Properties and fields

		#region AnswerText

		/// <summary>
		/// AnswerText property's property name.
		/// </summary>
		public const string AnswerTextProperty = "AnswerText";

		/// <summary>
		/// Private property. Use the <see cref="AnswerText"/> property to access.
		/// </summary>
		private byte[] _answerText;

		/// <summary>
		/// Gets or sets the obfuscated form of the user's answer.
		///&#13&#13There is no defined maximum length for this field.
		/// <para>Database column type: BinaryBlob</para>
		/// </summary>
		[Property(ColumnType = "BinaryBlob", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual byte[] AnswerText
		{
			get { return _answerText; }
			set
			{
				// Arrays compare by reference. A new array with the same bytes still notifies,
				// while changing bytes inside the current array raises no notification.
				if (_answerText != value)
				{
					_answerText = value;
					this.NotifyPropertyChanged(AnswerTextProperty);
				}
			}
		}

		#endregion

		#region IsAnswered

		/// <summary>
		/// IsAnswered property's property name.
		/// </summary>
		public const string IsAnsweredProperty = "IsAnswered";

		/// <summary>
		/// Private property. Use the <see cref="IsAnswered"/> property to access.
		/// </summary>
		private bool _isAnswered;

		/// <summary>
		/// Gets or sets whether the question has been answered.
		/// <para>Database column type: Boolean</para>
		/// </summary>
		[Property(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Default = "false")]
		public virtual bool IsAnswered
		{
			// The column default of false matches a newly constructed object, whose field also
			// starts false.
			get { return _isAnswered; }
			set
			{
				if (_isAnswered != value)
				{
					_isAnswered = value;
					this.NotifyPropertyChanged(IsAnsweredProperty);
				}
			}
		}

		#endregion

		#region AnswerMedia
		/// <summary>
		/// AnswerMedia property's property name.
		/// </summary>
		public const string AnswerMediaProperty = "AnswerMedia";

		/// <summary>
		/// Private property. Use the <see cref="AnswerMedia"/> property to access.
		/// </summary>
		private IAnswerMedia _answerMedia;

		/// <summary>
		/// Gets or sets AnswerMedia. You can also use the SetAnswerMedia method.
		/// </summary>
		[BelongsTo("AnswerMediaId", Access = PropertyAccess.FieldCamelcaseUnderscore, Type = typeof(AnswerMedia))]
		public virtual IAnswerMedia AnswerMedia
		{
			get { return _answerMedia; }
			set
			{
				SetAnswerMedia(value, SetOptions.Default);
			}
		}

		/// <summary>
		/// Sets AnswerMedia with options.
		/// </summary>
		public virtual void SetAnswerMedia(IAnswerMedia value, SetOptions options)
		{
			// The cast to object compares references and skips the overloaded == below. The field
			// is assigned before either list is touched, so a callback that sets the same media
			// again stops here. Question and ResetData follow the same pattern.
			if ((object)_answerMedia != (object)value)
			{
				var oldValue = _answerMedia;
				_answerMedia = value;
				// Only an explicit False skips the other side's list. True and Default both update
				// it.
				if (options.Bidirectional != BooleanOrDefault.False)
				{
					// The Contains checks prevent duplicates. The casts require the runtime object
					// to be an ExpectedAnswer; any other subclass throws InvalidCastException.
					if (oldValue != null && oldValue.ExpectedAnswers.Contains((ExpectedAnswer)this))
					{
						((IAnswerMedia)oldValue).ExpectedAnswers.Remove((ExpectedAnswer)this);
					}
					if (value != null && !value.ExpectedAnswers.Contains((ExpectedAnswer)this))
					{
						value.ExpectedAnswers.Add((ExpectedAnswer)this);
					}
				}
				this.NotifyPropertyChanged(AnswerMediaProperty);
			}
		}
		#endregion
		#region Question
		/// <summary>
		/// Question property's property name.
		/// </summary>
		public const string QuestionProperty = "Question";

		/// <summary>
		/// Private property. Use the <see cref="Question"/> property to access.
		/// </summary>
		private IQuestion _question;

		/// <summary>
		/// Gets or sets Question. You can also use the SetQuestion method.
		/// </summary>
		[BelongsTo("QuestionId", Access = PropertyAccess.FieldCamelcaseUnderscore, Type = typeof(Question))]
		public virtual IQuestion Question
		{
			get { return _question; }
			set
			{
				SetQuestion(value, SetOptions.Default);
			}
		}

		/// <summary>
		/// Sets Question with options.
		/// </summary>
		public virtual void SetQuestion(IQuestion value, SetOptions options)
		{
			if ((object)_question != (object)value)
			{
				var oldValue = _question;
				_question = value;
				// Only an explicit False leaves the question's ExpectedAnswers untouched.
				if (options.Bidirectional != BooleanOrDefault.False)
				{
					if (oldValue != null && oldValue.ExpectedAnswers.Contains((ExpectedAnswer)this))
					{
						((IQuestion)oldValue).ExpectedAnswers.Remove((ExpectedAnswer)this);
					}
					if (value != null && !value.ExpectedAnswers.Contains((ExpectedAnswer)this))
					{
						value.ExpectedAnswers.Add((ExpectedAnswer)this);
					}
				}
				this.NotifyPropertyChanged(QuestionProperty);
			}
		}
		#endregion
		#region ResetData
		/// <summary>
		/// ResetData property's property name.
		/// </summary>
		public const string ResetDataProperty = "ResetData";

		/// <summary>
		/// Private property. Use the <see cref="ResetData"/> property to access.
		/// </summary>
		private IResetData _resetData;

		/// <summary>
		/// Gets or sets ResetData. You can also use the SetResetData method.
		/// </summary>
		[BelongsTo("ResetDataId", Access = PropertyAccess.FieldCamelcaseUnderscore, Type = typeof(ResetData))]
		public virtual IResetData ResetData
		{
			get { return _resetData; }
			set
			{
				SetResetData(value, SetOptions.Default);
			}
		}

		/// <summary>
		/// Sets ResetData with options.
		/// </summary>
		public virtual void SetResetData(IResetData value, SetOptions options)
		{
			if ((object)_resetData != (object)value)
			{
				var oldValue = _resetData;
				_resetData = value;
				// Only an explicit False leaves the reset data's ExpectedAnswers untouched.
				if (options.Bidirectional != BooleanOrDefault.False)
				{
					if (oldValue != null && oldValue.ExpectedAnswers.Contains((ExpectedAnswer)this))
					{
						((IResetData)oldValue).ExpectedAnswers.Remove((ExpectedAnswer)this);
					}
					if (value != null && !value.ExpectedAnswers.Contains((ExpectedAnswer)this))
					{
						value.ExpectedAnswers.Add((ExpectedAnswer)this);
					}
				}
				this.NotifyPropertyChanged(ResetDataProperty);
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
			// Equality goes through EntityHelper rather than comparing the stored answer bytes.
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		/// <summary>
		/// Returns the hash code for this entity.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static bool operator ==(ExpectedAnswerBase a, ExpectedAnswerBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}
		public static bool operator !=(ExpectedAnswerBase a, ExpectedAnswerBase b)
		{
			return !(a == b);
		}
		#endregion
		
		public virtual string PlainTextAnswer
		{
			get
			{
				return AnswerText == null ? null : Obfuscation.DeobfuscateToString(AnswerText);
			}
			set
			{
				// Writes through the AnswerText setter, so the notification raised names
				// AnswerText, not PlainTextAnswer. IsAnswered is stored separately and is left
				// unchanged.
				AnswerText = value == null ? null : Obfuscation.ObfuscateToBytes(value);
			}
		}
	}
}
