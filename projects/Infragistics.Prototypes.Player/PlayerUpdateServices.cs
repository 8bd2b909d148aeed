using System;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Update;

namespace Infragistics.Prototypes.Player
{
	/// <summary>
	/// The player is served with the prototype and never updates itself: a check finds no update
	/// and applying one is not supported.
	/// </summary>
	public class PlayerUpdateServices : IUpdateServices
	{
		#region IUpdateServices Members

		public string CurrentVersion
		{
			get { return typeof( PlayerUpdateServices ).Assembly.GetName().Version.ToString(); }
		}

		public IUpdateCheckServices UpdateCheckServices
		{
			get { return null; }
		}

		public bool HasMaintenanceUpdate
		{
			get { return false; }
		}

		public void CheckForUpdates( Action<int> callback, bool invokedFromStartup )
		{
			callback( 0 );
		}

		public void ApplyUpdate()
		{
			throw new NotSupportedException();
		}

		public void ApplyUpdateAndRelaunch()
		{
			throw new NotSupportedException();
		}

		public void ShellClosing()
		{
		}

		#endregion
	}
}
