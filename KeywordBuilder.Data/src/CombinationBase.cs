/*
 * Models a persisted combination of keyword groups that a master can hold in two roles, available
 * and selected. Each master setter keeps the master's matching list in step with this object.
 * Results builds every keyword sequence that takes one keyword from each group, in Groups order,
 * and Name joins the group names.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using Pleasant.Watchers;
using Pleasant.Extensions;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Castle.ActiveRecord;
using MelveTec;
using Pleasant.Core;

namespace KeywordBuilder.Data
{
	public abstract class CombinationBase : ModellerRecordBase, ICombination
	{
		public const string AvailableMasterProperty = "AvailableMaster";
		public const string SelectedMasterProperty = "SelectedMaster";
		public const string GroupsProperty = "Groups";
		public const string ResultsProperty = "Results";

		public CombinationBase()
		{
			PartialClassInitializer.Initialize(typeof(CombinationBase), this);
		}

		IMaster _availableMaster;
		[BelongsTo("AvailableMasterId", Access = PropertyAccess.FieldLowercaseUnderscore, Type = typeof(Master))]
		public virtual IMaster AvailableMaster
		{
			get { return this._availableMaster; }
			set
			{
				// The field is stored before the master's list is touched. If that list calls back
				// into this setter with the same master, the inequality check ends the loop.
				if (_availableMaster != value)
				{
					IMaster oldValue = _availableMaster;
					_availableMaster = value;

					// Break any old cyclic link
					if (oldValue != null && oldValue.AvailableCombinations.Contains((ICombination)this))
					{
						oldValue.AvailableCombinations.Remove((ICombination)this);
					}

					// Notify link
					if (value != null && !value.AvailableCombinations.Contains((ICombination)this))
					{
						value.AvailableCombinations.Add((ICombination)this);
					}
				
					NotifyPropertyChanged("AvailableMaster");
				}
			}
		}

		IMaster _selectedMaster;
		[BelongsTo("SelectedMasterId", Access = PropertyAccess.FieldLowercaseUnderscore, Type = typeof(Master))]
		public virtual IMaster SelectedMaster
		{
			get { return this._selectedMaster; }
			set
			{
				if (_selectedMaster != value)
				{
					IMaster oldValue = _selectedMaster;
					_selectedMaster = value;

					// Break any old cyclic link
					if (oldValue != null && oldValue.SelectedCombinations.Contains((ICombination)this))
					{
						oldValue.SelectedCombinations.Remove((ICombination)this);
					}

					// Notify link
					if (value != null && !value.SelectedCombinations.Contains((ICombination)this))
					{
						value.SelectedCombinations.Add((ICombination)this);
					}
				
					NotifyPropertyChanged("SelectedMaster");
				}
			}
		}

		/// <summary>
		/// Mapped many-to-many through the GroupCombination table as an id bag with GUID comb row
		/// ids. Groups are saved with the combination, but no back-reference on the group is
		/// updated here.
		/// </summary>
		IObservableList<IGroup> _groups = new ObservableList<IGroup>();
		[HasAndBelongsToMany(typeof(Group), Cascade=ManyRelationCascadeEnum.SaveUpdate, Access = PropertyAccess.FieldLowercaseUnderscore, ColumnRef="GroupId", ColumnKey="CombinationId", RelationType = RelationType.IdBag, CollectionType = typeof(ObservableIdentifierBagType<IGroup>), Table="GroupCombination")]
		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		public virtual IObservableList<IGroup> Groups
		{
			get { return this._groups; }
		}

		public IEnumerable<IEnumerable<IKeyword>> Results
		{ get {
			RegisterForNotify("Results", "Groups[].Keywords[]");
			// Each step replaces every partial sequence with one copy per keyword of the next
			// group, with that keyword appended. Groups of 2 and 3 keywords give 2 × 3 = 6
			// sequences, and a group with no keywords empties the result.
			return Groups.Aggregate(
				Enumerable.Empty<IKeyword>().ToEnumerable(),
				(previousCombinations, group) =>
					previousCombinations.SelectMany(c =>
						group.Keywords.Select(k => c.ConcatItem(k))));
		}}


		public string Name
		{
			get
			{
				// Group names are joined with a comma and space, so groups named red and blue give
				// "red, blue".
				return Getter(() => this.Name,
					() => Groups.Select(g => g.Name).StringJoin(", ")
				);
			}
		}
	}
}
