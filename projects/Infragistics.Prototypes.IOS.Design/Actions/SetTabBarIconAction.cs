/*
 * Offers the inherited icon picker for tab bar items; Load must run before the picker is used,
 * since it stores the item and seeds the picker's model.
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
    public class SetTabBarIconAction : PickIconEditorAction
    {
        /// <summary>
        /// Replaced on every Load, so it becomes null after a Load that returns false.
        /// </summary>
        private TabBarItem _item;

        public SetTabBarIconAction(ViewDesignerServices services) : base(services)
        {
        }

        /// <summary>
        /// Any tab bar item qualifies.
        /// </summary>
        protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
        {
            _item = model as TabBarItem;
            if (_item != null)
            {
                // Unlike the segment action, this starts from the item's current icon instance.
                IconModel = _item.Icon;
                return true;
            }
            // Any other model, including null, makes the action unavailable and leaves IconModel
            // unchanged.
            return false;
        }
    }
}
