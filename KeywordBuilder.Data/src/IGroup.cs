/*
 * Declares the persisted group record with two flags, an observable keyword list and an owning
 * master. Name and HasKeywords are read-only values that their attributes tie to named compute
 * callbacks.
 */
namespace KeywordBuilder.Data {
	using Pleasant;
	using MelveTec;
	using SelviTia.Support;
	using SelviTia.Support.Helpers;
	using SelviTia.Support.Wpf;
	
	
	[ModellerDataStructureAttribute()]
	public interface IGroup : IModellerRecordBase {
		
		bool Anywhere {
			get;
			set;
		}
		
		bool Mandatory {
			get;
			set;
		}
		
		IObservableList<IKeyword> Keywords {
			get;
		}
		
		IMaster Master {
			get;
			set;
		}
		
		[ModellerModifierPropertyCallbackAttribute("ComputeGroupNameCallback", "Name", "Anywhere", "Mandatory")]
		string Name {
			get;
		}

		/// <summary>
		/// HasKeywords depends on the keyword list and on each keyword's Value, and it carries the
		/// Redundant load type.
		/// </summary>
		[ModellerModifierPropertyCallbackAttribute("ComputeGroupHasKeywordsCallback", SelviTia.Support.DependentPropertyLoadType.Redundant, "HasKeywords", "Keywords", "Keywords.Value")]
		bool HasKeywords
		{
			get;
		}
	}
}
