/*
 * Implements the phrase record's fields, mapping and change notification. Setters store and notify
 * only when the value differs. The master setters also move the phrase between the masters' phrase
 * lists, so each list matches the phrase's own reference. Normalized is derived from Value on
 * every read.
 */
namespace KeywordBuilder.Data {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Pleasant;
	using MelveTec;
	using Pleasant.Extensions;
	using SelviTia.Support;
	using SelviTia.Support.Helpers;
	
	
	public abstract class PhraseBase : ModellerRecordBase, IPhrase {
		
		/// <summary>
		/// These names are passed to NotifyPropertyChanged, so they must match the property names
		/// exactly.
		/// </summary>
		public const string ValueProperty = "Value";

		public const string ExcludingMasterProperty = "ExcludingMaster";

		public const string IncludingMasterProperty = "IncludingMaster";
		
		private const string NormalizedProperty = "Normalized";

		private string _value;
		
		private IMaster _excludingMaster;
		
		private IMaster _includingMaster;
		
		public PhraseBase() {
			PartialClassInitializer.Initialize(typeof(PhraseBase), this);
		}
		
		[Castle.ActiveRecord.PropertyAttribute("String", Access=Castle.ActiveRecord.PropertyAccess.AutomaticProperty)]
		public virtual string Value {
			get {
				return _value;
			}
			set {
				if ((_value != value)) {
					_value = value;
					this.NotifyPropertyChanged(ValueProperty);
				}
			}
		}
		
		[Castle.ActiveRecord.BelongsToAttribute("ExcludingMasterId", Access=Castle.ActiveRecord.PropertyAccess.AutomaticProperty, Type=typeof(Master))]
		public virtual IMaster ExcludingMaster {
			get {
				return _excludingMaster;
			}
			set {
				if ((_excludingMaster != value)) {
					IMaster oldValue = _excludingMaster;
					// The field is set before either list changes, so a re-entrant set to the same
					// master during Remove or Add stops at the equality check.
					_excludingMaster = value;
					if ((null != oldValue) && oldValue.ExcludedPhrases.Contains(((Phrase)(this)))) {
						oldValue.ExcludedPhrases.Remove(((Phrase)(this)));
					}
					// The Contains checks stop the phrase from appearing twice in a list, and the
					// casts require this object to be a Phrase.
					if ((null != value) && !value.ExcludedPhrases.Contains(((Phrase)(this)))) {
						value.ExcludedPhrases.Add(((Phrase)(this)));
					}
					this.NotifyPropertyChanged(ExcludingMasterProperty);
				}
			}
		}
		
		[Castle.ActiveRecord.BelongsToAttribute("IncludingMasterId", Access=Castle.ActiveRecord.PropertyAccess.AutomaticProperty, Type=typeof(Master))]
		public virtual IMaster IncludingMaster {
			get {
				return _includingMaster;
			}
			set {
				if ((_includingMaster != value)) {
					IMaster oldValue = _includingMaster;
					_includingMaster = value;
					if ((null != oldValue) && oldValue.IncludedPhrases.Contains(((Phrase)(this)))) {
						oldValue.IncludedPhrases.Remove(((Phrase)(this)));
					}
					if ((null != value) && !value.IncludedPhrases.Contains(((Phrase)(this)))) {
						value.IncludedPhrases.Add(((Phrase)(this)));
					}
					this.NotifyPropertyChanged(IncludingMasterProperty);
				}
			}
		}
		
		public string Normalized {
			get {
				this.RegisterForNotify("Normalized", "Value");
				if ((null != Value)) {
					// Splits only on the space character (32), filters with WhereNotNullOrEmpty,
					// rejoins with single spaces and lowercases without regard to culture. If
					// empty parts are dropped, " Red  Shoes" becomes "red shoes".
					return string.Join(" ", Value.Split(((char)(32))).WhereNotNullOrEmpty()).ToLowerInvariant();
				}
				else {
					// A null Value yields an empty string, so Normalized is never null.
					return string.Empty;
				}
			}
		}
	}
}
