/*
 * GroupBase is a persisted keyword group with Anywhere and Mandatory flags, an owning master and a
 * keyword list. The list is wrapped so that its add and remove events set or clear each keyword's
 * Group. The Master setter keeps the master's Groups list in step, so either side of a link can be
 * changed.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Castle.ActiveRecord;
using MelveTec;
using Pleasant.Core;

namespace KeywordBuilder.Data
{
	public abstract class GroupBase : ModellerRecordBase, IGroup
	{
		public const string AnywhereProperty = "Anywhere";
		public const string MandatoryProperty = "Mandatory";
		public const string KeywordsProperty = "Keywords";
		public const string MasterProperty = "Master";

		public GroupBase()
		{
			// The handlers attach to the wrapper, so replacing its inner list through
			// KeywordsInternal keeps them working.
			_keywords = new AutomaticObservableCollection<IKeyword>(new SelviTia.Support.Wpf.ObservableList<IKeyword>());
			_keywords.ItemAdded += KeywordsItemAdded;
			_keywords.ItemRemoved += KeywordsItemRemoved;
			PartialClassInitializer.Initialize(typeof(GroupBase), this);
		}
		
		bool _anywhere;
		[Property(ColumnType = "Boolean", NotNull = true, Access = PropertyAccess.FieldLowercaseUnderscore)]
		public virtual bool Anywhere
		{
			get { return this._anywhere; }
			set
			{
				if (_anywhere != value)
				{
					_anywhere = value;
					NotifyPropertyChanged("Anywhere");
				}
			}
		}

		bool _mandatory;
		[Property(ColumnType = "Boolean", NotNull = true, Access = PropertyAccess.FieldLowercaseUnderscore)]
		public virtual bool Mandatory
		{
			get { return this._mandatory; }
			set
			{
				if (_mandatory != value)
				{
					_mandatory = value;
					NotifyPropertyChanged("Mandatory");
				}
			}
		}

		AutomaticObservableCollection<IKeyword> _keywords;
		
		/// <summary>
		/// Inverse mapping leaves the GroupId column to each keyword's own Group reference.
		/// Keywords are deleted with the group, and also when they become orphans.
		/// </summary>
		[HasMany(typeof(Keyword), Cascade = ManyRelationCascadeEnum.AllDeleteOrphan, Inverse = true, ColumnKey = "GroupId", RelationType = RelationType.Bag, CollectionType = typeof(ObservableBagType<IKeyword>), CustomAccess = "KeywordBuilder.Data.KeywordBuilderModelInternalPropertyAccessor, KeywordBuilder.Data")]
		public virtual IObservableList<IKeyword> Keywords
		{
			get { return this._keywords; }
		}
		IObservableList<IKeyword> KeywordsInternal
		{
			get { return this._keywords.List; }
			set { this._keywords.List = value; }
		}
		
		IMaster _master;
		[BelongsTo("MasterId", Access = PropertyAccess.FieldLowercaseUnderscore, Type = typeof(Master))]
		public virtual IMaster Master
		{
			get { return this._master; }
			set
			{
				if (_master != value)
				{
					IMaster oldValue = _master;
					_master = value;

					// Break any old cyclic link
					if (oldValue != null && oldValue.Groups.Contains((IGroup)this))
					{
						oldValue.Groups.Remove((IGroup)this);
					}

					// Notify link
					if (value != null && !value.Groups.Contains((IGroup)this))
					{
						value.Groups.Add((IGroup)this);
					}
				
					NotifyPropertyChanged("Master");
				}
			}
		}
		
		void KeywordsItemAdded(IKeyword item)
		{
			// Adding a keyword to Keywords also sets its Group. The Group setter skips re-adding
			// the keyword when the list already contains it.
			item.Group = (Group)this;
		}

		void KeywordsItemRemoved(IKeyword item)
		{
			// Clearing Group makes the keyword's setter remove it from this group's list, but only
			// if the list still contains it.
			item.Group = null;
		}

		public string Name
		{
			get
			{
				// Falls back to "<noname>" when there are no keywords or the first keyword's Value
				// is null; an empty first value gives an empty name.
				return Getter(() => this.Name,
					() => Keywords.Select(k => k.Value).FirstOrDefault() ?? "<noname>"
				);
			}
		}

		public bool HasKeywords
		{
			get
			{
				// Keywords whose Value is null or empty don't count.
				return Getter(()=> this.HasKeywords,
					()=>Keywords.Any(k=> !string.IsNullOrEmpty(k.Value))
				);
			}
		}
	}
}

namespace KeywordBuilder.Data
{
	[ActiveRecord]
	public class Group : GroupBase
	{
		public Group()
		{
		}
	}
}
