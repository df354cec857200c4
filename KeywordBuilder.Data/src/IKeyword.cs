/*
 * Declares a keyword record holding a string Value and a reference to its group.
 */
namespace KeywordBuilder.Data {
	using Pleasant;
	using MelveTec;
	using SelviTia.Support;
	using SelviTia.Support.Helpers;
	using SelviTia.Support.Wpf;
	
	
	[ModellerDataStructureAttribute()]
	public interface IKeyword : IModellerRecordBase {
		
		string Value {
			get;
			set;
		}
		
		IGroup Group {
			get;
			set;
		}
	}
}
