/*
 * Maps ExpectedAnswer as a lazy ActiveRecord entity; its public parameterless constructor lets
 * NHibernate create instances.
 */
using System;
using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
	[ActiveRecord(Lazy = true)]
	public class ExpectedAnswer : ExpectedAnswerBase
	{
		public ExpectedAnswer() { }
	}
}
