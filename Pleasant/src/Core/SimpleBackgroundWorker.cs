using System;
using System.Threading.Tasks;
using Pleasant.Logging;

namespace Pleasant.Core
{
	/// <summary>
	/// Runs work on a pool thread; an exception it throws is logged, not raised.
	/// </summary>
	public static class SimpleBackgroundWorker
	{
		private static readonly ILog Log = LogManager.GetCurrentClassLogger();

		public static void ExceptionSafeDoWork(Action work)
		{
			Task.Run(() =>
			{
				try
				{
					work();
				}
				catch (Exception e)
				{
					Log.Error("Background work failed", e);
				}
			});
		}
	}
}
