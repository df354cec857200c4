/*
 * Concrete persisted user whose members all come from UserBase. Lazy=true lets Castle ActiveRecord
 * load it through proxies.
 */
using System;
using System.Windows;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Queries;
using NHibernate.Criterion;
using BelriZo.Data;

namespace BelriZo.Data {
	[ActiveRecord(Lazy=true)]
	public class User : UserBase {
		public User() : base() {
		}
	}
}
