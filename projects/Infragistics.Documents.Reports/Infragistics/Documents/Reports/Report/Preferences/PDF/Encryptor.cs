/*
 * Bundles PDF encryption settings: a cipher choice, a password object and a permissions object.
 */
using Infragistics.Documents.Reports.PDF;

namespace Infragistics.Documents.Reports.Report.Preferences.PDF {
	internal class Encryptor : IEncryptor {
		#region Private members

		private IPassword _password;
		private IPermissions _permissions;
		private CipherType _cipher;

		#endregion Private members

		#region Construction

		/// <summary>
		/// Each instance creates its own Password and Permissions, and the cipher starts at
		/// CipherType.Default.
		/// </summary>
		public Encryptor() {
			_cipher = CipherType.Default;
			_password = new Password();
			_permissions = new Permissions();
		}

		#endregion Construction

		#region IEncryptor Members

		public CipherType Cipher {
			get {
				return _cipher;
			}
			set {
				_cipher = value;
			}
		}

		/// <summary>
		/// Read-only reference; passwords are set through the returned object.
		/// </summary>
		public IPassword Password { get { return _password; } }

		public IPermissions Permissions { get { return _permissions; } }

		#endregion IEncryptor Members

	}
}
