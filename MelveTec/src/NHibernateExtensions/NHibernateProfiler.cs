/*
 * Loads the profiler appender assembly from the bin folder when that file exists, and calls its
 * static Initialize method through reflection.
 */
using System;
using System.IO;
using System.Reflection;
using Pleasant.DependencyInjection;
using Pleasant.EnvironmentInfo;

namespace MelveTec.NHibernateExtensions
{
	class NHibernateProfiler
	{
		private static bool _started;

		public static void AutoStart()
		{
			if (_started)
			{
				return;
			}
			string profilerFile = Path.Combine(Service.Get<IBinFolderProvider>().BinFolder, "HibernatingRhinos.Profiler.Appender.v4.0.dll");
			if (File.Exists(profilerFile))
			{
				//// Force NHibernateProfiler to load
				Assembly assembly = Assembly.LoadFrom(profilerFile);
				Type nhibernateProfiler = assembly.GetType("HibernatingRhinos.Profiler.Appender.NHibernate.NHibernateProfiler", true);
				nhibernateProfiler.InvokeMember("Initialize", BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.Public, null, null, null);
			}
			// This is set even when the file is absent, so the file check runs only on the first
			// call.
			_started = true;
		}
	}
}
