/*
 * Declares the data-layer template record. It carries the identity and version fields that every
 * record here shares, an active switch, string-coded data and layout types, a name and an
 * observable list of content parts. It extends the templating library's template contract, several
 * record-base interfaces and property-change notification, so one object can serve each of those
 * layers.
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
	public interface ITemplate : IModellerRecordBase, BeltaTor.Model.IModellerRecordBase, Pleasant.Processing.IModellerRecordBase, Pleasant.VirtualFileSystem.IModellerRecordBase, Pleasant.Templating.ITemplate, Pleasant.Templating.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged
	{
		Guid Id { get; set; }
		DateTimeOffset? RecordCreatedAt { get; set; }
		DateTimeOffset? RecordModifiedAt { get; set; }
		int RecordVersion { get; set; }
		bool Active { get; set; }
		string DataTypeString { get; set; }
		string LayoutTypeString { get; set; }
		string Name { get; set; }
		/// <summary>
		/// Parts is get-only, so callers change the list's contents rather than replace the list.
		/// The other side of this link is the Template member of ITemplateContent.
		/// </summary>
		IObservableList<ITemplateContent> Parts { get; }
	}
}
