/*
 * Exposes the shell to page script through the Silverlight HTML bridge: the constructor registers
 * the instance under the name EntryPoints when the bridge is enabled, and each ScriptableMember
 * method becomes callable from script. Most methods forward straight to the shell services, shell
 * actions, document locator or host invoke dispatcher passed in, or they publish an event through
 * the shell's event aggregator. Results meant for the host are returned directly, or for
 * asynchronous XAML resolution and closing they are sent back through NativeExtensions.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Browser;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Shell.Services;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell
{
	/// <summary>
	/// Scriptable object exposed through the HTML bridge.
	/// </summary>
	public class ScriptableMembers
	{
		#region Private Members

		static readonly ILog _Log = LogFactory.GetLogger( typeof( ScriptableMembers ) );

		private readonly IShellServices _shellServices;
		private readonly ShellActions _shellActions;
		private readonly DocumentLocator _documentLocator;
		private readonly HostInvokeInterface _hostInvokeInterface;

		// IE6 Support
		private ScriptObject _invoke;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new instance of ScriptableMembers
		/// </summary>
		public ScriptableMembers(IShellServices shellServices, ShellActions actions, DocumentLocator documentLocator, HostInvokeInterface hostInvokeInterface)
		{
			_shellServices = shellServices;
			_shellActions = actions;
			_documentLocator = documentLocator;
			_hostInvokeInterface = hostInvokeInterface;

			if (HtmlPage.IsEnabled)
			{
				// Without this registration no method below is reachable from script; when the
				// bridge is disabled the instance still exists but only logs a warning.
				HtmlPage.RegisterScriptableObject("EntryPoints", this);
			}
			else
			{
				_Log.Warn("HTML Bridge not enabled.");
			}
		}

		#endregion

		#region Scriptable Methods

		// IE6 Support
		[ScriptableMember]
		public void RegisterInvokeHandler(object invoke)
		{
			_invoke = (ScriptObject)invoke;
		}

		// IE6 Support
		[ScriptableMember]
		public void InvokeMe()
		{
			// Requires RegisterInvokeHandler to have stored a script function first; otherwise
			// _invoke is null.
			_invoke.InvokeSelf("Ping!");
		}

		[ScriptableMember]
		public void Ping()
		{
			MessageBox.Show("Ping!");
		}

		[ScriptableMember]
		public void HelloMe(string name)
		{
			MessageBox.Show("Hello " + name);
		}

        [ScriptableMember]
        public void OpenFile(string file)
        {
            // The empty callback means the open result is ignored, unlike Drop, which activates
            // the file afterwards.
            _shellServices.OpenAndActivate(Model.Files.File.Create(new FileInfo(file)),
                x =>
                   {
                   });
        }

		[ScriptableMember]
		public void Drop(string locationX, string locationY, string encodedFullFileName, bool multiples)
		{
			// Decoded before any check, so for example "C%3A%5Ca.png" becomes "C:\a.png".
			string decodedFullFileName = HttpUtility.UrlDecode(encodedFullFileName);

			_Log.Info("Dropped file {0}", decodedFullFileName);

            string path = FileExtensions.GetAbsolutePath(decodedFullFileName);

            // Checks run in order and stop at the first failure: a folder ending with a dot gets
            // its own event, while a bad absolute path or a bad full file name both publish
            // InvalidFileNameEvent with a null payload.
            if (FileExtensions.PathContainsSubFolderEndingWithDot(path))
            {
                _shellServices.EventAggregator.GetEvent<InvalidPathNameEndsWithDotEvent>().Publish(null);
                return;
            }

            if (FileExtensions.IsValidAbsolutePath(path) == false)
            {
                _shellServices.EventAggregator.GetEvent<InvalidFileNameEvent>().Publish(null);
                return;
            }

			if (FileExtensions.IsValidFullFileName(decodedFullFileName) == false)
                {
                                _shellServices.EventAggregator.GetEvent<InvalidFileNameEvent>().Publish(null);
				return;
			}

			if (Model.Files.File.IsImage(decodedFullFileName))
			{
				// Coordinates are parsed with the invariant culture, so "12.5" is read as 12.5
				// whatever the user's locale.
				_shellServices.DropImage(Convert.ToDouble(locationX, CultureInfo.InvariantCulture), Convert.ToDouble(locationY, CultureInfo.InvariantCulture), decodedFullFileName, multiples);
			}
			else
			{
				var file = Model.Files.File.Create(new FileInfo(decodedFullFileName));
				// Non-image files are opened and then activated once the open callback fires.
				_shellServices.OpenAndActivate(file, x => { _shellServices.Activate(file); });
			}
		}

		[ScriptableMember]
		public bool CanDrop(string x, string y, string file)
		{ 
			// Every position and file is accepted; filtering happens only when Drop runs.
			return true;
		}

		[ScriptableMember]
		public void MacMenuAction(string action)
		{
			_shellActions.MacMenuAction(action);
		}

		[ScriptableMember]
		public bool IsMacMenuActionEnabled(string action)
		{
			return _shellActions.IsMacMenuEnabled(action);
		}

		[ScriptableMember]
		public void DontShowFirstTimeIntroAgain(string value)
		{
			_shellServices.EventAggregator.GetEvent<FirstTimeIntroEvent>().Publish(new FirstTimeIntroEventArgs
			{
				Completed = Boolean.Parse(value)
			});
		}

		[ScriptableMember]
		public void HelpWindowClosing()
		{
			_shellServices.EventAggregator.GetEvent<HelpWindowClosingEvent>().Publish(new EventArgs());
		}

		[ScriptableMember]
		public bool HasUnsavedChanges() 
		{
			var hasUnsavedChanges = _shellServices.EnvironmentServices.HasUnsavedChanges;
			// Returns true at once while CloseSession runs; its callback later either forces the
			// close or cancels it through NativeExtensions, so the host gets the final decision
			// asynchronously.
			if( hasUnsavedChanges )
			{
				// This for the most part controls the case where you want to sync in which case there will never be a currently open file. 
				// But this may hit some other cases where you try to close the app.
				_shellServices.CloseSession( x =>
				{
					if( x.Succeeded && !x.Data.IsCanceled )
					{
						NativeExtensions.ForceClose();
					}
					else
					{
						NativeExtensions.CancelClose();
					}
				} );
			}
			
			return hasUnsavedChanges;
		}

		[ScriptableMember]
		public bool HostNotificationReceived()
		{
			var app = Application.Current as App;
			if (null != app)
			{
				app.HostNotificationReceived();
			}
			// Always true; the notification is forwarded only when the current application is an
			// App.
			return true;
		}

		[ScriptableMember]
		public int HostInvoke(string method, string arguments)
		{
			try
			{
				_Log.Debug("HostInvoke received: {0}({1})", method, arguments);
				// Arguments are split on single spaces and each part is unescaped, so a space
				// inside an argument must be sent as %20: "a%20b c" gives ["a b", "c"]. An empty
				// string yields one empty argument.
				var argArray = arguments.Split(' ').Select(Uri.UnescapeDataString).ToArray();

				return _hostInvokeInterface.Dispatch(method, argArray);
			}
			catch
			{ 
				// Any exception, including a null arguments string or a failure inside Dispatch,
				// is reported to the caller as -1.
				return -1;
			}
		}

		[ScriptableMember]
		public string ResolveXaml(string rootPath, string source)
		{
			_Log.Debug( "Resolving XAML '{0}'/'{1}'", rootPath, source );

			try 
			{
				string xaml = _documentLocator.ResolveXaml(rootPath, source);
				_Log.Debug( "XAML resolved (len={0})", xaml != null ? xaml.Length : 0 );
				return xaml;
			} 
			catch (Exception ex) 
			{
				_Log.Error(ex, "Native request: ResolveXaml failed");
			}
			// The host receives null both after a logged exception and when the locator itself
			// resolves nothing.
			return null;
		}

		[ScriptableMember]
		public void ResolveXamlAsync(int requestId, string rootPath, string source)
		{
			try 
			{
				var task = _documentLocator.ResolveXamlAsync(rootPath, source);
				task.ContinueWith((t) =>
				{
					string xaml = null;
					if (t.IsFaulted) 
					{
						_Log.Error(t.Exception, "Native request: ResolveXamlAsync failed");
					} 
					else if (t.IsCanceled) 
					{
						_Log.Warn("Native request: ResolveXamlAsync canceled");
					} 
					else 
					{
						xaml = t.Result;
					}
					// Called on every completion and passes null on fault or cancel, so the host
					// can pair each reply with its requestId. If starting the task throws, the
					// catch below only logs and no reply is sent.
					NativeExtensions.XamlResolved(requestId, xaml);
				});
			} 
			catch (Exception ex) 
			{
				_Log.Error(ex, "Native request: ResolveXamlAsync failed");
			}
		}

        /// <summary>
        /// Opens an example with given sample id.
        /// </summary>
        /// <param name="sampleId">The id of the example to be opened.</param>
        [ScriptableMember]
        public void OpenExample(string sampleId)
        {
            _shellServices.OpenExample(sampleId);
        }

		#endregion
	}
}
