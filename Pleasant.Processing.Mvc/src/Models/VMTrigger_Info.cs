/*
 * Flattens triggers into read-only display records holding the trigger's type name, data type
 * name, name and description.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Pleasant.Extensions;
using Pleasant.Processing.Triggers;

namespace Pleasant.Processing.Mvc.Models
{
	[ReadOnly(true)]
	public class VMTrigger_Info
	{
		[DisplayName("Trigger Type")]
		public string TriggerType { get; set; }

		public string DataType { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public static VMTrigger_Info FromTrigger(ITrigger trigger)
		{
			// A trigger with no DataType shows as "none", and a null trigger throws
			// NullReferenceException.
			return new VMTrigger_Info()
			{
				TriggerType = trigger.GetType().SimpleAssemblyQualifiedName(),
				DataType = trigger.DataType != null ? trigger.DataType.Name : "none",
				Name = trigger.Name,
				Description = trigger.Description
			};
		}

		public static IEnumerable<VMTrigger_Info> FromTriggers(IEnumerable<ITrigger> triggers)
		{
			// A null sequence gives an empty result. Otherwise the projection is deferred and
			// builds new records on each enumeration.
			return triggers != null ? triggers.Select(x => VMTrigger_Info.FromTrigger(x)) : Enumerable.Empty<VMTrigger_Info>();
		}
	}
}
