/*
 * Stores printing choices for paper size, orientation and fitting to margins.
 */
namespace Infragistics.Documents.Reports.Report.Preferences.Printing {
	internal class PrintPreferences : IPrintPreferences {
		#region Private members

		private PaperSize _paperSize;
		private PaperOrientation _paperOrientation;
		private bool _fitToMargins;

		#endregion Private members

		#region Construction

		/// <summary>
		/// Size and orientation start at their Default values, and FitToMargins starts false. The
		/// setters accept any value without checks.
		/// </summary>
		public PrintPreferences() {
			_paperSize = PaperSize.Default;
			_paperOrientation = PaperOrientation.Default;
		}

		#endregion Construction

		#region IPrintPreferences Members

		public bool FitToMargins {
			get {
				return _fitToMargins;
			}
			set {
				_fitToMargins = value;
			}
		}

		public PaperOrientation PaperOrientation {
			get {
				return _paperOrientation;
			}
			set {
				_paperOrientation = value;
			}
		}

		public PaperSize PaperSize {
			get {
				return _paperSize;
			}
			set {
				_paperSize = value;
			}
		}

		#endregion
	}
}
