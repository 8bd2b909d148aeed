namespace Infragistics.Prototypes.Extensions
{
	using System.Runtime.InteropServices;
	using System.Text;

	/// <summary>
	/// Simple wrapper around SHFOLDERDIALOG to simplify it into a simple dialog
	/// </summary>
	public class NativeBrowseFolderDialog
	{
		/// <summary>
		/// Value indicating whether we have initialized or not
		/// </summary>
		private bool _isInitialized;

		/// <summary>
		/// Gets or sets the initial path
		/// </summary>
		public string InitialPath
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the title
		/// </summary>
		public string Title
		{
			get;
			set;
		}

		/// <summary>
		/// Displays select folder dialog
		/// </summary>
		/// <param name="parentHandle">Parent handle</param>
		/// <returns>Chosen folder, or null if no folder was chosen</returns>
		[AllowReversePInvokeCalls]
		public string SelectFolder(System.IntPtr parentHandle)
		{
			StringBuilder dir = new StringBuilder(260);

			// pszDisplayName receives the chosen display name, so it needs a MAX_PATH sized buffer.
			// The dialog is pointed at the initial folder by BFFM_SETSELECTIONW in the callback.
			BROWSEINFO better = new BROWSEINFO();
			better.hwndOwner = parentHandle;
			better.pidlRoot = System.IntPtr.Zero;
			better.pszDisplayName = new string('\0', 260);
			better.lpszTitle = Title;
			better.ulFlags = NativeConstants.BIF_NEWDIALOGSTYLE;
			better.lParam = System.IntPtr.Zero;
			better.iImage = 0;

			// Set up the callback
			better.lpfn = OnBrowseEvent;

			// Call folder listing dialog
			System.IntPtr pidlTarget = NativeMethods.SHBrowseForFolder(ref better);

			// Resolve path
			if (!NativeMethods.SHGetPathFromIDList(pidlTarget, dir))
			{
				_isInitialized = false;
				return null;
			}

			// The flag is reset on both paths, so the next SelectFolder starts uninitialized.
			_isInitialized = false;
			return dir.ToString();
		}

		/// <summary>
		/// Called by native methods
		/// </summary>
		/// <param name="hWnd">handle</param>
		/// <param name="msg">Message</param>
		/// <param name="lp">Long parameter</param>
		/// <param name="lpData">Long data</param>
		/// <returns>Always 0</returns>
		[AllowReversePInvokeCalls]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Conventions needed by native code")]
		public int OnBrowseEvent(System.IntPtr hWnd, int msg, System.IntPtr lp, System.IntPtr lpData)
		{
			switch (msg)
			{
				case NativeConstants.BFFM_INITIALIZED:
					_isInitialized = true;
					// wParam 1 means lParam is a path string, not a PIDL.
					NativeMethods.SendMessage(hWnd, NativeConstants.BFFM_SETSELECTIONW, 1, InitialPath);
					break;

				case NativeConstants.BFFM_SELCHANGED:
					StringBuilder path = new StringBuilder(260);
					if (NativeMethods.SHGetPathFromIDList(lp, path))
					{
						// Selection changes that arrive before initialization do not overwrite
						// InitialPath, so the path the caller asked for is the one selected.
						if (_isInitialized)
						{
							InitialPath = path.ToString();
						}

						NativeMethods.SendMessage(hWnd, NativeConstants.BFFM_SETSTATUSTEXTW, 0, path.ToString());
					}

					break;
			}

			return 0;
		}
	}
}
