using System;
using Pleasant.Core;
using MelveTec.Reading;
using BeltaTor.Model;
using BeltaTor.Model.Absolute;
using Pleasant.Localization;
using Pleasant.Logging;
using Pleasant.Parsing;
using Pleasant.Templating;
using Pleasant.Templating.Json;
using Pleasant.Validation;
using Pleasant.VirtualFileSystem;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using MelveTec;
using BeltaTor;
using Pleasant.Processing;

namespace BelriZo.Business.Data
{
	/// <summary>
	/// Holds the raw bytes of one file.
	/// </summary>
	public interface IVirtualFileData : IModellerRecordBase, BeltaTor.Model.IModellerRecordBase, Pleasant.Processing.IModellerRecordBase, Pleasant.Templating.IModellerRecordBase, Pleasant.VirtualFileSystem.IVirtualFileData, Pleasant.VirtualFileSystem.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged
	{
		Guid Id { get; set; }
		DateTimeOffset? RecordCreatedAt { get; set; }
		DateTimeOffset? RecordModifiedAt { get; set; }
		int RecordVersion { get; set; }
		/// <summary>
		/// The whole content is kept in memory as a single array.
		/// </summary>
		byte[] Data { get; set; }
	}
}
