/*
 * Stores a keyword-builder master record through Castle ActiveRecord and derives its keyword
 * output. Five child collections are wrapped in AutomaticObservableCollection, and their add and
 * remove handlers keep each child's back-reference to this master up to date. Groups that have
 * keywords feed UpdateAvailableCombinations, which rebuilds AvailableCombinations and resets the
 * unsaved SessionalSelectedCombinations. SaveSelectedCombinations and LoadSelectedCombinations
 * copy between that working selection and the persisted SelectedCombinations. Results,
 * LimitedResults, GroupedResults and FormattedResults form a chain in which each registers what it
 * depends on, so change notices flow down it, and ComparisonResults counts user phrases against
 * the same output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.ActiveRecord;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Pleasant.Extensions;
using Pleasant.Security.Wpf;

namespace KeywordBuilder.Data
{
	public abstract partial class MasterBase : ModellerRecordBase, IMaster
	{
		/// <summary>
		/// Property names passed to NotifyPropertyChanged and used as keys or path parts in
		/// RegisterForNotify; each must match the name of the property it stands for.
		/// </summary>
		public const string ComparisonPhrasesProperty = "ComparisonPhrases";
		public const string MakeLowercaseProperty = "MakeLowercase";
		public const string MatchTypeProperty = "MatchType";
		public const string SortProperty = "Sort";
		public const string AvailableCombinationsProperty = "AvailableCombinations";
		public const string SelectedCombinationsProperty = "SelectedCombinations";
		public const string GroupsProperty = "Groups";
		public const string ExcludedPhrasesProperty = "ExcludedPhrases";
		public const string IncludedPhrasesProperty = "IncludedPhrases";
		public const string ClusterByProperty = "ClusterBy";
		/// <summary>
		/// Cap on output lines in trial mode; LimitedResults subtracts the number of included
		/// phrases from it.
		/// </summary>
		public const int TrialKeywordLimit = 20;
		public const string FixedGroupsProperty = "FixedGroups";
		public const string AnywhereGroupsProperty = "AnywhereGroups";
		private const string SessionalSelectedCombinationsProperty = "SessionalSelectedCombinations";
		private const string ResultsProperty = "Results";
		public const string LimitedResultsProperty = "LimitedResults";
		private const string GroupedResultsProperty = "GroupedResults";
		public const string FormattedResultsProperty = "FormattedResults";

		private string _comparisonPhrases;
		private bool _makeLowercase;
		private MatchType _matchType;
		private bool _sort;
		/// <summary>
		/// Wrappers that raise ItemAdded and ItemRemoved over an inner list that the matching
		/// private Internal property can swap.
		/// </summary>
		private AutomaticObservableCollection<ICombination> _availableCombinations;
		private AutomaticObservableCollection<ICombination> _selectedCombinations;
		private AutomaticObservableCollection<IGroup> _groups;
		private AutomaticObservableCollection<IPhrase> _excludedPhrases;
		private AutomaticObservableCollection<IPhrase> _includedPhrases;
		private IGroup _clusterBy;

		/// <summary>
		/// Each wrapper starts over an empty ObservableList and gets its handlers here;
		/// PartialClassInitializer.Initialize is called last, once every wrapper exists, and
		/// Initialize below carries its attribute.
		/// </summary>
		public MasterBase()
		{
			_availableCombinations = new AutomaticObservableCollection<ICombination>(new ObservableList<ICombination>());
			_availableCombinations.ItemAdded += AvailableCombinationsItemAdded;
			_availableCombinations.ItemRemoved += AvailableCombinationsItemRemoved;
			_selectedCombinations = new AutomaticObservableCollection<ICombination>(new ObservableList<ICombination>());
			_selectedCombinations.ItemAdded += SelectedCombinationsItemAdded;
			_selectedCombinations.ItemRemoved += SelectedCombinationsItemRemoved;
			_groups = new AutomaticObservableCollection<IGroup>(new ObservableList<IGroup>());
			_groups.ItemAdded += GroupsItemAdded;
			_groups.ItemRemoved += GroupsItemRemoved;
			_excludedPhrases = new AutomaticObservableCollection<IPhrase>(new ObservableList<IPhrase>());
			_excludedPhrases.ItemAdded += ExcludedPhrasesItemAdded;
			_excludedPhrases.ItemRemoved += ExcludedPhrasesItemRemoved;
			_includedPhrases = new AutomaticObservableCollection<IPhrase>(new ObservableList<IPhrase>());
			_includedPhrases.ItemAdded += IncludedPhrasesItemAdded;
			_includedPhrases.ItemRemoved += IncludedPhrasesItemRemoved;
			PartialClassInitializer.Initialize(typeof (MasterBase), this);
		}

		/// <summary>
		/// NosetterCamelcaseUnderscore makes the persistence layer write straight to the backing
		/// field, so loading a record raises no change notice; StringClob stores the text as a
		/// large text column.
		/// </summary>
		[Property(ColumnType = "StringClob", Access = PropertyAccess.NosetterCamelcaseUnderscore)]
		public virtual string ComparisonPhrases
		{
			get
			{
				return _comparisonPhrases;
			}
			set
			{
				// Setters notify only on a real change, so assigning the current value raises
				// nothing.
				if (_comparisonPhrases != value)
				{
					_comparisonPhrases = value;
					NotifyPropertyChanged(ComparisonPhrasesProperty);
				}
			}
		}

		[Property(ColumnType = "Boolean", Access = PropertyAccess.NosetterCamelcaseUnderscore, NotNull = true)]
		public virtual bool MakeLowercase
		{
			get
			{
				return _makeLowercase;
			}
			set
			{
				if (_makeLowercase != value)
				{
					_makeLowercase = value;
					NotifyPropertyChanged(MakeLowercaseProperty);
				}
			}
		}

		[Property(ColumnType = "KeywordBuilder.Data.KeywordBuilderModelEnumStringUserTypeMatchType, KeywordBuilder.Data", Access = PropertyAccess.NosetterCamelcaseUnderscore, NotNull = true)]
		public virtual MatchType MatchType
		{
			get
			{
				return _matchType;
			}
			set
			{
				if (_matchType != value)
				{
					_matchType = value;
					NotifyPropertyChanged(MatchTypeProperty);
				}
			}
		}

		[Property(ColumnType = "Boolean", Access = PropertyAccess.NosetterCamelcaseUnderscore, NotNull = true)]
		public virtual bool Sort
		{
			get
			{
				return _sort;
			}
			set
			{
				if (_sort != value)
				{
					_sort = value;
					NotifyPropertyChanged(SortProperty);
				}
			}
		}

		/// <summary>
		/// Replaces the list under the wrapper without replacing the wrapper, so
		/// AvailableCombinations keeps returning one object with its handlers attached; the
		/// mapping's CustomAccess accessor is paired with this private property.
		/// </summary>
		private IObservableList<ICombination> AvailableCombinationsInternal
		{
			get
			{
				return _availableCombinations.List;
			}
			set
			{
				_availableCombinations.List = value;
			}
		}

		/// <summary>
		/// Inverse = true leaves the AvailableMasterId column to the Combination side, which is why
		/// AvailableCombinationsItemAdded sets item.AvailableMaster; AllDeleteOrphan also deletes
		/// combinations removed from this list.
		/// </summary>
		[HasMany(typeof (Combination), Cascade = ManyRelationCascadeEnum.AllDeleteOrphan, Inverse = true, ColumnKey = "AvailableMasterId", RelationType = RelationType.Bag, CustomAccess = "KeywordBuilder.Data.KeywordBuilderModelInternalPropertyAccessor, KeywordBuilder.Data", CollectionType = typeof (ObservableBagType<ICombination>))]
		public virtual IObservableList<ICombination> AvailableCombinations
		{
			get
			{
				return _availableCombinations;
			}
		}

		private IObservableList<ICombination> SelectedCombinationsInternal
		{
			get
			{
				return _selectedCombinations.List;
			}
			set
			{
				_selectedCombinations.List = value;
			}
		}

		/// <summary>
		/// Maps the same Combination type by SelectedMasterId but with no Cascade, so saving or
		/// deleting the master does not cascade along this collection.
		/// </summary>
		[HasMany(typeof (Combination), Inverse = true, ColumnKey = "SelectedMasterId", RelationType = RelationType.Bag, CustomAccess = "KeywordBuilder.Data.KeywordBuilderModelInternalPropertyAccessor, KeywordBuilder.Data", CollectionType = typeof (ObservableBagType<ICombination>))]
		public virtual IObservableList<ICombination> SelectedCombinations
		{
			get
			{
				return _selectedCombinations;
			}
		}

		private IObservableList<IGroup> GroupsInternal
		{
			get
			{
				return _groups.List;
			}
			set
			{
				_groups.List = value;
			}
		}

		/// <summary>
		/// Same inverse, delete-orphan pattern keyed by MasterId; GroupsItemAdded sets item.Master
		/// so the column gets written.
		/// </summary>
		[HasMany(typeof (Group), Cascade = ManyRelationCascadeEnum.AllDeleteOrphan, Inverse = true, ColumnKey = "MasterId", RelationType = RelationType.Bag, CustomAccess = "KeywordBuilder.Data.KeywordBuilderModelInternalPropertyAccessor, KeywordBuilder.Data", CollectionType = typeof (ObservableBagType<IGroup>))]
		public virtual IObservableList<IGroup> Groups
		{
			get
			{
				return _groups;
			}
		}

		private IObservableList<IPhrase> ExcludedPhrasesInternal
		{
			get
			{
				return _excludedPhrases.List;
			}
			set
			{
				_excludedPhrases.List = value;
			}
		}

		[HasMany(typeof (Phrase), Cascade = ManyRelationCascadeEnum.AllDeleteOrphan, Inverse = true, ColumnKey = "ExcludingMasterId", RelationType = RelationType.Bag, CustomAccess = "KeywordBuilder.Data.KeywordBuilderModelInternalPropertyAccessor, KeywordBuilder.Data", CollectionType = typeof (ObservableBagType<IPhrase>))]
		public virtual IObservableList<IPhrase> ExcludedPhrases
		{
			get
			{
				return _excludedPhrases;
			}
		}

		private IObservableList<IPhrase> IncludedPhrasesInternal
		{
			get
			{
				return _includedPhrases.List;
			}
			set
			{
				_includedPhrases.List = value;
			}
		}

		[HasMany(typeof (Phrase), Cascade = ManyRelationCascadeEnum.AllDeleteOrphan, Inverse = true, ColumnKey = "IncludingMasterId", RelationType = RelationType.Bag, CustomAccess = "KeywordBuilder.Data.KeywordBuilderModelInternalPropertyAccessor, KeywordBuilder.Data", CollectionType = typeof (ObservableBagType<IPhrase>))]
		public virtual IObservableList<IPhrase> IncludedPhrases
		{
			get
			{
				return _includedPhrases;
			}
		}

		/// <summary>
		/// Many-to-one on ClusterById; GroupedResults clusters results by their keyword from this
		/// group.
		/// </summary>
		[BelongsTo("ClusterById", Access = PropertyAccess.NosetterCamelcaseUnderscore, Type = typeof(Group))]
		public virtual IGroup ClusterBy
		{
			get
			{
				return _clusterBy;
			}
			set
			{
				if (_clusterBy != value)
				{
					_clusterBy = value;
					NotifyPropertyChanged(ClusterByProperty);
				}
			}
		}

		/// <summary>
		/// Each handler sets or clears the child's back-reference; the cast needs the runtime
		/// object to be a Master.
		/// </summary>
		void AvailableCombinationsItemAdded(ICombination item)
		{
			item.AvailableMaster = (Master)this;
		}

		void AvailableCombinationsItemRemoved(ICombination item)
		{
			item.AvailableMaster = null;
		}

		void SelectedCombinationsItemAdded(ICombination item)
		{
			item.SelectedMaster = (Master)this;
		}

		void SelectedCombinationsItemRemoved(ICombination item)
		{
			item.SelectedMaster = null;
		}

		void GroupsItemAdded(IGroup item)
		{
			item.Master = (Master)this;
		}

		void GroupsItemRemoved(IGroup item)
		{
			item.Master = null;
		}

		void ExcludedPhrasesItemAdded(IPhrase item)
		{
			item.ExcludingMaster = (Master)this;
		}

		void ExcludedPhrasesItemRemoved(IPhrase item)
		{
			item.ExcludingMaster = null;
		}

		void IncludedPhrasesItemAdded(IPhrase item)
		{
			item.IncludingMaster = (Master)this;
		}

		void IncludedPhrasesItemRemoved(IPhrase item)
		{
			item.IncludingMaster = null;
		}

		/// <summary>
		/// Loads the working selection first, so SessionalSelectedCombinations is set before
		/// Results reads it. Then any change to a Mandatory flag on a fixed or anywhere group
		/// rebuilds the available combinations.
		/// </summary>
		[PartialClassInitializer]
		public void Initialize()
		{
			LoadSelectedCombinations();
			RegisterForNotify((c, k) => UpdateAvailableCombinations(), "AnywhereGroups[].Mandatory", "FixedGroups[].Mandatory");
		}

		/// <summary>
		/// Only groups with keywords take part; FixedGroups and AnywhereGroups split them by the
		/// Anywhere flag, so each such group lands in exactly one of the two.
		/// </summary>
		public IEnumerable<IGroup> GroupsWithKeywords
		{
			get
			{
				return Getter(() => GroupsWithKeywords, () => Groups.Where(g => g.HasKeywords));
			}
		}

		public IEnumerable<IGroup> FixedGroups
		{
			get
			{
				return Getter(() => FixedGroups, () => GroupsWithKeywords.Where(g => !g.Anywhere));
			}
		}

		public IEnumerable<IGroup> AnywhereGroups
		{
			get
			{
				return Getter(() => AnywhereGroups, () => GroupsWithKeywords.Where(g => g.Anywhere));
			}
		}

		void UpdateAvailableCombinations()
		{
			// While Loading is set nothing is rebuilt, so stored combinations and the selection
			// stay as loaded.
			if (Loading)
			{
				return;
			}
			AvailableCombinations.Clear();
			// Folds the fixed groups into the seed with CombineItem, then the anywhere groups with
			// PermuteItem, passing each call the group's Mandatory flag. The Where drops empty
			// group sequences, and each remaining sequence becomes a new Combination.
			AvailableCombinations.AddRange(AnywhereGroups.Aggregate(FixedGroups.Aggregate(Enumerable.Empty<IGroup>().ToEnumerable(), 
					(previousCombinations, group) => previousCombinations.CombineItem(group, group.Mandatory)),
					(previousCombinations, group) => previousCombinations.PermuteItem(group, group.Mandatory)).
					Where(combination => combination.Any()).
					Select(combination => new Combination(combination)).Cast<ICombination>());
			// The working selection is reset to every available combination, discarding any
			// unsaved choice; the persisted SelectedCombinations is untouched until
			// SaveSelectedCombinations.
			ObservableList<ICombination> sessionalSelectedCombinations = new ObservableList<ICombination>();
			sessionalSelectedCombinations.AddRange(AvailableCombinations);
			SessionalSelectedCombinations = sessionalSelectedCombinations;
			NotifyPropertyChanged(AvailableCombinationsProperty);
			NotifyPropertyChanged(SessionalSelectedCombinationsProperty);
		}

		/// <summary>
		/// The unsaved working selection; it has no mapping attribute, so it is not stored.
		/// </summary>
		public IObservableList<ICombination> SessionalSelectedCombinations { get; set; }

		public void SaveSelectedCombinations()
		{
			// Clearing first makes the persisted selection an exact copy of the working one rather
			// than a union.
			SelectedCombinations.Clear();
			SelectedCombinations.AddRange(SessionalSelectedCombinations);
		}

		public void LoadSelectedCombinations()
		{
			// A new list is built from SelectedCombinations, so edits to the working selection
			// leave the persisted one alone until saved.
			SessionalSelectedCombinations = new ObservableList<ICombination>(SelectedCombinations);
			NotifyPropertyChanged(SessionalSelectedCombinationsProperty);
		}

		public IEnumerable<IEnumerable<IKeyword>> Results
		{
			get
			{
				// Keeps each result of each selected combination unless an excluded phrase's
				// Normalized value equals its keyword values joined by single spaces and
				// lowercased, with null or empty values skipped; for example, Red, empty and Shoes
				// give "red shoes".
				return SessionalSelectedCombinations.SelectMany(c => c.Results).Where(keywords => !ExcludedPhrases.Select(p => p.Normalized).Contains(keywords.Select(k => k.Value).WhereNotNullOrEmpty().StringJoin(" ").ToLowerInvariant()));
			}
		}

		public IEnumerable<IEnumerable<IKeyword>> LimitedResults
		{
			get
			{
				// Recomputed when any group keyword value or the working selection changes.
				RegisterForNotify(LimitedResultsProperty, "Groups[].Keywords[].Value", "SessionalSelectedCombinations[]");
				// In trial mode the count is TrialKeywordLimit minus the included phrases, floored
				// at zero: 5 included phrases leave 15 results, and 25 leave none.
				return Results.Conditionally(RegistrationHandler.Instance.IsTrial, groupedResults => groupedResults.Take(TrialKeywordLimit - Math.Min(IncludedPhrases.Count, TrialKeywordLimit)));
			}
		}

		IEnumerable<IEnumerable<string>> GroupedResults
		{
			get
			{
				RegisterForNotify(GroupedResultsProperty, LimitedResultsProperty, ClusterByProperty);
				// Results are grouped by their keyword from the ClusterBy group; each result may
				// hold at most one such keyword, or SingleOrDefault throws, and results with none
				// share the null key. Each result then becomes its non-empty keyword values joined
				// by spaces.
				return LimitedResults.GroupBy(r => r.SingleOrDefault(k => k.Group == ClusterBy)).Select(group => group.Select(keywords => keywords.Select(k => k.Value).WhereNotNullOrEmpty().StringJoin(" ")));
			}
		}

		public string FormattedResults
		{
			get
			{
				RegisterForNotify(FormattedResultsProperty, "GroupedResults[][]", SortProperty, MakeLowercaseProperty, MatchTypeProperty, "IncludedPhrases[].Value" , "ExcludedPhrases[].Value");
				// Within each cluster, entries are sorted when Sort is set, then wrapped by match
				// type; the clusters are joined with Environment.NewLine, and included phrases,
				// also wrapped, follow after another Environment.NewLine. MakeLowercase applies
				// after wrapping, so Exact turns "Red Shoes" into "[red shoes]".
				return GroupedResults.Select(group => Sort ? group.OrderBy(s => s) : group).Select(group => group.Select(k => FormatByMatchType(k))).ListJoin(Environment.NewLine).Conditionally(IncludedPhrases.Any(), lines => lines.ConcatItem(Environment.NewLine).Concat(IncludedPhrases.Select(p => FormatByMatchType(p.Value)))).Select(r => MakeLowercase && r != null ? r.ToLowerInvariant() : r).StringJoin(Environment.NewLine);
			}
		}

		/// <summary>
		/// The keyword list as output, without match-type marks: the results of every cluster,
		/// then the included phrases, lowercased for comparing.
		/// </summary>
		IEnumerable<string> LowercaseMergedResults
		{
			get
			{
				// Reads GroupedResults, so it follows the trial limit and exclusions but ignores
				// Sort and MakeLowercase; lowercasing here makes the comparison case-blind.
				return GroupedResults.SelectMany(group => group).Concat(IncludedPhrases.Select(p => p.Value)).WhereNotNullOrEmpty().Select(r => r.ToLowerInvariant());
			}
		}

		public IEnumerable<ComparisonResult> ComparisonResults
		{
			get
			{
				if (string.IsNullOrEmpty(ComparisonPhrases))
				{
					// With no comparison text the result is an empty list, not null.
					return new List<ComparisonResult>();
				}
				// Only Environment.NewLine separates lines, so on Windows text holding a bare \n
				// stays one line.
				string[] phrases = ComparisonPhrases.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
				// Each trimmed, lowercased line counts the output entries it matches. In Phrase
				// mode an entry counts if it equals the line or appears in it on space boundaries:
				// "buy red shoes now" matches "red shoes" through the middle test but not "red
				// sho". Other modes need exact equality.
				IEnumerable<ComparisonResult> comparisonResults = phrases.Select(line => line.Trim().ToLowerInvariant()).WhereNotNullOrEmpty().Select(phrase => new ComparisonResult(phrase, LowercaseMergedResults.Count(r => MatchType == MatchType.Phrase ? phrase == r || phrase.StartsWith(r + " ") || phrase.EndsWith(" " + r) || phrase.Contains(" " + r + " ") : r == phrase)));
				// ToList fixes the counts as of this read.
				return comparisonResults.ToList();
			}
		}

		public void UpdateComparisonResults()
		{
			// Broad is refused with an exception; for other modes only the change notice is
			// raised, so bindings read ComparisonResults again.
			if (MatchType == MatchType.Broad)
			{
				throw new Exception("Sorry, I don't know how to compare against broad matches.");
			}
			NotifyPropertyChanged("ComparisonResults");
		}

		string FormatByMatchType(string before)
		{
			// Broad leaves the text bare, Phrase wraps it in double quotes and Exact in square
			// brackets; any other value throws.
			switch (MatchType)
			{
				case MatchType.Broad:
					return before;
				case MatchType.Phrase:
					return '"' + before + '"';
				case MatchType.Exact:
					return '[' + before + ']';
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
