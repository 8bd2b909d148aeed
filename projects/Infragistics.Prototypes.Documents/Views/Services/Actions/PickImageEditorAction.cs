using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views.Controls;
using System;
using System.Windows;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    /// <summary>
    /// Editor action for picking an kImage in the current view.
    /// </summary>
    public class PickImageEditorAction : SelectableElementEditorActionBaseViewModel
    {
        #region Private readonly members

        private readonly ViewDesignerServices _services;

        #endregion

        #region Private mutable members

        private Image _model;
        private bool _isOpened;
        /// <summary>
        /// Set when Unload arrives while the image selector is still open, so the model can be
        /// released once the pick completes.
        /// </summary>
        private bool _hasBeenUnloaded;

        #endregion

        #region Constructors

        /// <summary>Creates an instance of the <see cref="PickImageEditorAction"/> class.</summary>
        /// <param name="services">Services for performing certain actions in the designer.</param>
        public PickImageEditorAction(ViewDesignerServices services)
            : base(services)
        {
            _services = services;
        }

        /// <summary>
        /// When it fails to load, it should be manually unloaded by calling this method,
        /// since usually Unload will not be called in this case.
        /// </summary>
        public override void Unload()
        {
            _hasBeenUnloaded = true;

            // While the selector is open, the pick callback still writes to _model, so clearing it
            // is postponed and replayed by the callback.
            if (!_isOpened)
            {
                _model = null;
            }
        }

        #endregion
        
        #region Public Methods

        /// <summary>
        /// Executes the EditorAction to alter its target DataObject. Use the insideTransaction boolean to indicate if
        /// a transaction was automatically begun around this method so that you don't need to wrap the change in an
        /// explicit transaction.
        /// </summary>
        /// <param name="insideTransaction">Indicates if a transaction encompasses this method.</param>
        public override void Execute(bool insideTransaction)
        {
            //set the path of the image
            Action<ResourceFile> setImageAction = (resource) =>
            {
                _model.SourcePath = Project.GetImageDocRef(resource.Name);
                Tooltip = SR.CurrentFile + resource.Name;
            };

            // Must be set before the selector is shown so that an Unload during selection keeps
            // _model alive for the callback.
            _isOpened = true;

            var selector = new ImageSelector(_services.EnvironmentServices, true);
            selector.Unloaded += ImageSelectorUnloaded;

            // A model with no SourcePath opens the selector with a null initial path.
            var initialPath = _model.SourcePath != null ? _model.SourcePath.FullName : null;
            selector.SelectImage((resource) =>
            {
                // Only open a transaction when the caller has not already begun one around
                // Execute.
                if (!insideTransaction)
                {
                    Services.ExecuteInsideTransaction("Pick Image File", () => setImageAction(resource));
                }
                else
                {
                    setImageAction(resource);
                }
                // Clear the open flag before replaying a pending Unload; otherwise Unload would
                // skip clearing _model again.
                _isOpened = false;

                if (_hasBeenUnloaded)
                {
                    Unload();
                }
            },
            initialPath);
        }

        #endregion

        #region Protected Methods

        /// <summary>When overridden, handles the loading process from the model of an editor.</summary>
        /// <param name="model">The model for the affected object.</param>
        /// <param name="reloadActionCallback">The action program for reloading of the target in the array.</param>
        /// <returns>If <c>true</c>, the widget should be shown; otherwise, <c>false</c>.</returns>
        protected override bool OnLoading(DataObject model, Action<EditorAction> reloadActionCallback)
        {
            // Releases the previous model first, unless a pick on it is still open, then resets
            // the flag so the new load is not treated as unloaded.
            Unload();
            _hasBeenUnloaded = false;

            _model = (Image)model;

            Description = SR.PickFile;

            var emptyFile = _model.SourcePath == null || string.IsNullOrEmpty(_model.SourcePath.FullName);
            // Shows the part after the first backslash, e.g. "Images\logo.png" becomes "logo.png";
            // with no backslash IndexOf gives -1, so the whole name is shown.
            Tooltip = SR.CurrentFile + (emptyFile ? SR.NotSet : _model.SourcePath.FullName.Substring(_model.SourcePath.FullName.IndexOf('\\') + 1));

            return true;
        }

        #endregion

        #region Private Event Handlers

        private void ImageSelectorUnloaded(object sender, RoutedEventArgs e)
        {
            _services.FocusDesignSurface();
        }

        #endregion
    }
}
