/*
 * Shared view of anything that holds credentials and credential groups. IRole and IUser both
 * extend it, so code can read either one's holdings the same way.
 */
using System.Windows;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Queries;
using NHibernate.Criterion;
using MelveTec;
using Pleasant.Users;

namespace BelriZo.Data {
	public interface ICredentialHolder {
		IObservableList<ICredential> Credentials { get; }
		IObservableList<ICredentialGroup> CredentialGroups { get; }
	}
}
