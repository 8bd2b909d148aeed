/*
 * Opens an image-file icon picker for a selected Icon model. The picked icon's catalog id is
 * written to the model and its path is cleared, in a transaction unless the caller already holds
 * one. The picker is created on first use and reused, and closing it refocuses the design surface.
 * While the picker is open, Unload keeps the icon model so the result can still be applied; the
 * deferred unload then runs after the picker's callback.
 */
using System;
using Infragistics.Designers.Services;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class PickIconEditorAction : SelectableElementEditorActionBaseViewModel
    {
        ImageFileIconPicker _imageFileIconPicker;
        /// <summary>
        /// True while the picker is open. It keeps Unload from clearing IconModel before the result
        /// arrives.
        /// </summary>
        bool _isOpened;
        /// <summary>
        /// Records an Unload request that arrived during picking, so that it can be completed
        /// afterwards.
        /// </summary>
        bool _hasBeenUnloaded;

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
                IconModel = null;
        }

        public override void Execute(bool insideTransaction)
        {
            if (_imageFileIconPicker == null)
            {
                // The closed handler is attached only at creation, so reusing the picker never
                // adds duplicate subscriptions.
                _imageFileIconPicker = new ImageFileIconPicker();
                _imageFileIconPicker.PickerClosed += IconPickerClosed;
            }
                
            _isOpened = true;

            _imageFileIconPicker.PickImage(IconModel, res => {
                if (insideTransaction)
                {
                    UpdateModel(res);
                }
                else
                {
                    Services.ExecuteInsideTransaction(SR.TransactionChangeIcon, () =>
                    {
                        UpdateModel(res);
                    });
                }

                // The open flag is cleared before the pending Unload runs, so that Unload now
                // clears IconModel.
                _isOpened = false;
                if (_hasBeenUnloaded)
                    Unload();
            });
        }

        protected virtual void UpdateModel(Icon icon)
        {
            IconModel.CatalogId = icon.CatalogId;
            // The path is emptied so that the icon is identified only by the catalog id.
            IconModel.Path = string.Empty;
        }

        protected override bool OnLoading(DataObject model, Action<EditorAction> reloadActionCallback)
        {
            Unload();
            // The reset has to follow Unload, because Unload itself sets the flag.
            _hasBeenUnloaded = false;
            IconModel = model as Icon;

            return (IconModel != null);
        }

        private void IconPickerClosed(object sender, EventArgs e)
        {
            Services.FocusDesignSurface();
        }
    }
}
