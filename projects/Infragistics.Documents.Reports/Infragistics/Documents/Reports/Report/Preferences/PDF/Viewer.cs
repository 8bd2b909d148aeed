/*
 * Holds viewer window options for a PDF, stored as plain flags with no checks. Every flag starts
 * false, since there is no constructor and no flag is initialized.
 */
namespace Infragistics.Documents.Reports.Report.Preferences.PDF {
	internal class Viewer : IViewer {
		#region Private members

		private bool _hideToolbar;
		private bool _hideMenubar;
		private bool _hideWindowUI;
		private bool _fitWindow;
		private bool _centerWindow;

		#endregion Private members

		#region IViewer members

		public bool CenterWindow {
			get {
				return _centerWindow;
			}
			set {
				_centerWindow = value;
			}
		}

		public bool FitWindow {
			get {
				return _fitWindow;
			}
			set {
				_fitWindow = value;
			}
		}

		public bool HideMenubar {
			get {
				return _hideMenubar;
			}
			set {
				_hideMenubar = value;
			}
		}

		public bool HideToolbar {
			get {
				return _hideToolbar;
			}
			set {
				_hideToolbar = value;
			}
		}

		public bool HideWindowUI {
			get {
				return _hideWindowUI;
			}
			set {
				_hideWindowUI = value;
			}
		}

		#endregion IViewer members
	}
}
