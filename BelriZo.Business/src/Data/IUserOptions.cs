/*
 * Declares the options applied to user accounts: a remember-me switch, email and manual
 * confirmation switches, the roles a user gets at first, and two policy links that each have a Set
 * method taking SetOptions.
 */
using System;
using BelriZo.Business.Reports.AccessReport;
using Pleasant.Core;
using BeltaTor;
using BeltaTor.DirectoryServices;
using BeltaTor.Model;
using Pleasant.Logging;
using Pleasant.Templating;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using MelveTec;
using Pleasant.VirtualFileSystem;

namespace BelriZo.Business.Data
{
	public interface IUserOptions : IModellerRecordBase, Pleasant.Processing.IModellerRecordBase, Pleasant.Templating.IModellerRecordBase, Pleasant.VirtualFileSystem.IModellerRecordBase, BeltaTor.Model.IUserOptions, BeltaTor.Model.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged
	{
		Guid Id { get; set; }
		DateTimeOffset? RecordCreatedAt { get; set; }
		DateTimeOffset? RecordModifiedAt { get; set; }
		int RecordVersion { get; set; }
		bool AllowRememberMe { get; set; }
		bool EmailConfirmationRequired { get; set; }
		bool ManualConfirmationRequired { get; set; }
		IObservableList<IRole> InitialRoles { get; }

		/// <summary>
		/// The new modifier retypes both inherited policy members as the data-layer IUserPolicy.
		/// The default policy and the default reset policy are separate links and can point at
		/// different records.
		/// </summary>
		new IUserPolicy DefaultPolicy { get; set; }
		new IUserPolicy DefaultResetPolicy { get; set; }

		void SetDefaultPolicy(IUserPolicy value, SetOptions options);
		void SetDefaultResetPolicy(IUserPolicy value, SetOptions options);
	}
}
