/*
 * Groups the PDF settings: document info, encryption, viewer and signature.
 */
namespace Infragistics.Documents.Reports.Report.Preferences.PDF {
	internal class PdfPreferences : IPdfPreferences {
		#region Private members

		private IPdfInfo _info;
		private IEncryptor _encryptor;
		private IViewer _viewer;
		private ISignature _signature;

		#endregion Private members

		#region Construction

		/// <summary>
		/// All four parts are created here and exposed only through getters, so callers change
		/// settings through these objects rather than by replacing them.
		/// </summary>
		public PdfPreferences() {
			_info = new PdfInfo();
			_encryptor = new Encryptor();
			_viewer = new Viewer();
			_signature = new Signature();
		}

		#endregion Construction

		#region IPdfPreferences members

		public IEncryptor Encryptor { get { return _encryptor; } }

		public IPdfInfo Info { get { return _info; } }

		public ISignature Signature { get { return _signature; } }

		public IViewer Viewer { get { return _viewer; } }

		#endregion IPdfPreferences members
	}
}
