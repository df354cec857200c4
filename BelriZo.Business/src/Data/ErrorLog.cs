/*
 * Maps ErrorLog for ActiveRecord persistence; loads are deferred through proxies until first
 * access.
 */
using System;
using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
	[ActiveRecord(Lazy = true)]
	public class ErrorLog : ErrorLogBase
	{
		public ErrorLog() { }
	}
}
