/*
 * Supplies a logger per type. Log.GetLogger delegates here once a factory is configured.
 */
using System;

namespace Infragistics.UX.Logging
{
	public interface ILogFactory
	{
		ILog GetLogger(Type type);
	}
}
