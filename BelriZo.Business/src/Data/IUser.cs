/*
 * Declares the user record, which ties identity, access, policy and notification data together.
 * Besides the shared identity and version fields and the contact strings, it exposes observable
 * lists of access rows, config rules, private credential groups, proxy and reset data, revision
 * history, roles and notifications. It also has single links to a directory, a direct policy, an
 * access token and account info. Several links are redeclared with new so that this layer sees its
 * own interface types, and three of them have Set methods that take SetOptions.
 */
using BelriZo.Business.Security;
using System;
using System.Collections.Generic;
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
	public interface IUser : IModellerRecordBase, Pleasant.Processing.IModellerRecordBase, Pleasant.Templating.IModellerRecordBase, Pleasant.VirtualFileSystem.IModellerRecordBase, BeltaTor.Model.IUser, BeltaTor.Model.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged, ICredentialHolder, IAuditNamed, IFindableUser
	{
		Guid Id { get; set; }
		DateTimeOffset? RecordCreatedAt { get; set; }
		DateTimeOffset? RecordModifiedAt { get; set; }
		int RecordVersion { get; set; }
		string DisplayName { get; set; }
		string Email { get; set; }
		string Phone { get; set; }
		string UserName { get; set; }
		IObservableList<IAccessRow> AccessRows { get; }
		IObservableList<IConfigRule> ConfigRules { get; }
		IObservableList<ICredentialGroup> PrivateCredentialGroups { get; }
		IObservableList<IProxyData> ProxyDatas { get; }
		IObservableList<IProxySessionRecord> ProxySessionRecords { get; }
		IObservableList<IResetData> ResetDatas { get; }
		IObservableList<IRevisionHistory> RevisionHistories { get; }
		/// <summary>
		/// The new modifier hides the inherited token member and retypes it as this layer's
		/// ICredentialAccessToken; SetCredentialAccessToken below is its setter with options.
		/// </summary>
		new ICredentialAccessToken CredentialAccessToken { get; set; }

		new IUserDirectory Directory { get; set; }
		new IUserPolicy DirectPolicy { get; set; }
		IObservableList<IRole> DirectRoles { get; }
		IObservableList<INotification> SubscribedNotifications { get; }
		IObservableList<INotification> TriggeredNotifications { get; }
		IObservableList<IRequireComment> TriggeredRequireComments { get; }

		/// <summary>
		/// Info carries the sign-in and lockout state declared in IUserInfo, retyped here from the
		/// inherited member.
		/// </summary>
		new IUserInfo Info { get; set; }

		void SetCredentialAccessToken(ICredentialAccessToken value, SetOptions options);
		void SetDirectory(IUserDirectory value, SetOptions options);
		void SetDirectPolicy(IUserPolicy value, SetOptions options);

		/// <summary>
		/// These two members return List rather than IObservableList, so changes made to the
		/// returned lists raise no collection-change events.
		/// </summary>
		List<ICredential> Credentials { get; }
		List<ICredentialGroup> CredentialGroups { get; }

		/// <summary>
		/// The two counts are separate read-only ints and are not declared as the Count of the
		/// lists above.
		/// </summary>
		int VisibleCredentialsCount { get; }

		int VisibleCredentialGroupsCount { get; }

		/// <summary>
		/// FirstMatchingConfig takes a client string and returns one IClientConfig.
		/// FirstMatchingConfigRule takes no argument, and GetAppliedUserPolicy needs an identity
		/// configuration to return an IUserPolicy.
		/// </summary>
		IClientConfig FirstMatchingConfig(string client);
		IUserPolicy GetAppliedUserPolicy(IIdentityConfiguration iic);
		IConfigRule FirstMatchingConfigRule();
	}
}
