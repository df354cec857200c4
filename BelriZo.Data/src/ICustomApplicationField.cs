/*
 * Custom field on a credential. It specialises ICustomField with a link back to its ICredential
 * and appears in that credential's CustomApplicationFields list.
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
	public interface ICustomApplicationField : ICustomField, IModellerRecordBase, Pleasant.Users.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged {
		string Name { get; set; }
		byte[] Value { get; set; }
		Guid Id { get; set; }
		RecordState RecordState { get; set; }
		int RecordVersion { get; set; }
		ICredential Credential { get; set; }
	}
}
