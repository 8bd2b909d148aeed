/*
 * Logging helpers: joining a sequence into one delimited string, and Trace overloads on ILog that
 * are compiled out unless DEBUG is defined.
 */
using System;
using System.Diagnostics;

using Infragistics.UX;
using Infragistics.UX.Logging;

namespace Infragistics.UX.Logging
{
	public static class LogExtensions
	{
		/// <summary>
		/// Joins the items' texts with the separator, for log messages.
		/// </summary>
		public static string ToStringList<T>(this System.Collections.Generic.IEnumerable<T> items, char separator)
		{
			// A null sequence gives an empty string. Otherwise items are joined by their ToString,
			// so {1,2,3} with ',' gives "1,2,3".
			return items == null ? string.Empty : string.Join(separator.ToString(), items);
		}

		/// <summary>
		/// Because of Conditional("DEBUG"), calls are removed from builds without DEBUG, including
		/// evaluation of their arguments.
		/// </summary>
		[StringFormatMethod("message")]
		[Conditional("DEBUG")]
		public static void Trace([NotNull] this ILog log, [NotNull] string message, params Object[] arguments)
		{
			// Goes through ILog.Log at Trace level, since ILog has no Trace method of its own.
			log.Log(LogLevel.Trace, message, arguments);
		}

		[StringFormatMethod("message")]
		[Conditional("DEBUG")]
		public static void Trace([NotNull] this ILog log, [NotNull] Exception exception, [NotNull] string message, params Object[] arguments)
		{
			log.Log(LogLevel.Trace, exception, message, arguments);
		}

		[StringFormatMethod("message")]
		[Conditional("DEBUG")]
		public static void Trace([NotNull] this ILog log, Boolean condition, [NotNull] string message, params Object[] arguments)
		{
		}

		[StringFormatMethod("message")]
		[Conditional("DEBUG")]
		public static void Trace([NotNull] this ILog log, Boolean condition, [NotNull] Exception exception, [NotNull] string message, params Object[] arguments)
		{
		}
	}
}
