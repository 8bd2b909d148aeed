/*
 * Checks level filtering by enum order, so Warn enables Error but not Debug.
 */
using System;
using Infragistics.UX;

namespace Infragistics.UX.Logging
{
	public static class LogLevelExtensions
	{
		public static Boolean Enables(this LogLevel current, LogLevel level)
		{
			return level <= current;
		}
	}
}
