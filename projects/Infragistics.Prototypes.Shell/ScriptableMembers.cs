/*
 * Exposes methods to the hosting page's script through the Silverlight HTML bridge, registered
 * under the name "EntryPoints" when the bridge is enabled. Calls arrive as strings, are unescaped
 * and checked, and are passed on to the shell services, shell actions, document locator or
 * host-invoke dispatcher given to the constructor. Most entry points answer at once, while
 * HasUnsavedChanges and ResolveXamlAsync report their outcome later through NativeExtensions.
 * RegisterInvokeHandler must run before InvokeMe, which uses the script callback it stores.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Browser;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Shell.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Model;
using System.Windows.Threading;
using System.IO;
using System.Windows.Interactivity;
using System.Windows.Controls;
using System.Windows.Markup;
using AuthorFile = Infragistics.Prototypes.Model.Files.File;
using AuthorProject = Infragistics.Prototypes.Model.Project;

namespace Infragistics.Prototypes.Shell
{
    public class ScriptableMembers
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ScriptableMembers));

        private readonly IShellServices _shellServices;
        private readonly ShellActions _shellActions;
        private readonly DocumentLocator _documentLocator;
        private readonly HostInvokeInterface _hostInvokeInterface;
        /// <summary>
        /// Script callback stored by RegisterInvokeHandler; null until then.
        /// </summary>
        private ScriptObject _invoke;

        public ScriptableMembers(IShellServices shellServices, ShellActions actions, DocumentLocator documentLocator, HostInvokeInterface hostInvokeInterface)
        {
            _shellServices = shellServices;
            _shellActions = actions;
            _documentLocator = documentLocator;
            _hostInvokeInterface = hostInvokeInterface;
            // Without the bridge nothing is registered, so script cannot reach any of these
            // methods and only a warning is logged.
            if (HtmlPage.IsEnabled)
            {
                HtmlPage.RegisterScriptableObject("EntryPoints", this);
            }
            else
            {
                _Log.Warn("HTML Bridge not enabled.");
            }
        }
        
        [ScriptableMember]
        public void RegisterInvokeHandler(object invoke)
        {
            // The cast throws InvalidCastException for anything that is not a ScriptObject.
            _invoke = (ScriptObject)invoke;
        }

        [ScriptableMember]
        public void InvokeMe()
        {
            // Throws NullReferenceException if RegisterInvokeHandler has not been called yet.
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
        public void OpenFile(string encodedFullFileName)
        {
            // The name is unescaped first, and both the library check and the import use the
            // unescaped name.
            string fullFileName = encodedFullFileName.UnescapeDataStringSafe();

            // Library files are imported instead of opened; every other name goes to
            // OpenAndActivate with a callback that ignores the result.
            if (AuthorFile.IsValidLibraryExtension(fullFileName))
            {
                _shellServices.ImportLibrary(fullFileName);
                return;
            }

            _shellServices.OpenAndActivate(AuthorFile.Create(fullFileName), x => { });
        }

        [ScriptableMember]
        public void Drop(string locationX, string locationY, string encodedFullFileName, bool multiples)
        {
            // The checks below run in a fixed order and stop at the first failure: a folder ending
            // in a dot, then an invalid absolute path, then an invalid file name, each publishing
            // its event with a null payload.
            string fullFileName = encodedFullFileName.UnescapeDataStringSafe();
            _Log.Info("Dropped file {0}", fullFileName);
            var absolutepath = FileExtensions.GetAbsolutePath(fullFileName);
            if (FileExtensions.PathContainsSubFolderEndingWithDot(absolutepath, false))
            {
                _shellServices.EventAggregator.GetEvent<InvalidPathNameEndsWithDotEvent>().Publish(null);
                return;
            }
            if (!FileExtensions.IsValidAbsolutePath(absolutepath))
            {
                _shellServices.EventAggregator.GetEvent<InvalidFileNameEvent>().Publish(null);
                return;
            }
            if (!FileExtensions.IsValidFullFileName(fullFileName))
            {
                _shellServices.EventAggregator.GetEvent<InvalidFileNameEvent>().Publish(null);
                return;
            }
            // Any image ends the method here: a supported image type is placed at the drop point,
            // and any other image type only raises a warning listing ImageExtensions.
            if (NativeExtensions.IsImage(fullFileName))
            {
                // The coordinates are parsed with the invariant culture, so "12.5" means 12.5
                // whatever the user's locale.
                if (AuthorFile.IsValidImageExtension(fullFileName))
                    _shellServices.DropImage(Convert.ToDouble(locationX, CultureInfo.InvariantCulture), Convert.ToDouble(locationY, CultureInfo.InvariantCulture), fullFileName, multiples);
                else
                    _shellServices.NotificationServices.WarningPopup(string.Format("Only the following images types are allowed {0} ", string.Join(",", AuthorFile.ImageExtensions)));
                return;
            }
            if (_shellServices.DocumentTypeServices.IsDocumentFile(fullFileName) || AuthorFile.IsValidProjectExtension(fullFileName))
            {
                var droppedFile = AuthorFile.Create(fullFileName);
                _shellServices.OpenAndActivate(droppedFile,x =>
                {
                    // When you open a "document file" we open it in another Prototype Windows, so we have to activate it
                    if (x.Succeeded)
                        _shellServices.Activate(droppedFile);
                    else
                        _shellServices.HandleOpenError(x);
                });
                return;
            }
            // Reached only by files that are neither images nor documents nor projects.
            if (AuthorFile.IsValidLibraryExtension(fullFileName))
            {
                _shellServices.ImportLibrary(fullFileName);
                return;
            }
            // Anything matching none of the types above only produces this warning.
            _shellServices.NotificationServices.WarningPopup(string.Format("Only Indigo documents ({0}) or projects ({1}) are allowed.", string.Join(",", _shellServices.DocumentTypeServices.DocumentExtensions), AuthorProject.FileExtension));
        }

        [ScriptableMember]
        public bool CanDrop(string x, string y, string file)
        {
            // Every drop is accepted here; the type checks happen later in Drop.
            return true;
        }

        [ScriptableMember]
        public void Paste(string encodedFullFileName)
        {
            // Runs the same three checks as Drop, but only supported image types are pasted; any
            // other file passes the checks and is then ignored without a message.
            string fullFileName = encodedFullFileName.UnescapeDataStringSafe();
            _Log.Info("Pasted file {0}", fullFileName);
            var absolutepath = FileExtensions.GetAbsolutePath(fullFileName);
            if (FileExtensions.PathContainsSubFolderEndingWithDot(absolutepath, false))
            {
                _shellServices.EventAggregator.GetEvent<InvalidPathNameEndsWithDotEvent>().Publish(null);
                return;
            }
            if (!FileExtensions.IsValidAbsolutePath(absolutepath))
            {
                _shellServices.EventAggregator.GetEvent<InvalidFileNameEvent>().Publish(null);
                return;
            }
            if (!FileExtensions.IsValidFullFileName(fullFileName))
            {
                _shellServices.EventAggregator.GetEvent<InvalidFileNameEvent>().Publish(null);
                return;
            }
            if (AuthorFile.IsValidImageExtension(fullFileName))
            {
                _shellServices.PasteImage(fullFileName);
            }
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
            // bool.Parse accepts only "true" or "false" in any casing, with optional surrounding
            // whitespace; any other value throws FormatException back to the caller.
            _shellServices.EventAggregator.GetEvent<FirstTimeIntroEvent>()
                                          .Publish(new FirstTimeIntroEventArgs { Completed = bool.Parse(value) });
        }

        [ScriptableMember]
        public void HelpWindowClosing()
        {
            _shellServices.EventAggregator.GetEvent<HelpWindowClosingEvent>().Publish();
        }

        [ScriptableMember]
        public void OpenExample(string sampleId)
        {
            _shellServices.OpenExample(sampleId,null);
        }


        [ScriptableMember]
        public bool HasUnsavedChanges()
        {
            // Returns true at once while the close session continues asynchronously; the host
            // learns the outcome through ForceClose or CancelClose, and when there are no unsaved
            // changes neither is called.
            var ret = _shellServices.EnvironmentServices.HasUnsavedChanges;
            if (ret)
            {
                _shellServices.CloseSession(result =>
                {
                    // A failed close and a canceled one both lead to CancelClose.
                    if (result.Succeeded && !result.Data.IsCanceled)
                    {
                        NativeExtensions.ForceClose();
                    }
                    else
                    {
                        NativeExtensions.CancelClose();
                    }
                });
            }

            return ret;
        }

        [ScriptableMember]
        public bool HostNotificationReceived()
        {
            // Returns true even when the current application is not an App and nothing is
            // notified.
            var app = Application.Current as App;
            if (app != null)
                app.HostNotificationReceived();

            return true;
        }

        [ScriptableMember]
        public int HostInvoke(string method, string arguments)
        {
            int result;
            try
            {
                _Log.Debug("HostInvoke received: {0}({1})", method, arguments);
                // Arguments are split on single spaces and each is URI-unescaped, so "a%20b c"
                // gives ["a b", "c"] and an empty string gives one empty argument.
                var args = arguments.Split(' ').Select(Uri.UnescapeDataString).ToArray();
                result = _hostInvokeInterface.Dispatch(method, args);
            }
            catch
            {
                // Any exception, from splitting or from Dispatch, becomes -1, so the caller gets a
                // code instead of a script error.
                result = -1;
            }
            return result;
        }
        
        [ScriptableMember]
        public string ResolveXaml(string rootPath, string source)
        {
            _Log.Debug("Resolving XAML '{0}'/'{1}'", rootPath, source);
            try
            {
                // Failures are logged and returned as null, the same value the caller sees for a
                // null result.
                var result = _documentLocator.ResolveXaml(rootPath, source);
                _Log.Debug("XAML resolved (len={0})", result != null ? result.Length : 0);
                return result;
            }
            catch(Exception ex)
            {
                _Log.Error(ex, "Native request: ResolveXaml failed");
                return null;
            }
        }

        [ScriptableMember]
        public void ResolveXamlAsync(int requestId, string rootPath, string source)
        {
            try
            {
                // The reply carries the same requestId so the host can match it to its request; a
                // faulted or canceled task replies with null.
                var task = _documentLocator.ResolveXamlAsync(rootPath, source);
                task.ContinueWith(t =>
                {
                    string result;
                    if (t.IsFaulted)
                    {
                        _Log.Error(t.Exception, "Native request: ResolveXamlAsync failed");
                        result = null;
                    }
                    else if (t.IsCanceled)
                    {
                        _Log.Warn("Native request: ResolveXamlAsync canceled");
                        result = null;
                    }
                    else
                    {
                        result = t.Result;
                    }
                    NativeExtensions.XamlResolved(requestId, result);
                });
            }
            catch (Exception ex)
            {
                // An exception while starting the request is only logged, so no XamlResolved reply
                // is sent for that requestId.
                _Log.Error(ex, "Native request: ResolveXamlAsync failed");
            }
        }

        [ScriptableMember]
        public bool HasMaintenanceUpdate()
        {
            return _shellServices.EnvironmentServices.HasMaintenanceUpdate;
        }

        [ScriptableMember]
        public bool AutomaticallyApplyMaintenanceUpdates()
        {
            return _shellServices.EnvironmentServices.UserRoot.Profile.AutomaticallyApplyMaintenanceUpdates;
        }
    }
}
