/*
 * Runs the form that names a new project library folder for a library file from the global folder,
 * and chooses which project subfolder it goes under. The constructor suggests a name under the
 * project's screen parts folder and registers validation on InputText. The folder picker reports
 * each new choice through SelectedFolderChanged, which updates the parent path, and its Closed
 * event validates the input again. Absorb validates once more and, if the name passes, hands the
 * global file and a target folder (parent path plus name plus ".library") to the absorb callback.
 * The view passes its text box in through SetInput or SetInputOnFocus, and that box is used for
 * focusing and for showing validation.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using File = Infragistics.Prototypes.Model.Files.File;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.ScreenpartLibraries;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class NewLibraryViewModel : ViewModelBase
    {
        readonly Project _project;
        readonly File _libraryFileInGlobalFolder;
        readonly IProjectSubFolderPicker _picker;
        readonly Action<File, Folder> _absorb;
        string _inputText;
        string _underPath;
        /// <summary>
        /// Falls back to the global file's name without extension when the caller passes null or an
        /// empty string.
        /// </summary>
        readonly string _originalFileName;
        bool _focusOnInput;
        bool _pickerOpened;
        TextBox _textBox;
        bool _animateExpand;
        const string ANewLibraryFileNameInvalidCharsError = "Invalid folder name. Watch out for special characters that your computer doesn't like.";
        const string ANewLibraryFileSaveEmptyInput = "Folder name cannot be empty.";
        const string ANewLibraryFileFolderExistsError = "Folder already exists.";
        public NewLibraryViewModel(IProjectSubFolderPickerCreator pickerCreator, Project project, File libraryFileInGlobalFolder, string originalFileName, Action<File, Folder> absorb, Action cancel) {
             // The picker is created per project here and released in OnUnbind.
             _picker = pickerCreator.CreateFor(project);
            _project = project;
            _libraryFileInGlobalFolder = libraryFileInGlobalFolder;
            _originalFileName = string.IsNullOrEmpty(originalFileName) ? _libraryFileInGlobalFolder.NameWithoutExtension : originalFileName;
            _absorb = absorb;
            Absorb = new DelegateCommand(OnAbsorb);
            Cancel = new RelayCommand(() => cancel());
            SetInput = new DelegateCommand<TextBox>(OnSetInput);
            SetInputOnFocus = new DelegateCommand<TextBox>(OnSetInputOnFocus);
            ChangeFolder = new DelegateCommand<UIElement>(OnChangeFolder);
            _picker.SelectedFolderChanged += PickerSelectedFolderChanged;
            _picker.Closed += PickerClosed;
            // The name has to be suggested before validation is registered, and it sets
            // _underPath, which ValidateInput needs for its folder-exists check.
            SuggestLibraryFolderName();
            AddValidation("InputText", ValidateInput);
        }

        public RelayCommand Cancel { get; private set; }
        public ICommand ChangeFolder { get; private set; }
        public ICommand SetInput { get; private set; }
        public ICommand SetInputOnFocus { get; private set; }
        public ICommand Absorb { get; private set; }

        public string InputText {
            get { return _inputText; }
            set { SetValue(ref _inputText, value, () => InputText); }
        }

        /// <summary>
        /// Derived from _underPath, so only the UnderPath setter, not a field write, tells bindings
        /// about a change.
        /// </summary>
        public string RelativePath {
            get {
                return _project.ProjectFolder.FullName.MakeRelativePath(_underPath);
            }
        }

        string UnderPath {
            get { return _underPath; }
            // The notification names RelativePath, because that is the public value views see for
            // this private path.
            set { SetValue(ref _underPath, value, () => RelativePath); }
        }
        public bool PickerOpened {
            get { return _pickerOpened; }
            set { SetValue(ref _pickerOpened, value, () => PickerOpened); }
        }
        public bool FocusOnInput {
            get { return _focusOnInput; }
            set { SetValue(ref _focusOnInput, value, () => FocusOnInput); }
        }
        public bool AnimateExpand {
            get { return _animateExpand; }
            set { SetValue(ref _animateExpand, value, () => AnimateExpand); }
        }
        public void DoAnimateExpand() {
            AnimateExpand = true;
        }
        /// <summary>
        /// A known text box is focused and, with autoSelect, its text selected. Otherwise
        /// FocusOnInput is pulsed so the view can focus the input.
        /// </summary>
        public void Focus(bool delay = false, bool autoSelect = true) {
            // The delay flag is passed to RunOnUi. Without a known text box, FocusOnInput is set
            // true and then false at once, so a view watching it can treat it as a one-time
            // trigger while the stored value ends false.
            UIElementExtensions.RunOnUi(() => {
                if (_textBox != null) {
                    _textBox.Focus();
                    if (autoSelect) {
                        _textBox.SelectAll();
                    }
                }
                else {
                    FocusOnInput = true;
                    FocusOnInput = false;
                }
            }, delay);
        }

        protected override void OnUnbind() {
            base.OnUnbind();
            // Unbinds the picker created in the constructor together with this view model.
            _picker.Unbind();
        }

        void OnSetInputOnFocus(TextBox textBox) {
            // Only stores the box; unlike OnSetInput it never moves focus.
            _textBox = textBox;
        }

        void OnSetInput(TextBox textBox) {
            _textBox = textBox;
            // Focus is taken only while the view model is bound.
            if (IsBound) {
                Focus(false);
            }
        }

        bool IsInputValid(bool forceErrorDisplay = true, bool forceBindingUpdate = false) {
            // Without a text box, the result is still computed but no error is shown.
            var isInvalid = ValidateInput() != ValidateResult.Ok();
            if (_textBox != null) {
                // This reads as forceBindingUpdate || (isInvalid && forceErrorDisplay). A forced
                // update always refocuses and re-sets the text; otherwise that happens only when
                // the input is invalid and error display is on, which is the default.
                if (forceBindingUpdate || isInvalid && forceErrorDisplay != false) {
                    Focus();
                    var currentTex = _textBox.Text;
                    // Changing the text to another value and back makes it change twice, so
                    // anything tied to text changes, such as the InputText binding and its
                    // validation display, runs again while the final text stays the same.
                    _textBox.Text = "dummy_text";
                    _textBox.Text = currentTex;
                }
            }
            return !isInvalid;
        }
        void OnAbsorb() {
            if (IsInputValid()) {
                // The target folder is only described here; creating it is left to the absorb
                // callback.
                _absorb(_libraryFileInGlobalFolder, CreateTargetFolder());
            }
        }
        void OnChangeFolder(UIElement relativeTo) {
            // This guard stops the picker from opening twice; PickerClosed resets it.
            if (!PickerOpened) {
                PickerOpened = true;

                var p = relativeTo.GetCoordinates(Application.Current.RootVisual);
                // Places the picker 10 units beyond the element's bottom-right corner in root
                // coordinates. An element at (100, 50) of size 80×20 gives (190, 80).
                p = new Point(p.X + relativeTo.RenderSize.Width + 10, p.Y + relativeTo.RenderSize.Height + 10);

                _picker.SelectAndOpen(RelativePath, p, alignRight: true);
            }
        }
        void PickerClosed(object sender, EventArgs e) {
            PickerOpened = false;
            IsInputValid(forceBindingUpdate:true);
        }

        void PickerSelectedFolderChanged(object sender, Prototypes.Services.SelectedFolderChangedEventArgs e) {
            // The picker's relative folder is appended directly to the project folder's full name,
            // with no separator added. The UnderPath setter then notifies RelativePath.
            UnderPath = _project.ProjectFolder.FullName + e.RelativeFolder;
        }

        Folder CreateTargetFolder() {
            // For _underPath "X" and InputText "Buttons", Path.Combine yields "X" + platform
            // separator + "Buttons.library".
            return new Folder {
                Name = Path.Combine(_underPath, InputText + ".library")
            };
        }
        ValidateResult ValidateInput() {
            // The checks run in order and the first failure wins: empty, then characters not
            // allowed in a folder name, then a folder of that name already under _underPath.
            if (string.IsNullOrEmpty(InputText)) {
                return ValidateResult.Fail(ANewLibraryFileSaveEmptyInput);
            }
            var newLibraryFolderName = InputText + ".library";
            if (newLibraryFolderName != null && !newLibraryFolderName.IsValidFolderName()) {
                return ValidateResult.Fail(ANewLibraryFileNameInvalidCharsError);
            }
            if (newLibraryFolderName != null && Directory.Exists(Path.Combine(_underPath, newLibraryFolderName))) {
                return ValidateResult.Fail(ANewLibraryFileFolderExistsError);
            }
            return ValidateResult.Ok();
        }
        void SuggestLibraryFolderName() {
            // Writes the field directly, so no RelativePath notification is raised during
            // construction. The suggestion comes from BuildNonConflictingName, given the folder,
            // the original name and the ".library" extension.
            _underPath = _project.ScreenPartsFolderPath;
            var originalName = _originalFileName;
            InputText = FileExtensions.BuildNonConflictingName(_underPath, originalName, ".library", true);
        }
    }
}
