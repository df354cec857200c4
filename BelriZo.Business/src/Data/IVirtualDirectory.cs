/*
 * Declares a directory node in a virtual file tree. It holds the shared identity fields, a name,
 * child directories and files as observable lists, and a parent link with a Set method taking
 * SetOptions.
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
	public interface IVirtualDirectory : IModellerRecordBase, BeltaTor.Model.IModellerRecordBase, Pleasant.Processing.IModellerRecordBase, Pleasant.Templating.IModellerRecordBase, Pleasant.VirtualFileSystem.IVirtualDirectory, Pleasant.VirtualFileSystem.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged
	{
		Guid Id { get; set; }
		DateTimeOffset? RecordCreatedAt { get; set; }
		DateTimeOffset? RecordModifiedAt { get; set; }
		int RecordVersion { get; set; }
		string Name { get; set; }
		IObservableList<IVirtualDirectory> Children { get; }
		IObservableList<IVirtualFile> Files { get; }
		/// <summary>
		/// Parent hides the file-system library's member, so the link is typed as this layer's
		/// IVirtualDirectory. It is the upward counterpart of Children.
		/// </summary>
		new IVirtualDirectory Parent { get; set; }

		void SetParent(IVirtualDirectory value, SetOptions options);
	}
}
