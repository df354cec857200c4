/*
 * Declares a user directory record. It holds connection settings (host, port, connection type,
 * SSL, schema, bind user name and password), an auth type, import and password-change switches,
 * and sync settings for fields and groups. The users, roles and reset users tied to the directory
 * are exposed as observable lists.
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
	public interface IUserDirectory : IModellerRecordBase, Pleasant.Processing.IModellerRecordBase, Pleasant.Templating.IModellerRecordBase, Pleasant.VirtualFileSystem.IModellerRecordBase, BeltaTor.Model.IUserDirectory, BeltaTor.Model.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged
	{
		Guid Id { get; set; }
		DateTimeOffset? RecordCreatedAt { get; set; }
		DateTimeOffset? RecordModifiedAt { get; set; }
		int RecordVersion { get; set; }
		string Alias { get; set; }
		bool AllowDefaultCredentials { get; set; }
		bool AllowPasswordChanges { get; set; }
		DirectoryAuthType AuthType { get; set; }
		bool AutoImport { get; set; }
		string ConnectionType { get; set; }
		string Host { get; set; }
		string Name { get; set; }
		/// <summary>
		/// The password is held as a byte array rather than a string, and this interface does not
		/// say how those bytes are encoded.
		/// </summary>
		byte[] Password { get; set; }
		/// <summary>
		/// Port is a plain int, and this interface places no range on it.
		/// </summary>
		int Port { get; set; }
		string Schema { get; set; }
		/// <summary>
		/// SyncFields and SyncGroups both use DirectorySyncStatus, so fields and groups each carry
		/// their own status value.
		/// </summary>
		DirectorySyncStatus SyncFields { get; set; }
		DirectorySyncStatus SyncGroups { get; set; }
		string Username { get; set; }
		bool UseSSL { get; set; }
		IObservableList<IResetUser> ResetUsers { get; }
		IObservableList<IRole> Roles { get; }
		/// <summary>
		/// Users is the directory's side of its link with users; IUser exposes the matching
		/// Directory member.
		/// </summary>
		IObservableList<IUser> Users { get; }
	}
}
