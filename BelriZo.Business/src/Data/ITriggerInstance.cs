/*
 * Declares a trigger record for the processing library. It holds the shared identity and version
 * fields, an enabled switch, execution history kept as one string, the last completion time, a
 * name and the processors it owns as an observable list.
 */
using BelriZo.Business.Security;
using System;
using System.Linq.Expressions;
using CommonServiceLocator;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using BelriZo.Business.Reports.AccessReport;
using Pleasant.Core;
using BeltaTor;
using BeltaTor.DirectoryServices;
using BeltaTor.Model;
using Pleasant.Logging;
using Pleasant.Processing;
using Pleasant.Templating;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using MelveTec;
using Pleasant.VirtualFileSystem;

namespace BelriZo.Business.Data
{
	public interface ITriggerInstance : IModellerRecordBase, BeltaTor.Model.IModellerRecordBase, Pleasant.Templating.IModellerRecordBase, Pleasant.VirtualFileSystem.IModellerRecordBase, Pleasant.Processing.ITriggerInstance, Pleasant.Processing.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged
	{
		Guid Id { get; set; }
		DateTimeOffset? RecordCreatedAt { get; set; }
		DateTimeOffset? RecordModifiedAt { get; set; }
		int RecordVersion { get; set; }
		bool Enabled { get; set; }
		/// <summary>
		/// ExecutionHistoryData is a single string, so the history is stored in serialized form,
		/// and this interface fixes no format for it.
		/// </summary>
		string ExecutionHistoryData { get; set; }
		/// <summary>
		/// The completion time is nullable, so a trigger can have none recorded.
		/// </summary>
		DateTimeOffset? LastCompletedDate { get; set; }
		string Name { get; set; }
		IObservableList<IProcessorInstance> Processors { get; }
	}
}
