/*
 * Role contract that joins the Pleasant.Users role with this model. It holds assigned permissions,
 * credentials, credential groups and users, and sits in a hierarchy of parent and child roles.
 * Permission checks accept either a permission object or its string identifier.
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
	public interface IRole : IModellerRecordBase, Pleasant.Users.IRole, Pleasant.Users.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged, ICredentialHolder {
		Guid Id { get; set; }
		RecordState RecordState { get; set; }
		int RecordVersion { get; set; }
		string Name { get; set; }
		IObservableList<IAssignedPermission> AssignedPermissions { get; }
		IObservableList<ICredential> Credentials { get; }
		IObservableList<ICredentialGroup> CredentialGroups { get; }
		/// <summary>
		/// ParentRoles is a list, so a role can have several parents and the hierarchy can be a
		/// graph rather than a strict tree.
		/// </summary>
		IObservableList<IRole> ParentRoles { get; }
		IObservableList<IRole> ChildRoles { get; }
		IObservableList<IUser> Users { get; }
		bool ContainsSubRoleRecursive(Guid subRoleId);
		bool HasPermission(Pleasant.Users.IPermission permission);
		bool HasPermission(string permissionIdentifier);
	}
}
