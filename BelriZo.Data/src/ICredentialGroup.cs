/*
 * Contract for a credential group that nests into a tree through Parent and Children and is tied
 * to users and roles. Beyond the shared record fields, it adds operations to grant access, revoke
 * access recursively and check access.
 */
using System;
using System.Windows;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Queries;
using NHibernate.Criterion;
using MelveTec;
using Pleasant.Users;

namespace BelriZo.Data {
	public interface ICredentialGroup : IAssignedIdRecordBase, System.ComponentModel.INotifyPropertyChanged {
		Guid Id { get; set; }
		RecordState RecordState { get; set; }
		int RecordVersion { get; set; }
		bool Deleted { get; set; }
		string Name { get; set; }
		IObservableList<ICredential> Credentials { get; }
		/// <summary>
		/// Get-only, so child groups are added or removed through this list rather than by
		/// assigning a new one.
		/// </summary>
		IObservableList<ICredentialGroup> Children { get; }
		ICredentialGroup Parent { get; set; }
		IObservableList<IUser> Users { get; }
		IObservableList<IRole> Roles { get; }
		void GrantUserAccess(IUser user);
		void RecursivelyRevokeAccess(IUser user);
		bool UserHasAccess(IUser user);
		bool IsRoot { get; }
	}
}
