/*
 * Represents one project library folder in the toolbox list, with its name, full name and optional
 * undo data from the import that created it. When undo data is given, UndoImport is created and
 * enabled. Running it calls the undo callback once with this item and then disables itself, so
 * later runs do nothing. Without undo data, UndoImport stays null. Items start visible.
 */
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services.ScreenpartLibraries;

namespace Infragistics.Prototypes.Documents.Views.ToolBars {
    public class ProjectLibraryViewModel : ViewModelBase {
        bool _isVisible;
        bool _highlight;
        bool _isUndoEnabled;
        public ProjectLibraryViewModel(Folder folder, System.Action<ProjectLibraryViewModel> undoImport, IImportScreenpartLibraryUndo undoData = null) {
            Folder = folder;
            Name = folder.NameWithoutExtension;
            FullName = folder.FullName;
            UndoData = undoData;
            if (UndoData != null) {
                IsUndoEnabled = true;
                UndoImport = new RelayCommand(() => {                    
                    if (IsUndoEnabled) {
                        undoImport(this);
                        IsUndoEnabled = false;
                    }
                });
            }
            IsVisible = true;
        }

        public IImportScreenpartLibraryUndo UndoData { get; private set; }
        public RelayCommand UndoImport { get; private set; }

        public bool IsUndoEnabled {
            get { return _isUndoEnabled; }
            set { SetValue(ref _isUndoEnabled, value, () => IsUndoEnabled); }
        }

        public bool IsVisible {
            get { return _isVisible; }
            set { SetValue(ref _isVisible, value, () => IsVisible); }
        }

        public bool Highlight {
            get { return _highlight; }
            set { SetValue(ref _highlight, value, () => Highlight); }
        }

        public string Name { get; private set; }
        public string FullName { get; private set; }
        public Folder Folder { get; private set; }

        public void DoHighlight() {
            // Runs on the UI thread with the delay flag set. Setting true and then false at once
            // lets a view watching Highlight treat it as a one-time trigger, while the stored
            // value ends false.
            UIElementExtensions.RunOnUi(() => { Highlight = true; Highlight = false; }, true);
        }
    }
}
