/*
 * Root of the output preferences. It owns separate PDF, XPS and printing settings objects.
 */
using Infragistics.Documents.Reports.Report.Preferences.PDF;
using Infragistics.Documents.Reports.Report.Preferences.XPS;
using Infragistics.Documents.Reports.Report.Preferences.Printing;

namespace Infragistics.Documents.Reports.Report.Preferences {
	internal class Preferences : IPreferences {
		#region Private members

		private IPdfPreferences _pdf;
		private IXpsPreferences _xps;
		private IPrintPreferences _printing;

		#endregion Private members

		#region Construction

		/// <summary>
		/// Each Preferences instance builds its own three settings objects. The getters never
		/// return null and offer no way to replace them.
		/// </summary>
		public Preferences() {
			_pdf = new PdfPreferences();
			_xps = new XpsPreferences();
			_printing = new PrintPreferences();
		}

		#endregion Construction

		#region IPreferences members

		public IPdfPreferences PDF { get { return _pdf; } }

		public IPrintPreferences Printing { get { return _printing; } }

		public IXpsPreferences XPS { get { return _xps; } }

		#endregion IPreferences members
	}
}
