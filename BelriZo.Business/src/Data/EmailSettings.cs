/*
 * Maps EmailSettings as a lazily loaded ActiveRecord entity, adding nothing to EmailSettingsBase.
 */
using System;
using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
	[ActiveRecord(Lazy = true)]
	public class EmailSettings : EmailSettingsBase
	{
		public EmailSettings() { }
	}
}
