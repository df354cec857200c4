/*
 * User contract joining the Pleasant.Users user with this model. It carries a full name, username
 * and password string, the roles assigned directly to it, and the credentials and groups it holds
 * through ICredentialHolder.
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
	public interface IUser : IModellerRecordBase, Pleasant.Users.IUser, Pleasant.Users.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged, ICredentialHolder {
		Guid Id { get; set; }
		RecordState RecordState { get; set; }
		int RecordVersion { get; set; }
		string FullName { get; set; }
		string Password { get; set; }
		string Username { get; set; }
		IObservableList<IRole> DirectRoles { get; }
		IObservableList<ICredential> Credentials { get; }
		IObservableList<ICredentialGroup> CredentialGroups { get; }
	}
}
