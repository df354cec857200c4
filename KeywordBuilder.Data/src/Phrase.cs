/*
 * Maps the phrase record for Castle ActiveRecord, and PhraseBase casts itself to this type.
 */
namespace KeywordBuilder.Data {
	using Pleasant;
	using MelveTec;
	using SelviTia.Support;
	using SelviTia.Support.Helpers;
	
	
	[Castle.ActiveRecord.ActiveRecordAttribute(null)]
	public class Phrase : PhraseBase {
	}
}
