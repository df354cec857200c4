/*
 * Record holding one string MasterKey alongside the shared id, state and version fields. It
 * references no other model interface.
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
	public interface IMasterKey : IModellerRecordBase, Pleasant.Users.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged {
		Guid Id { get; set; }
		RecordState RecordState { get; set; }
		int RecordVersion { get; set; }
		string MasterKey { get; set; }
	}
}
