/*
 * Stores PDF document-info choices: which author kind to use and whether to show the creator.
 */
namespace Infragistics.Documents.Reports.Report.Preferences.PDF {
	internal class PdfInfo : IPdfInfo {
		#region Private members

		private AuthorType _authorType;
		private bool _showCreator;

		#endregion Private members

		#region Construction

		/// <summary>
		/// AuthorType starts as Author, and ShowCreator starts false.
		/// </summary>
		public PdfInfo() {
			_authorType = AuthorType.Author;
		}

		#endregion Construction

		#region IPdfInfo Members

		public AuthorType AuthorType {
			get {
				return _authorType;
			}
			set {
				_authorType = value;
			}
		}

		public bool ShowCreator {
			get {
				return _showCreator;
			}
			set {
				_showCreator = value;
			}
		}

		#endregion IPdfInfo Members
	}
}
