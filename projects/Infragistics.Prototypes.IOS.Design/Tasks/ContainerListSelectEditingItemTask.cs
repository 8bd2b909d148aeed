/*
 * Turns a mouse gesture on a container list into the list item to edit, by hit-testing the list's
 * header buttons and pairing each button with a list item through a shared item key. GetItemToEdit
 * picks the item, and SelectItem then keeps the header and the list selected on that same key.
 */
using Infragistics.Designers.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Tasks;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Linq;

namespace Infragistics.Prototypes.IOS.Design.Tasks
{
    public class ContainerListSelectEditingItemTask : SelectEditingItemTask<ContainerList, ContainerListItem, ItemEventArgs>
    {
        private readonly ViewDesignerServices _designerServices;

        public ContainerListSelectEditingItemTask(ViewDesignerServices designerServices) : base(designerServices)
        {
            this._designerServices = designerServices;
        }

        protected override ContainerListItem GetItemToEdit(Designers.Input.MouseGesture gesture, ContainerList rootContainerParent)
        {
            var target = this._designerServices.ModelViewServices.GetModelsAt<ButtonBarItem>(gesture.MouseHostPosition, delegate(DataObject model)
            {
                return rootContainerParent.Header.FindItem((it) => it == model) != null;
            }).FirstOrDefault();

            // Returns null when the click hits no button in this list's header, and also when the
            // button hit is already selected. Only an unselected button maps, by key, to its list
            // item.
            if (target == null) return null;

            if (!target.IsSelected)
            {
                return rootContainerParent.Items.FirstOrDefault((it) => ContainerListControl.GetItemKey(it) == ContainerListControl.GetItemKey(target));
            }
            return null;
        }

        protected override void SelectItem(ContainerList parent, ContainerListItem item)
        {
            // The header is selected first and then the list itself. Both lookups match by key, so
            // a header button and a list item with equal keys stay paired.
            var bbi = parent.Header.FindItem((it) => ContainerListControl.GetItemKey(it) == ContainerListControl.GetItemKey(item));

            parent.Header.SelectItem(bbi);
            parent.SelectItem(item);
        }
    }
}
