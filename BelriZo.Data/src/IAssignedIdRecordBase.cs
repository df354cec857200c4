/*
 * Contract for records with a settable Guid Id, a record state and a version number, which raise
 * property-change notifications.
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
	public interface IAssignedIdRecordBase : System.ComponentModel.INotifyPropertyChanged {
		Guid Id { get; set; }
		RecordState RecordState { get; set; }
		int RecordVersion { get; set; }
	}
}
