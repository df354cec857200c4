/*
 * Same shape as ICustomApplicationField: a named byte-array field tied to one ICredential. It is
 * listed in that credential's CustomUserFields rather than its CustomApplicationFields.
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
	public interface ICustomUserField : ICustomField, IModellerRecordBase, Pleasant.Users.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged {
		string Name { get; set; }
		byte[] Value { get; set; }
		Guid Id { get; set; }
		RecordState RecordState { get; set; }
		int RecordVersion { get; set; }
		ICredential Credential { get; set; }
	}
}
