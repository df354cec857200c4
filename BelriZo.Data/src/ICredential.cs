/*
 * Contract for a stored credential: name, username, URL, notes, created, modified and expiry
 * times, a Deleted flag, two kinds of custom fields, the owning group, and the users and roles
 * tied to it.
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
	public interface ICredential : IAssignedIdRecordBase, System.ComponentModel.INotifyPropertyChanged {
		Guid Id { get; set; }
		RecordState RecordState { get; set; }
		int RecordVersion { get; set; }
		System.DateTimeOffset Created { get; set; }
		bool Deleted { get; set; }
		Nullable<System.DateTimeOffset> Expires { get; set; }
		System.DateTimeOffset Modified { get; set; }
		string Name { get; set; }
		string Notes { get; set; }
		/// <summary>
		/// The password is held here as bytes, while PlainTextPassword below exposes it as a
		/// string. How the two convert is left to the implementing class.
		/// </summary>
		byte[] Password { get; set; }
		string Url { get; set; }
		string Username { get; set; }
		/// <summary>
		/// These lists are get-only, so membership is changed through the list itself and never by
		/// replacing it.
		/// </summary>
		IObservableList<ICustomApplicationField> CustomApplicationFields { get; }
		IObservableList<ICustomUserField> CustomUserFields { get; }
		ICredentialGroup CredentialGroup { get; set; }
		IObservableList<IUser> Users { get; }
		IObservableList<IRole> Roles { get; }
		string PlainTextPassword { get; set; }
		bool UserHasAccess(IUser user);
	}
}
