/*
 * Declares the master record, which owns groups, two combination lists, included and excluded
 * phrase lists, match settings and two result views. The three void methods are tagged as mutators
 * that always raise property-change notifications.
 */
namespace KeywordBuilder.Data {
	using System.Collections;
	using System.Collections.Generic;
	using Pleasant;
	using MelveTec;
	using SelviTia.Support;
	using SelviTia.Support.Helpers;
	using SelviTia.Support.Wpf;
	
	
	[ModellerDataStructureAttribute()]
	public interface IMaster : IModellerRecordBase {
		
		string ComparisonPhrases {
			get;
			set;
		}
		
		bool MakeLowercase {
			get;
			set;
		}
		
		MatchType MatchType {
			get;
			set;
		}
		
		bool Sort {
			get;
			set;
		}
		
		IObservableList<ICombination> AvailableCombinations {
			get;
		}
		
		IObservableList<ICombination> SelectedCombinations {
			get;
		}
		
		IObservableList<IGroup> Groups {
			get;
		}
		
		/// <summary>
		/// PhraseBase keeps these two lists in step from the phrase side, adding or removing itself
		/// when its ExcludingMaster or IncludingMaster changes.
		/// </summary>
		IObservableList<IPhrase> ExcludedPhrases {
			get;
		}
		
		IObservableList<IPhrase> IncludedPhrases {
			get;
		}
		
		IGroup ClusterBy {
			get;
			set;
		}
		
		[MutatorMethod(NotifyPropertyChangedValue=SelviTia.Support.NotifyPropertyChangedValue.Always)]
		void SaveSelectedCombinations();
		
		[MutatorMethod(NotifyPropertyChangedValue=SelviTia.Support.NotifyPropertyChangedValue.Always)]
		void LoadSelectedCombinations();
		
		[MutatorMethod(NotifyPropertyChangedValue=SelviTia.Support.NotifyPropertyChangedValue.Always)]
		void UpdateComparisonResults();

		IEnumerable<IEnumerable<IKeyword>> Results {
			get;
		}
		
		IEnumerable<IEnumerable<IKeyword>> LimitedResults {
			get;
		}
	}
}
