using Castle.ActiveRecord;
using SelviTia.Support;

namespace Pleasant.Processing.Database
{
	/// <summary>
	/// A configuration for an action to take as part of some task.
	/// </summary>
	[ActiveRecord(Lazy = true)]
	public partial class TaskActionConfiguration : TaskActionConfigurationBase
	{
	}
}
