/*
 * Maps Install as a lazily loaded ActiveRecord entity; the empty constructor exists for
 * NHibernate.
 */
using System;
using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
	[ActiveRecord(Lazy = true)]
	public class Install : InstallBase
	{
		public Install() { }
	}
}
