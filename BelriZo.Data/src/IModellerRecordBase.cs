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
	/// <summary>
	/// Merges the Pleasant.Users and MelveTec record bases into one local interface.
	/// </summary>
	public interface IModellerRecordBase : Pleasant.Users.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged {
		Guid Id { get; set; }
		RecordState RecordState { get; set; }
		/// <summary>
		/// Redeclared here so that the local interface exposes the members under one name.
		/// </summary>
		int RecordVersion { get; set; }
	}
}
