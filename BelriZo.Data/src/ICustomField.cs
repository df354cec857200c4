/*
 * Base contract for a named custom field whose Value is stored as a byte array.
 * ICustomApplicationField and ICustomUserField extend it, each adding a link to a credential.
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
	public interface ICustomField : IModellerRecordBase, Pleasant.Users.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged {
		Guid Id { get; set; }
		RecordState RecordState { get; set; }
		int RecordVersion { get; set; }
		string Name { get; set; }
		byte[] Value { get; set; }
	}
}
