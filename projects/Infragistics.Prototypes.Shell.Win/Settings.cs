/*
 * Holds window placement and the host server port. Clone copies every public instance property by
 * reflection, which gives an independent copy because all of them are value types.
 */
using System.Drawing;
using System.Reflection;

namespace Infragistics.Prototypes.Shell.Win {
	class Settings {
		public Size ScreenSize { get; set; }

		public Point ScreenLocation { get; set; }

		public bool ScreenMaximized { get; set; }

		public int HostServerPort { get; set; }

		/// <summary>
		/// A port of 0 is the value ResourceServerHttp.Create treats as a request to select a port.
		/// </summary>
		public static readonly Settings Default = new Settings {
			ScreenSize = Size.Empty,
            ScreenLocation = new Point(0, 0),
			ScreenMaximized = true,
			HostServerPort = 0
		};

		public Settings Clone() {
			var settings = new Settings();
			foreach (var prop in typeof (Settings).GetProperties(BindingFlags.Instance | BindingFlags.Public)) {
				prop.SetValue(settings, prop.GetValue(this, null), null);
			}
			return settings;
		}
	}
}
