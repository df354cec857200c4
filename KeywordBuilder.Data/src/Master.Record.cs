/*
 * Maps the master record for Castle ActiveRecord and inherits every member from MasterBase.
 */
namespace KeywordBuilder.Data {
	using Pleasant;
	using MelveTec;
	using SelviTia.Support;
	using SelviTia.Support.Helpers;
	
	
	[Castle.ActiveRecord.ActiveRecordAttribute(null)]
	public class Master : MasterBase {
	}
}
