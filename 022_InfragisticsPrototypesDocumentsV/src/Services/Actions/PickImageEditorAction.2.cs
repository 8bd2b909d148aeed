/*
 * Action that lets the user choose an image file for a selected image element. Loading sets the
 * label and a tooltip naming the current file. Execute opens an image selector starting at the
 * current path. The selection callback sets the image's source path to a project document
 * reference and updates the tooltip, inside its own transaction unless the caller holds one. While
 * the selector is open, Unload only marks the action, and the callback finishes clearing the
 * model.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class PickImageEditorAction : SelectableElementEditorActionBaseViewModel
    {
        private readonly ViewDesignerServices _services;
        private Image _model;

        private bool _isOpened;
        private bool _hasBeenUnloaded;

        public PickImageEditorAction(ViewDesignerServices services)
            : base(services)
        {
            _services = services;
        }

        public override void Unload()
        {
            _hasBeenUnloaded = true;

            if (!_isOpened)
            {
                _model = null;
            }
        }

        public override void Execute(bool insideTransaction)
        {
            Action<ResourceFile> setImageAction = (resource) =>
            {
                _model.SourcePath = Model.Project.GetImageDocRef(resource.Name);
                Tooltip = SR.CurrentFile + resource.Name;
            };

            _isOpened = true;

            var imageSelector = new ImageSelector(_services.EnvironmentServices, true);
            // When the selector unloads, focus returns to the design surface.
            imageSelector.Unloaded += ImageSelectorUnloaded;

            var path = _model.SourcePath != null ? _model.SourcePath.FullName : null;
            imageSelector.SelectImage(resource =>
            {
                if (!insideTransaction)
                    this.Services.ExecuteInsideTransaction("Pick Image File", () => setImageAction(resource));
                else setImageAction(resource);
                // Cleared only after the new path is applied, so an Unload during selection does
                // not null _model before the callback uses it.
                _isOpened = false;

                if (_hasBeenUnloaded)
                {
                    this.Unload();
                }
            }, path);
        }

        protected override bool OnLoading(DataObject model, Action<Controls.Design.EditorAction> reloadActionCallback)
        {
            Unload();

            _hasBeenUnloaded = false;
            _model = (Image)(object)model;
            Description = SR.PickFile;
            bool isEmpty = _model.SourcePath == null || string.IsNullOrEmpty(_model.SourcePath.FullName);
            // Example: the full name "images\logo.png" shows "logo.png" after the CurrentFile
            // text. With no backslash, IndexOf returns -1, the substring starts at 0, and the
            // whole name is kept.
            Tooltip = SR.CurrentFile + (isEmpty ? SR.NotSet : _model.SourcePath.FullName.Substring(_model.SourcePath.FullName.IndexOf('\\') + 1));
            return true;
        }

        private void ImageSelectorUnloaded(object sender, RoutedEventArgs e)
        {
            _services.FocusDesignSurface();
        }
    }
}
