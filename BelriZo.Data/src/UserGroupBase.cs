/*
 * Internal class whose only member is an empty constructor. UserGroup does not derive from it.
 */
using System.Windows;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Queries;
using NHibernate.Criterion;
using BelriZo.Data;

namespace BelriZo.Data {
	internal class UserGroupBase {
		public UserGroupBase() : base() {
		}
	}
}
