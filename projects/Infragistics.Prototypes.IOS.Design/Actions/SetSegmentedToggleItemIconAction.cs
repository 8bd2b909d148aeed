/*
 * Sets the icon of a single segmented toggle item through an icon picker. Load keeps the item and
 * gives the picker a fresh Icon to work on. UpdateModel later copies only the chosen CatalogId
 * into a new Icon on the kept item, so it depends on Load having succeeded.
 */
using System;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Services.Actions;

namespace Infragistics.Prototypes.IOS.Design.Actions
{
    public class SetSegmentedToggleItemIconAction : PickIconEditorAction
    {
        private SegmentedToggleItem _item;

        public SetSegmentedToggleItemIconAction(ViewDesignerServices services) : base(services)
        {
        }

        /// <summary>
        /// Available only for an item that belongs to a toggle whose content type is Icon.
        /// </summary>
        protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
        {
            _item = model as SegmentedToggleItem;

            // Items not attached to a toggle are rejected before ContentType is read.
            if (_item == null || _item.SegmentedToggle == null)
                return false;

            if (_item != null && _item.SegmentedToggle.ContentType == SegmentedToggleContentType.Icon)
            {
                IconModel = new Icon();
                return true;
            }

            return false;
        }

        protected override void UpdateModel(Icon icon)
        {
            // A new Icon is built, so the item never holds the picker's instance; only CatalogId
            // is carried over.
            _item.Icon = new Icon { CatalogId = icon.CatalogId };
        }
    }
}
