/*
 * Action that lets the user pick a catalog icon for a selected icon element, through a picker that
 * is created once and reused. The picker returns its choice through a callback, so while it is
 * open Unload only marks the action as unloaded. The callback applies the choice and then
 * completes the deferred unload. Closing the picker returns focus to the design surface.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views.Controls;
using System;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class PickIconEditorAction : SelectableElementEditorActionBaseViewModel
    {
        private ImageFileIconPicker _imageFileIconPicker;

        /// <summary>
        /// These two flags together keep IconModel alive until a pending pick has been applied.
        /// </summary>
        private bool _isOpened;
        private bool _hasBeenUnloaded;

        public PickIconEditorAction(ViewDesignerServices services)
            : base(services)
        {
            Description = SR.PickIcon;
        }

        protected Icon IconModel { get; set; }


        public override void Unload()
        {
            _hasBeenUnloaded = true;

            if (!_isOpened)
            {
                IconModel = null;
            }
        }

        public override void Execute(bool insideTransaction)
        {
            if (_imageFileIconPicker == null)
            {
                _imageFileIconPicker = new ImageFileIconPicker();

                // The close handler is attached once, together with the picker.
                _imageFileIconPicker.PickerClosed += IconPickerClosed;
            }

            _isOpened = true;

            _imageFileIconPicker.PickImage(IconModel, (icon) =>
            {
                Action action = null;
                if (insideTransaction)
                {
                    UpdateModel(icon);
                }
                else
                {
                    this.Services.ExecuteInsideTransaction(SR.TransactionChangeIcon, action ?? (action = () => UpdateModel(icon)));
                }

                _isOpened = false;

                if (_hasBeenUnloaded)
                {
                    this.Unload();
                }
            });
        }

        protected virtual void UpdateModel(Icon icon)
        {
            IconModel.CatalogId = icon.CatalogId;
            // Path is reset to empty whenever a catalog icon is chosen.
            IconModel.Path = string.Empty;
        }

    	protected override bool OnLoading(DataObject model, System.Action<Controls.Design.EditorAction> reloadActionCallback)
        {
            Unload();

            // Reset after the Unload call above, which set it to true.
            _hasBeenUnloaded = false;
            IconModel = model as Icon;

            return IconModel != null;
        }

        private void IconPickerClosed(object sender, EventArgs e)
        {
            this.Services.FocusDesignSurface();
        }
    }
}
