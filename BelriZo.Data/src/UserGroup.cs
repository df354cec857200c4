/*
 * Internal class whose only member is an empty constructor. It carries no ActiveRecord attribute
 * and is not among the types GetTypes returns.
 */
using System.Windows;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Queries;
using NHibernate.Criterion;
using BelriZo.Data;

namespace BelriZo.Data {
	internal class UserGroup {
		public UserGroup() : base() {
		}
	}
}
