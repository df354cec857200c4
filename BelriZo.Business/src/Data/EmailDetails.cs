/*
 * Maps EmailDetails as a lazily loaded Castle ActiveRecord entity; behaviour comes from
 * EmailDetailsBase.
 */
using System;
using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
	[ActiveRecord(Lazy = true)]
	public class EmailDetails : EmailDetailsBase
	{
		public EmailDetails() { }
	}
}
