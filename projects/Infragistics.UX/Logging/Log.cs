/*
 * Hands out loggers from one factory that is set once through Configure. Until a factory is set,
 * GetLogger returns a shared logger that ignores everything, so logging code runs without any
 * setup.
 */
using System;
using Infragistics.UX;
using Infragistics.UX.Logging;

namespace Infragistics.UX.Logging
{
	public static class Log
	{
		private static ILogFactory _LogFactory;

		/// <summary>
		/// Logger used while no factory is configured: IsEnabled is false for every level, and each
		/// write method does nothing.
		/// </summary>
		private class NullLog : ILog
		{
			private static readonly ILog _Instance = new NullLog();
			public static ILog Instance { get { return _Instance; } }
			public Boolean IsEnabled(LogLevel level) { return false; }
			public void Log(LogLevel level, String message, params Object[] arguments) {}
			public void Log(LogLevel level, Exception exception, String message, params Object[] arguments) {}
			public void Debug(String message, params Object[] arguments) {}
			public void Debug(Exception exception, String message, params Object[] arguments) {}
			public void Info(String message, params Object[] arguments) {}
			public void Info(Exception exception, String message, params Object[] arguments) {}
			public void Warn(String message, params Object[] arguments) {}
			public void Warn(Exception exception, String message, params Object[] arguments) {}
			public void Error(String message, params Object[] arguments) {}
			public void Error(Exception exception, String message, params Object[] arguments) {}
			public void Fatal(String message, params Object[] arguments) {}
			public void Fatal(Exception exception, String message, params Object[] arguments) {}			
		}

		public static void Configure(ILogFactory logFactory)
		{
			if (logFactory == null)
			{
				throw new ArgumentNullException("logFactory");
			}
			// Passing the same factory again is a no-op, but a different one throws, which keeps
			// the factory fixed once set.
			if (_LogFactory != null && !Object.ReferenceEquals(logFactory, _LogFactory))
			{
				throw new ArgumentException("Cannot change logFactory implementation");
			}
			_LogFactory = logFactory;
		}

		public static ILog GetLogger(Type type)
		{
			if (_LogFactory == null)
			{
				// No exception here, unlike the IO gateways. A logger obtained before Configure
				// stays this do-nothing instance even after a factory is set.
				return NullLog.Instance;
			}
			return _LogFactory.GetLogger(type);
		}
	}
}
