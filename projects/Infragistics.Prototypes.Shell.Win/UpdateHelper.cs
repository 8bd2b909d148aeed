/*
 * Replaces the running program with a signed executable from AppConfig.UpdateFolder and then
 * restarts it. TryInstallUpdateAndRestart takes the update from its argument or from the first
 * .exe in that folder. It accepts the file only when IsValidCertificate finds the same signing
 * certificate as the running assembly and WinVerifyTrust accepts the file's signature. It then
 * writes and launches a batch file that ends this process, copies the update over the program
 * file, deletes the download and relaunches the program. A ".updating" marker file tells a later
 * call that an update was already started.
 */
namespace Infragistics.Prototypes.Shell.Win
{
	using System;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using System.Security.Cryptography.X509Certificates;
	using System.Linq;
	using System.IO;
	using System.Diagnostics;

	/// <summary>
	/// Helper class to check for updates for the application
	/// and apply them.
	/// </summary>
	public static class UpdateHelper
	{
		#region Properties

		#region update url

		/// <summary>
		/// Performs an operation on a specified file. This function has been superseded by the ShellExecuteEx function.
		/// </summary>
		/// <param name="hwnd">A handle to the parent window used for displaying a UI or error messages. This value can be NULL if the operation is not associated with a window.</param>
		/// <param name="lpOperation">
		/// A pointer to a null-terminated string, referred to in this case as a verb, that specifies the action to be performed.
		/// The set of available verbs depends on the particular file or folder. Generally, the actions available from an object's shortcut menu are available verbs.
		/// </param>
		/// <param name="lpParameters">
		/// Addresses a null-terminated string that specifies the parameters to be passed to the application. The format of this string is determined by the verb
		/// that is to be invoked. If the file is an executable file, these parameters are handled in the same way as the parameters are handled in the ShellExecute
		/// function (see the description of the lpCmdLine parameter). The parameter can be NULL if the file is not an executable file.
		/// </param>
		/// <param name="lpDirectory">A pointer to a null-terminated string that specifies the default (working) directory for the action. If this value is NULL, the current working directory is used.</param>
		/// <param name="nShowCmd">Indicates how an application is to be displayed when it is opened.</param>
		/// <returns>An instance handle if successful, or an error value if it fails.</returns>
		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, ShowCommand nShowCmd);
		#endregion // update url

		#endregion // Properties

		#region Methods

