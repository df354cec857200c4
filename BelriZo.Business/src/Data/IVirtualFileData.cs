/*
 * Declares the record that holds a virtual file's content as one byte array, alongside the shared
 * identity and version fields.
 */
using System;
using Pleasant.Core;
using BeltaTor.Model;
using Pleasant.Logging;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using MelveTec;
using BeltaTor;
using Pleasant.Processing;

namespace BelriZo.Business.Data
{
	public interface IVirtualFileData : IModellerRecordBase, BeltaTor.Model.IModellerRecordBase, Pleasant.Processing.IModellerRecordBase, Pleasant.Templating.IModellerRecordBase, Pleasant.VirtualFileSystem.IVirtualFileData, Pleasant.VirtualFileSystem.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged
	{
		Guid Id { get; set; }
		DateTimeOffset? RecordCreatedAt { get; set; }
		DateTimeOffset? RecordModifiedAt { get; set; }
		int RecordVersion { get; set; }
		/// <summary>
		/// The whole content sits in a single array, so its size is bounded by what one .NET array
		/// can hold, even though IVirtualFile.Length is a long.
		/// </summary>
		byte[] Data { get; set; }
	}
}
