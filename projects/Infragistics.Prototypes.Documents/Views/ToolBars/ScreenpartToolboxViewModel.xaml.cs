/*
 * Base class for screenpart toolbox view models. It holds the groups shown, the user-defined
 * groups, the detail item, and the flags and commands a toolbox view binds to. Derived classes
 * supply the single selection, the group-rename and opened-item handling, and the command
 * instances, since none of the commands is assigned here. Libraries and IsEmpty together decide
 * which of two data-context properties carries the libraries view model, so a view can bind one
 * section for an empty toolbox and another for a populated one. ValidateGroupName checks a
 * proposed group name against both group collections.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.ScreenpartLibraries;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Documents.Views.ToolBars {
    public abstract class ScreenpartToolboxViewModel : ViewModelBase {
        ScreenpartToolboxItemViewModel _detail;
        bool _isCreateScreenPartEnabled;
        bool _showDetail;
        bool _contextMenuIsOpen;
        bool _isEmpty;
        bool _selectionOnUserDefinedGroups;
        bool _isResponsiveEnabled;
        string _newGroupName;
        string _firstGroupName;
        bool _isFinishedDeleting;
        int _deletedCount;
        ObservableCollection<ScreenpartToolboxGroupViewModel> _userDefinedGroups;
        ScreenpartLibrariesViewModel _libraries;

        public ScreenpartToolboxViewModel() {
            Groups = new ObservableCollection<ScreenpartToolboxGroupViewModel>();
            _userDefinedGroups = new ObservableCollection<ScreenpartToolboxGroupViewModel>();
        }
        public ObservableCollection<ScreenpartToolboxGroupViewModel> Groups { get; private set; }
        public ScreenpartToolboxGroupViewModel UngroupedGroup { get; set; }

        public ScreenpartLibrariesViewModel Libraries {
            get { return _libraries; }
            protected set {
                // Also notifies both data-context properties, because each returns Libraries or
                // null depending on IsEmpty.
                SetValue(ref _libraries, value, () => Libraries, () => LibrariesDataContextContextWhenEmpty, () => LibrariesDataContextContextWhenNotEmpty);
            }
        }

        public ScreenpartLibrariesViewModel LibrariesDataContextContextWhenNotEmpty {
            // At most one of this pair is non-null. With IsEmpty false and Libraries set to L,
            // this returns L and the WhenEmpty variant returns null.
            get { return IsEmpty ? null : Libraries; }
        }

        public ScreenpartLibrariesViewModel LibrariesDataContextContextWhenEmpty {
            get { return IsEmpty ? Libraries : null; }
        }

        public string OpenFolderCaption {
            // Chooses the Mac or Windows wording for the open-folder menu item from the resource
            // strings.
            get { return (EnvironmentHelper.IsMac ? SR.Ctx_ScreenPartToolboxOpenFolderMac : SR.Ctx_ScreenPartToolboxOpenFolderWin); }
        }

        public bool IsEmpty {
            get { return _isEmpty; }
            protected set {
                // Flipping IsEmpty moves the libraries view model from one data-context property
                // to the other, so both are notified.
                SetValue(ref _isEmpty, value, () => IsEmpty, () => LibrariesDataContextContextWhenEmpty, () => LibrariesDataContextContextWhenNotEmpty);
            }
        }
        public bool IsResponsiveEnabled {
            get { return _isResponsiveEnabled; }
            protected set { SetValue(ref _isResponsiveEnabled, value, () => IsResponsiveEnabled); }
        }

        public bool ContextMenuIsOpen {
            get { return _contextMenuIsOpen; }
            set { SetValue(ref _contextMenuIsOpen, value, () => ContextMenuIsOpen); }
        }

        public ScreenpartToolboxItemViewModel Detail {
            get { return _detail; }
            set { SetValue(ref _detail, value, () => Detail); }
        }

        public bool ShowDetail {
            get { return _showDetail; }
            set { SetValue(ref _showDetail, value, () => ShowDetail); }
        }

        public bool IsCreateScreenPartEnabled {
            get { return _isCreateScreenPartEnabled; }
            set { SetValue(ref _isCreateScreenPartEnabled, value, () => IsCreateScreenPartEnabled); }
        }

        public bool SelectionOnUserDefinedGroups {
            get { return _selectionOnUserDefinedGroups; }
            set { SetValue(ref _selectionOnUserDefinedGroups, value, () => SelectionOnUserDefinedGroups); }
        }

        public string NewGroupName {
            get { return _newGroupName; }
            set { SetValue(ref _newGroupName, value, () => NewGroupName); }
        }

        public string FirstGroupName {
            get { return _firstGroupName; }
            set { SetValue(ref _firstGroupName, value, () => FirstGroupName); }
        }

        public bool IsFinishedDeleting {
            get { return _isFinishedDeleting; }
            set { SetValue(ref _isFinishedDeleting, value, () => IsFinishedDeleting); }
        }

        public DelegateCommand CloseDeletedScreenpartsMessage { get; set; }

        /// <summary>
        /// Supplied by derived classes; HasSingleSelection is computed from it on every read.
        /// </summary>
        public abstract ScreenpartToolboxItemViewModel SingleSelection { get; }
        public abstract void GroupRenamed(string oldName, string newName);
        public abstract void AddCurrentlyOpenedItem(ScreenpartToolboxItemViewModel screenpartToolboxItemViewModel);

        public int DeletedCount {
            get { return _deletedCount; }
            set { SetValue(ref _deletedCount, value, () => DeletedCount); }
        }

        public ObservableCollection<ScreenpartToolboxGroupViewModel> UserDefinedGroups {
            get { return _userDefinedGroups; }
        }

        public bool HasSingleSelection {
            get { return SingleSelection != null; }
        }

        public ICommand OpenContextMenu { get; set; }
        public ICommand CloseContextMenu { get; set; }
        public ICommand SetDetail { get; set; }
        public ICommand ClearDetail { get; set; }
        public ICommand UpdateGroups { get; set; }
        public ICommand RemoveGroup { get; set; }
        public ICommand EditSourceCommand { get; set; }
        public ICommand DeleteCommand { get; set; }
        public ICommand OpenFolderCommand { get; set; }
        public ICommand ArchiveCommand { get; set; }
        public ICommand RemoveFromGroupsCommand { get; set; }
        public ICommand AddGroupCommand { get; set; }
        public RelayCommand OpenArchiveFolderCommand { get; set; }
        public RelayCommand UndoDeleteCommand { get; set; }

        public ValidateResult ValidateGroupName(string name, bool acceptEmpty) {
            // A null or empty name skips all checks and passes only when acceptEmpty is true. With
            // acceptEmpty false, it fails with the empty-name message.
            if (!string.IsNullOrEmpty(name)) {
                // A non-empty name of only whitespace, such as "   ", always fails, whatever
                // acceptEmpty is.
                if (string.IsNullOrWhiteSpace(name)) {
                    return ValidateResult.Fail("The name cannot be empty.");
                }
                // The candidate is trimmed but existing names are compared as stored, ignoring
                // case. With a group "Header", the input " header " fails. Both the regular and
                // the user-defined groups are searched.
                if (Groups.Any(g => g.Name.Equals(name.Trim(), StringComparison.OrdinalIgnoreCase)) || UserDefinedGroups.Any(g => g.Name.Equals(name.Trim(), StringComparison.OrdinalIgnoreCase))) {
                    return ValidateResult.Fail("This name already exist, pick a new name.");
                }
            } else if(!acceptEmpty) {
                return ValidateResult.Fail("The name cannot be empty.");
            }
            return ValidateResult.Ok();
        }
    }
}
