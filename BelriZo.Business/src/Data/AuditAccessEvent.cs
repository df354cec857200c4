/*
 * Concrete ActiveRecord class for access-level audit events, loaded lazily and stored under
 * discriminator AuditAccessEvent.
 */
using System;
using Castle.ActiveRecord;

using Pleasant.Extensions;

using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
	[ActiveRecord(Lazy=true, DiscriminatorValue="AuditAccessEvent")]
	public class AuditAccessEvent : BelriZo.Business.Data.AuditAccessEventBase
	{
	}
}
