/*
 * Shows the global lookup library location in a toolbar and lets the user change it. The
 * ChangedGlobalFolder command opens the shell's folder picker at the current location, and the
 * picker calls OnPicked with the result. OnPicked stores a non-empty choice through the library
 * services, raises change notifications for both location properties and then fires
 * GlobalFolderChanged. Location is read from the library services on every get, so this class
 * keeps no copy of the path.
 */
using System;
using System.Windows.Input;
using System.Windows.Interactivity;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.ScreenpartLibraries;

namespace Infragistics.Prototypes.Documents.Views.ToolBars {
    public class GlobalFolderViewModel : ViewModelBase {
        readonly IScreenpartLibraryServices _libaryServices;
        readonly IShellServices _shellServices;
        /// <summary>
        /// Backing delegate for the explicit GlobalFolderChanged accessors; only OnPicked invokes
        /// it.
        /// </summary>
        event EventHandler _GlobalFolderChanged;
        public GlobalFolderViewModel(IShellServices shellServices, IScreenpartLibraryServices libaryServices) {
            _libaryServices = libaryServices;
            _shellServices = shellServices;

            ChangedGlobalFolder = new RelayCommand(OnChangeGlobalFolder);
        }

        public ICommand ChangedGlobalFolder { get; private set; }

        public string Location { get { return _libaryServices.GetGlobalLookupLocation().FullName; } }

        public string LocationEnding {
            get {
                string location = Location;
                // Empty segments are dropped, so leading, trailing or doubled separators do not
                // count as folders. For a path with parts a, b, c and d, the loop adds the last
                // two, giving "..." + sep + "c" + sep + "d". With two or fewer parts, the full
                // location is returned unchanged.
                string[] folders = location.Split(FileExtensions.Separator.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (folders.Length > 2) {
                    string result = "...";
                    for (int i = folders.Length - 2; i < folders.Length; i++) {
                        result += FileExtensions.Separator + folders[i];
                    }
                    return result;
                }
                else
                    return location;
            }
        }

        private void OnChangeGlobalFolder() {
            // The picker reports its choice asynchronously through OnPicked rather than through a
            // return value.
            _shellServices.FolderPicker.Show("Pick Global Lookup Library Folder", _libaryServices.GetGlobalLookupLocation().FullName, _shellServices.EnvironmentServices.EventAggregator, OnPicked, false);
        }

        public event EventHandler GlobalFolderChanged {
            add { _GlobalFolderChanged += value; }
            remove { _GlobalFolderChanged -= value; }
        }

        private void OnPicked(FolderPickerResultEventArgs x) {
            // A null or empty Folder changes neither the location nor the bindings, and raises no
            // event.
            if (!string.IsNullOrEmpty(x.Folder)) {
                _libaryServices.ChangeGlobalLookupLocation(new Folder { Name = x.Folder });
                // This runs after the change so that bindings re-read Location, and LocationEnding
                // through it, from the updated services.
                RaisePropertyChanged("LocationEnding", "Location");
                if (_GlobalFolderChanged != null) {
                    _GlobalFolderChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
