/*
 * Offers an icon picker for one segment of a segmented toggle and writes the chosen icon back to
 * that segment. Load records the segment and starts from an empty Icon. UpdateModel later copies
 * only the chosen catalog id into a new Icon on that segment.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.IOS.Design.Actions
{
    public class SetSegmentedToggleItemIconAction : PickIconEditorAction
    {
        private SegmentedToggleItem _item;
        public SetSegmentedToggleItemIconAction(ViewDesignerServices services) : base(services)
        {
        }

        protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
        {
            _item = model as SegmentedToggleItem;
            // Only offered when the toggle's content type is Icon; other toggles get no icon
            // action.
            if (_item != null && _item.SegmentedToggle.ContentType == SegmentedToggleContentType.Icon)
            {
                // A fresh Icon is used instead of the segment's current one.
                IconModel = new Icon();
                return true;
            }

            return false;
        }

        protected override void UpdateModel(Icon icon)
        {
            // Load must have succeeded first, because _item is only set there. Only CatalogId is
            // carried over from the picked icon.
            _item.Icon = new Icon{CatalogId = icon.CatalogId};
        }
    }
}
