/*
 * Lets the user switch which item of an items control is being edited, while the designer's root
 * container is the content of one of those items. RootContainerChanged activates the
 * left-button-up input only while the root container's parent element is a TItem, and deactivates
 * it otherwise. On release, GetItemToEdit hit-tests for a sibling TItem under the mouse. If the
 * hit is a different item, a single transaction selects it in the parent, enters container editing
 * on it and clears the selection. Subclasses can override both the hit test and the selection
 * step.
 */
using System;
using System.Linq;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Page = Infragistics.Prototypes.Model.Views.Page;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Documents.Views.Tasks {
    public partial class SelectEditingItemTask<TParent, TItem, TItemEventArgs> : BaseTask
            where TParent : ItemsControl<TItem, TItemEventArgs>
            where TItem : ItemBase
            where TItemEventArgs : EventArgs {
        private readonly ViewDesignerServices _designerServices;
        /// <summary>
        /// Tracks whether LeftButtonUpInput is currently activated, so repeated root-container
        /// changes neither activate nor deactivate it twice. The input is subscribed in the
        /// constructor but stays inactive until the first qualifying change.
        /// </summary>
        private bool _active;


        public SelectEditingItemTask(ViewDesignerServices designerServices) {
            _designerServices = designerServices;
            _designerServices.RootContainerChanged += RootContainerChanged;

            // LeftButtonUp is used instead of pressed so that it doesn't conflict with allowing selecting other items on the
            // container being edited while on edit mode.
            Subscribe(LeftButtonUpInput, LeftButtonUp);
        }

        /// <summary>
        /// Returns the first TItem model under the mouse position that belongs to the parent's
        /// Items collection, or null when none does. Models belonging to other controls are
        /// filtered out by the predicate.
        /// </summary>
        protected virtual TItem GetItemToEdit(MouseGesture gesture, TParent rootContainerParent) {
            return _designerServices.ModelViewServices.GetModelsAt<TItem>(gesture.MouseHostPosition,
                    model => rootContainerParent.Items.Contains(model))
                .FirstOrDefault();
        }

        private void LeftButtonUp(object sender, ExecutedToolEventArgs e) {
            // The item currently being edited is the parent element of the root container's
            // control. It is null when no container is being edited or when that parent is not a
            // TItem.
            var item = _designerServices.GetRootContainer().Control?.ParentElement as TItem;
            var parent = item?.ParentElement as TParent;
            // Without a TParent parent there is nothing to switch to, so the hit test is skipped.
            var toEdit = parent == null ? null : GetItemToEdit((MouseGesture)((GestureData)e.Parameter).InputGesture, parent);
            // One undo step: selecting the clicked item ends the current item's edit
            // (ItemRootContainer), then the edit enters the clicked one.
            if (toEdit != null && toEdit != item)
                _designerServices.ExecuteInsideTransaction(SR.ChangeSelectedTabWhileEditingTabitem, () => {
                    SelectItem(parent, toEdit);
                    _designerServices.ContainerEditServices.EditContainer(toEdit);
                    // Clearing the selection last leaves nothing selected inside the newly edited
                    // item.
                    _designerServices.SelectionServices.UnselectAll();
                });
        }

        protected virtual void SelectItem(TParent parent, TItem item) {
            parent.SelectItem(item);
        }

        private void RootContainerChanged(object sender, EventArgs e) {
            ViewElement parent = _designerServices.GetRootContainer().Control?.ParentElement;
            var item = parent as TItem;
            if (item != null) {
                if (!_active) {
                    Activate(LeftButtonUpInput);
                    _active = true;
                }
                
            } else if (_active) {   
                Deactivate(LeftButtonUpInput);
                _active = false;
            }
        }
    }
}
