/*
 * Describes one stored footprint record: request and referrer URLs with read-only Uri views,
 * browser, IP, cookie id, status code, elapsed time, timestamp and exception text, plus the base
 * record fields redeclared from IModellerRecordBase.
 */
namespace Pleasant.Web.VisitorTracker {
	using System;
	using System.ComponentModel;
	using MelveTec;
	public interface IFootPrint : IModellerRecordBase, INotifyPropertyChanged {
		Uri Uri { get; }
		Uri ReferrerUri { get; }
		Guid Id { get; set; }
		DateTimeOffset? RecordCreatedAt { get; set; }
		DateTimeOffset? RecordModifiedAt { get; set; }
		int RecordVersion { get; set; }
		string Browser { get; set; }
		Guid? CookieId { get; set; }
		string Data { get; set; }
		string Exception { get; set; }
		string FilterType { get; set; }
		string Ip { get; set; }
		string ReferrerUrl { get; set; }
		short? StatusCode { get; set; }
		TimeSpan? TimeElapsed { get; set; }
		DateTimeOffset? TimeStamp { get; set; }
		string Url { get; set; }
	}
}
