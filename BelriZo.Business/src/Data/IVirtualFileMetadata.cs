/*
 * Declares one metadata entry of a virtual file. It holds an identifier, an object serialized to a
 * string together with its System.Type, and a link back to the file.
 */
using System;
using System.IO;
using System.Linq.Expressions;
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
	public interface IVirtualFileMetadata : IModellerRecordBase, BeltaTor.Model.IModellerRecordBase, Pleasant.Processing.IModellerRecordBase, Pleasant.Templating.IModellerRecordBase, Pleasant.VirtualFileSystem.IVirtualFileMetadata, Pleasant.VirtualFileSystem.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged
	{
		Guid Id { get; set; }
		DateTimeOffset? RecordCreatedAt { get; set; }
		DateTimeOffset? RecordModifiedAt { get; set; }
		int RecordVersion { get; set; }
		string Identifier { get; set; }
		string SerializedObject { get; set; }
		/// <summary>
		/// Type is stored beside SerializedObject so that the string can be read back as that type;
		/// this interface fixes no serialization format.
		/// </summary>
		Type Type { get; set; }

		/// <summary>
		/// File hides the library member and retypes it as the data-layer IVirtualFile; SetFile
		/// sets it with options.
		/// </summary>
		new IVirtualFile File { get; set; }

		void SetFile(IVirtualFile value, SetOptions options);
	}
}