		/// <summary>
		/// Tries to install an update. This method will exist the application
		/// and run the installer of it finds one in the update folder.
		/// </summary>
		/// <param name="updatedApplication">Location of the app to install</param>
		public static void TryInstallUpdateAndRestart(string updatedApplication = null)
		{
			// Any exception from file access, process lookup or batch writing is logged below, so
			// a failed update never reaches the caller.
			try
			{
				if (System.IO.Directory.Exists(AppConfig.UpdateFolder))
				{
					// If this marker is present, an earlier call already launched an update batch.
					string inProgress = AppConfig.UpdateFolder + "\\.updating";
					// The marker is removed. If an .exe is still waiting, execution falls through
					// and the install is tried again.
					if (System.IO.File.Exists(inProgress))
					{
						// clear all other files than the latest update zip or batch
						System.IO.File.Delete(inProgress);

						// if no install file -> no update! -> delete all bat files
						if (string.IsNullOrEmpty(GetUpdateFile()))
						{
							// Only the batch files are deleted here; the folder and any other
							// files stay.
							string[] batFiles = System.IO.Directory.GetFiles(AppConfig.UpdateFolder, "*.bat");
							foreach (var bat in batFiles)
							{
								System.IO.File.Delete(bat);
							}

							// exit unpacking update
							return;
						}
					}

					// The copy target is the executable of the current process. Because that file
					// is in use, the batch must end this process before overwriting it.
					string destFile = Process.GetCurrentProcess().MainModule.FileName;
					FileInfo fiDestFile = new FileInfo(destFile);
					string updateFile = updatedApplication;
                    // When the argument is null or names a file that doesn't exist, the first .exe
                    // in the update folder is used instead.
                    if(updateFile == null || !File.Exists(updateFile))
					    updateFile = GetUpdateFile();
					if (updateFile != null)
					{
						// If the file is unsigned or signed by someone else, nothing is written or
						// run.
						var hasValidCert = IsValidCertificate(updateFile);

						if (hasValidCert)
						{
							/********************
							* create batch file *
							*********************/
							string copyBatch = AppConfig.UpdateFolder + "\\" + Guid.NewGuid() + ".bat";
							// The marker is written before the batch exists, so a later start can
							// tell that an update was attempted.
							System.IO.File.Create(inProgress);
							using (var copyStreamWriter = new System.IO.StreamWriter(copyBatch))
							{
								// kill process after 1 sec timeout to give time of the GUI to get closed
								// ping is more reliable than waitfor or timeout
								int processId = Process.GetCurrentProcess().Id;
								// Killing this process by its ID releases the lock on the program
								// file so COPY can overwrite it. The ping that follows sends one
								// echo with a 1000 ms wait, which acts as a pause of about a
								// second.
								copyStreamWriter.WriteLine("TASKKILL /F /PID " + processId);
								copyStreamWriter.WriteLine("ping 1.1.1.1 -n 1 -w 1000 > nul");

								// copy file, delete downloaded file
								copyStreamWriter.WriteLine("COPY \"" + updateFile + "\" \"" + fiDestFile + "\" /Y");
								// Deleting the download means GetUpdateFile no longer finds it
								// after the restart.
								copyStreamWriter.WriteLine("DEL \"" + updateFile + "\" /F");

								// restart GUI
								copyStreamWriter.WriteLine("\"" + fiDestFile + "\"");

								copyStreamWriter.Close();
							}

							/************************
							* execute batch or setup*
							************************/
							var result = ShellExecute(IntPtr.Zero, "open", copyBatch, string.Empty, string.Empty, ShowCommand.Hide);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Error("Error installing update", ex);
			}
		}

        /// <summary>
        /// Returns whether the certificate of an update file
        /// is correct
        /// </summary>
        public static bool IsValidCertificate(string path)
        {
            try
            {
                var assembl = Assembly.GetExecutingAssembly();
                var thisAppPath = assembl.Location;
                // CreateFromSignedFile throws for an unsigned file and the catch turns that into
                // false. If the running assembly itself is unsigned, every update is rejected.
                var thisCert = X509Certificate.CreateFromSignedFile(thisAppPath);
                var updateCert = X509Certificate.CreateFromSignedFile(path);
                // A matching certificate alone is not enough; IsSignatureValid must also accept
                // the file's signature.
                return updateCert.Equals(thisCert) && IsSignatureValid(path);
            }
            catch (Exception)
            {
                // no valid signing cert found
                return false;
            }
        }

        /// <summary>
        /// Action identifier passed to WinVerifyTrust below.
        /// </summary>
        private static readonly Guid WintrustActionGenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

        /// <summary>
        /// Sequential layout and field order must match the native structure so that cbStruct and
        /// the path pointer land where the native code reads them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WinTrustFileInfo
        {
            public uint cbStruct;
            public IntPtr pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        /// <summary>
        /// Only cbStruct, dwUIChoice, dwUnionChoice and pFile are set; every other field stays
        /// zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WinTrustData
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public uint dwUIChoice;
            public uint fdwRevocationChecks;
            public uint dwUnionChoice;
            public IntPtr pFile;
            public uint dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public uint dwProvFlags;
            public uint dwUIContext;
        }

        [DllImport("wintrust.dll", CharSet = CharSet.Unicode)]
        private static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, ref WinTrustData pWVTData);

        /// <summary>
        /// Returns whether the Authenticode signature of a file is intact and trusted.
        /// </summary>
        private static bool IsSignatureValid(string path)
        {
            // Both unmanaged buffers are freed in finally, even if WinVerifyTrust throws. The path
            // buffer must stay alive through the call because fileInfo holds only a pointer to it.
            var filePath = Marshal.StringToHGlobalUni(path);
            var filePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WinTrustFileInfo)));
            try
            {
                var fileInfo = new WinTrustFileInfo { cbStruct = (uint)Marshal.SizeOf(typeof(WinTrustFileInfo)), pcwszFilePath = filePath };
                // fDeleteOld is false because the buffer comes fresh from AllocHGlobal and holds
                // no earlier structure.
                Marshal.StructureToPtr(fileInfo, filePtr, false);
                // dwUnionChoice 1 makes WinVerifyTrust read the file info that pFile points to.
                var data = new WinTrustData { cbStruct = (uint)Marshal.SizeOf(typeof(WinTrustData)), dwUIChoice = 2, dwUnionChoice = 1, pFile = filePtr };
                // Only a return value of zero counts as valid; any other status rejects the file.
                return WinVerifyTrust(IntPtr.Zero, WintrustActionGenericVerifyV2, ref data) == 0;
            }
            finally
            {
                Marshal.FreeHGlobal(filePtr);
                Marshal.FreeHGlobal(filePath);
            }
        }

        /// <summary>
        /// Finds an update file if present.
        /// </summary>
        /// <returns></returns>
        private static string GetUpdateFile()
        {
            try
            {
                // Returns the first top-level .exe, or null when there is none. With several .exe
                // files, GetFiles does not guarantee which one comes first.
                return System.IO.Directory.GetFiles(AppConfig.UpdateFolder, "*.exe", SearchOption.TopDirectoryOnly)
                    .FirstOrDefault();
            }
            catch (Exception)
            {
                // An error returns an empty string rather than null. TryInstallUpdateAndRestart's
                // IsNullOrEmpty check treats that the same as finding no file.
                return string.Empty;
            }
        }
		#endregion // Methods
    }
}
