/*
 * Declares a file in the virtual file tree. It holds a name, a MIME type, a length, creation and
 * modification dates, and its metadata entries as an observable list. It also links to the
 * directory that holds it and to a separate data record that carries the bytes.
 */
using System;
using System.IO;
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
	public interface IVirtualFile : IModellerRecordBase, BeltaTor.Model.IModellerRecordBase, Pleasant.Processing.IModellerRecordBase, Pleasant.Templating.IModellerRecordBase, Pleasant.VirtualFileSystem.IVirtualFile, Pleasant.VirtualFileSystem.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged
	{
		Guid Id { get; set; }
		DateTimeOffset? RecordCreatedAt { get; set; }
		DateTimeOffset? RecordModifiedAt { get; set; }
		int RecordVersion { get; set; }
		/// <summary>
		/// The attribute modification date is a separate field from ModificationDate, so each date
		/// is stored on its own.
		/// </summary>
		DateTimeOffset AttributeModificationDate { get; set; }
		DateTimeOffset CreationDate { get; set; }
		/// <summary>
		/// Length is a long, so it can record sizes above the int limit of 2,147,483,647 bytes.
		/// </summary>
		long Length { get; set; }
		string MimeType { get; set; }
		DateTimeOffset ModificationDate { get; set; }
		string Name { get; set; }
		IObservableList<IVirtualFileMetadata> Metadata { get; }
		new IVirtualDirectory Directory { get; set; }
		/// <summary>
		/// The content lives in a separate IVirtualFileData record rather than on this one. SetData
		/// and SetDirectory set these links with options.
		/// </summary>
		new IVirtualFileData Data { get; set; }

		void SetDirectory(IVirtualDirectory value, SetOptions options);
		void SetData(IVirtualFileData value, SetOptions options);
	}
}
