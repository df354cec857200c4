/*
 * Declares a phrase record with a text Value, optional excluding and including masters, and a
 * read-only Normalized form.
 */
namespace KeywordBuilder.Data {
	using Pleasant;
	using MelveTec;
	using SelviTia.Support;
	using SelviTia.Support.Helpers;
	using SelviTia.Support.Wpf;
	
	
	[ModellerDataStructureAttribute()]
	public interface IPhrase : IModellerRecordBase {
		
		string Value {
			get;
			set;
		}
		
		IMaster ExcludingMaster {
			get;
			set;
		}
		
		IMaster IncludingMaster {
			get;
			set;
		}
		
		/// <summary>
		/// The attribute recomputes Normalized through ComputeNormalized when Value changes.
		/// </summary>
		[ModellerModifierPropertyCallbackAttribute("ComputeNormalized", "Normalized", "Value")]
		string Normalized {
			get;
		}
	}
}
