/*
 * Permission record that links a string Identifier to an IRole. It extends both the local and the
 * Pleasant.Users permission and record-base interfaces, so one object serves either API.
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
	public interface IAssignedPermission : IModellerRecordBase, Pleasant.Users.IAssignedPermission, MelveTec.IModellerRecordBase, Pleasant.Users.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged {
		System.Guid Id { get; set; }
		MelveTec.RecordState RecordState { get; set; }
		int RecordVersion { get; set; }
		string Identifier { get; set; }
		/// <summary>
		/// Typed as the local IRole, which itself extends Pleasant.Users.IRole.
		/// </summary>
		IRole Role { get; set; }
	}
}
