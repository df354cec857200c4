using System.Windows;
using SelviTia.Source;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Queries;
using NHibernate.Expression;
using NHibernate.Criterion;
using BelriZo.Data;

namespace BelriZo.Data {
	/// <summary>
	/// Not listed in GetTypes, so it takes no part in persistence.
	/// </summary>
	internal class UserGroup {
		public UserGroup() : base() {
		}
	}
}
