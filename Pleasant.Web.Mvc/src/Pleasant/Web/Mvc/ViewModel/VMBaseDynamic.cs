/*
 * Untyped root of the view models, holding the Id as an object plus a per-thread flag that tells
 * the next constructor to skip loading defaults.
 */
using System;
using System.Linq.Expressions;
using MelveTec;

namespace Pleasant.Web.Mvc.ViewModel
{
	public abstract class VMBaseDynamic
	{
		public object Id { get; set; }

		/// <summary>
		/// Each thread has its own copy, starting false.
		/// </summary>
		[ThreadStatic]
		private static bool threadwiseDoNotLoadDefaultsInConstructor;
		internal static bool DoNotLoadDefaultsInConstructor
		{
			get { return threadwiseDoNotLoadDefaultsInConstructor; }
			set { threadwiseDoNotLoadDefaultsInConstructor = value; }
		}
	}
}
