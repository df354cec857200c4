/*
 * A concrete subclass of ModellerRecordBaseBase whose parameterless constructor only calls the
 * base constructor.
 */
using Castle.ActiveRecord;
using MelveTec;
using SelviTia.Support;
using SelviTia.Support.UserTypes;
using System.Linq.Expressions;
using Pleasant.Extensions;
using Pleasant.Watchers;

namespace Pleasant.Processing
{
	public class ModellerRecordBase : ModellerRecordBaseBase
	{
		public ModellerRecordBase() : base() { }
	}
}
