using System;

namespace Infragistics.Prototypes.Shell.Win.Server {
	/// <summary>
	/// A started local HTTP server. Dispose stops it.
	/// </summary>
	public interface IServerHttp : IDisposable {
		Uri RootUri { get; }
	}
}
