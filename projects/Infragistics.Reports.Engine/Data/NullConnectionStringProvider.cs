/*
 * Registers with MEF as an engine service, tagged as the connection-string provider, that resolves
 * no connection strings; code outside the container can reach it through a lazily built shared
 * instance.
 */
using Infragistics.Reports;
using System.ComponentModel.Composition;

namespace Infragistics.Reports.Engine.Data
{
	[Export( typeof( IEngineService ) )]
	[ExportMetadata("ServiceType", typeof( IConnectionStringProvider ) )]
	[ExportMetadata("Silverlight", true )]
	internal sealed class NullConnectionStringProvider : IConnectionStringProvider
	{
		private static NullConnectionStringProvider _instance;
		private static readonly object Padlock = new object();

		[ImportingConstructor]
		public NullConnectionStringProvider()
		{
		}

		internal static NullConnectionStringProvider Instance
		{
			get
			{
				// The lock keeps concurrent first reads from creating separate instances.
				lock ( Padlock )
					return _instance ?? ( _instance = new NullConnectionStringProvider() );
			}
		}

		public ConnectionStringData GetConnectionString( string connectionString, ConnectionLocation location )
		{
			// Ignores both arguments, so every lookup yields no connection data.
			return null;
		}
	}
}
