/*
 * Declares one content part of a template. It holds the shared identity and version fields, the
 * content text, a string-coded content type and a link to its template, and it raises
 * property-change events.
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
	public interface ITemplateContent : IModellerRecordBase, BeltaTor.Model.IModellerRecordBase, Pleasant.Processing.IModellerRecordBase, Pleasant.VirtualFileSystem.IModellerRecordBase, Pleasant.Templating.ITemplateContent, Pleasant.Templating.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged
	{
		Guid Id { get; set; }
		DateTimeOffset? RecordCreatedAt { get; set; }
		DateTimeOffset? RecordModifiedAt { get; set; }
		int RecordVersion { get; set; }
		string Content { get; set; }
		string ContentTypeString { get; set; }
		/// <summary>
		/// The new modifier hides the inherited templating Template member, so this layer sees the
		/// link as the data-layer ITemplate type.
		/// </summary>
		new ITemplate Template { get; set; }

		/// <summary>
		/// SetTemplate is the form of the Template setter that also takes SetOptions; the plain
		/// property setter takes no options.
		/// </summary>
		void SetTemplate(ITemplate value, SetOptions options);
	}
}
