/*
 * Turns designer gestures into moves into and out of container edit mode. A double-click, the
 * Enter key, or a press and release on the same opted-in control enters a container through
 * EditContainer. Escape steps back one breadcrumb level. Every lookup and change goes through the
 * shared ViewDesignerServices. The only state kept between calls is _control: the left button down
 * handler sets it, and the next button up handler reads it and then clears it, so the click path
 * needs down then up in that order.
 */
using System.Linq;
using System.Windows;
using Infragistics.Designers.Features;
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using ControlContentsEditServices=Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices;


namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    public class ContainerEditTask:BaseTask
    {
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Control under the pointer at left button down whose ContainerDesignMetadata has
        /// IsSelectableAcrossEditMode set; otherwise it keeps its earlier value until the next
        /// button up resets it to null.
        /// </summary>
        private Control _control;

        public ContainerEditTask(ViewDesignerServices services)
        {
            _services = services;
            // The double-click, Escape and mouse-button handlers cast e.Parameter to GestureData,
            // so these inputs must deliver that type.
            SubscribeAndActivate(DoubleClickInput, OnDoubleClick, false);
            SubscribeAndActivate(EnterKeyDownInput, OnEnterPressed, false);
            SubscribeAndActivate(EscapeKeyInput, OnEndEdit, false);
            SubscribeAndActivate(LeftButtonDownInput, LeftButtonDown, false);
            SubscribeAndActivate(LeftButtonUpInput, LeftButtonUp, false);
        }

        private void OnEndEdit(object sender, ExecutedToolEventArgs e)
        {
            // Setting Handled on this data marks the Escape gesture as consumed.
            var gestureData = (GestureData) e.Parameter;
            if (_services.InteractiveOperationsServices.OperationInProgress)
                // Interactive operation is in progress. Gesture data is already handled
                return;

            // The active layer is the bottom of the breadcrumb stack, so Escape there does nothing
            // and the gesture stays unhandled.
            if (_services.ContainerEditServices.CurrentContainer.Control != _services.LayerManager.ActiveLayer)
            {
                // The selection is cleared before popping, so no element of the inner container
                // stays selected in the outer context.
                _services.SelectionServices.UnselectAll();
                _services.ContainerEditServices.PopCurrentBreadcrumbContainer(ControlContentsEditServices.ContainerEditSource.UserInteractive);
                gestureData.Handled = true;
            }
        }

        private void OnEnterPressed(object sender, ExecutedToolEventArgs e)
        {
            if (_services.InteractiveOperationsServices.OperationInProgress)
                // Interactive operation is in progress. Gesture data is already handled
                return;
            var selection = _services.SelectionServices.Selection;
            // With zero or several selected elements, Enter does nothing.
            if (selection.Count != 1)
                return;
            // For an items control with a selected item, the root container of that item is used
            // instead of the control's own.
            IRootContainer container = GetRootContainer(selection.Single());
            if (container != null)
                EditContainer((DataObject)container.EditingObject);
        }

        /// <summary>
        /// Only prepares click-to-edit; the edit itself happens in LeftButtonUp.
        /// </summary>
        private void LeftButtonDown(object sender, ExecutedToolEventArgs e)
        {
            GestureData gestureData = (GestureData)e.Parameter;
            MouseGesture mouseGesture = (MouseGesture)gestureData.InputGesture;
            Point mousePosition = mouseGesture.MouseHostPosition;
            var context = _services.ContainerEditServices.EditingObject;
            // A press on an adorner of an element inside the current editing context belongs to
            // normal editing, so nothing is recorded.
            if (_services.GetHitAdornerModel(mousePosition, adorner => adorner.AdornedModel is ViewElement adorned && context.IsAncestorOf(adorned)) != null)
                return;

            // The same goes for a press on a visible control inside the current context.
            if (_services.GetHitModel(mousePosition,
                m => m is Control && context.IsAncestorOf((Control)m) && ((Control)m).IsVisible) != null)
                return;

            // An adorner hit wins over a model hit, because the adorner predicate accepts any
            // adorner.
            var hitModel = _services.GetHitAdornerModel(mousePosition, adorner => true) ??
                _services.GetHitModel(mousePosition,
                m => _services.SelectionServices.IsSelected(m) || _services.IsSelectable(m) || _services.IsSubSelectable(m));

            var control = hitModel as Control;
            if (control != null)
            {
                var metadata = control.GetDataType().GetMetadata<ContainerDesignMetadata>();
                // Without metadata, or without the opt-in flag, _control is left unchanged.
                if (metadata != null)
                    if (metadata.IsSelectableAcrossEditMode)
                        _control = control;
            }
        }

        private void LeftButtonUp(object sender, ExecutedToolEventArgs e)
        {
            if (_control == null)
                return;
 
            GestureData gestureData = (GestureData)e.Parameter;
            MouseGesture mouseGesture = (MouseGesture)gestureData.InputGesture;
            Point mousePosition = mouseGesture.MouseHostPosition;

            var hitModel = _services.GetHitAdornerModel(mousePosition, adorner => true) ??
                _services.GetHitModel(mousePosition,
                m => _services.SelectionServices.IsSelected(m) || _services.IsSelectable(m) || _services.IsSubSelectable(m));

            var control = hitModel as Control;
            // The click counts only when the release hits the same control as the press and
            // SameItemsControl holds for it and the editing object; Handled is set only if the
            // container was entered.
            if (_control == control)
                if (ItemExtensions.SameItemsControl(_services.ContainerEditServices.EditingObject as Control, _control))
                    if (EditContainer(_control, mousePosition))
                        gestureData.Handled = true;
            // Always reset, so every click starts fresh.
            _control = null;
        }
        /// <summary>
        /// Hit-test filter for double-clicks; it accepts only Control instances.
        /// </summary>
        private bool IsSelectableOnDoubleClick(DataObject model)
        {
            var control = model as Control;           
            if (control == null)
                return false;
            if(_services.SelectionServices.IsSelectedOrSubselected(control) || _services.IsSelectable(control))
                return true;
            // A sub-selectable control passes if it is an item whose parent container's owner is
            // selectable, or if TreeHelper.IsAncestor holds for it and the editing object; a
            // non-item passes if its parent element is selectable.
            if (_services.IsSubSelectable(control))
            {
                var iitem = control as IItem;
                if (iitem != null)
                {
                    if (_services.IsSelectable(iitem.ParentContainer.Owner) ||
                        _services.TreeHelper.IsAncestor(control, _services.ContainerEditServices.EditingObject))
                        return true;
                }
                else if(_services.IsSelectable(control.ParentElement))                
                    return true;
            }
            // Fallback: the control must be the editing object or related to it by
            // IsAncestorOrSelf, and it must have a usable root container.
            return _services.TreeHelper.IsAncestorOrSelf(control, _services.ContainerEditServices.EditingObject) && HasRootContainer(model);
            
        }

        /// <summary> Enter edit mode on a children control by double clicking on it. Control should be a direct descendant of currently edited one</summary>
        private void OnDoubleClick(object sender, ExecutedToolEventArgs e)
        {
            GestureData gestureData = (GestureData)e.Parameter;
            MouseGesture mouseGesture = (MouseGesture)gestureData.InputGesture;
            Point mousePosition = mouseGesture.MouseHostPosition;

            var onDoubleClickModel = _services.GetHitAdornerModel(mousePosition, adorner => true, IsSelectableOnDoubleClick) ??
               _services.GetHitModel(mousePosition, IsSelectableOnDoubleClick);
            var hitModel = onDoubleClickModel as Control;
            // The && binds before ||, so the test reads (ItemBase and not ListItem) or GridCell: a
            // ListItem continues, but a GridCell or any other item returns with the gesture
            // unhandled.
            if (hitModel is ItemBase && hitModel is ListItem==false || hitModel is GridCell)
                return;

            // Set when the hit should be entered: it has a root container, it is sub-selectable,
            // or it is replaced by the selected item of an items control or by the Instance of a
            // list item's shared-part content.
            bool forceEdit = false;
            if (hitModel != null)
            {
                if (!HasRootContainer(hitModel))
                {
                    if (_services.IsSubSelectable(hitModel))
                    {
                        forceEdit = true;
                    }
                    else
                    {                       
                        var itemsControl = hitModel as IItemsControl;
                        if (itemsControl != null)
                        {
                            ItemBase selectedItemBase = itemsControl.Children.OfType<ItemBase>()
                                .FirstOrDefault(it => it.IsSelected);
                            // An items control with no selected item, or whose selected item lacks
                            // a root container, ends the double-click unhandled.
                            if (selectedItemBase == null)
                                return;
                            if (!HasRootContainer(selectedItemBase))
                                return;
                            hitModel = selectedItemBase;
                            forceEdit = true;
                        }
                        else
                        {
                            var listItem = hitModel as ListItem;
                            if (listItem != null)
                            {
                                var sharedPart = listItem.Content as ISharedPart;
                                if (sharedPart != null)
                                {
                                    hitModel = sharedPart.Instance;
                                    forceEdit = true ;
                                }
                            }
                        }
                    }
                }
                else
                    forceEdit = true;
            }

            // Runs before any entry, so a double-click that leaves an edited template ends that
            // edit instead of entering a container.
            if (hitModel == null || forceEdit)
            {
                if (IsExitingEditedTemplate(hitModel))
                {
                    _services.ContainerEditServices.EndEditCurrentContainer(ControlContentsEditServices.ContainerEditSource.UserInteractive); 
                    gestureData.Handled = true;
                    return;
                }
            }
            // A non-null hit that did not set forceEdit falls through both branches and leaves the
            // gesture unhandled.
            if (hitModel == null)
            {
                //Double-clicking at any empty area inside the main layout will start editing the main layout.
                if (_services.ContainerEditServices.EditingObject != _services.LayerManager.ActiveLayer)
                {
                    EditContainer(_services.LayerManager.ActiveLayer, mousePosition);
                    gestureData.Handled = true;
                }
            }
            else if (forceEdit)
            {
                // Models with a root container go through EditContainer, which also reselects at
                // the pointer. Sub-selectable ones are entered directly and their cell is
                // activated, with no selection change. Handled is set even if EditContainer
                // returned false.
                if (HasRootContainer(hitModel))
                    EditContainer(hitModel, mousePosition);
                else if (_services.IsSubSelectable(hitModel))
                {
                    _services.ContainerEditServices.EditContainer(hitModel, ControlContentsEditServices.ContainerEditSource.UserInteractive);
                    _services.ControlDesignServices.ActivateCell(hitModel);
                }
                gestureData.Handled = true;
            }
        }

        private bool IsExitingEditedTemplate(DataObject activatedModel)
        {
            //Double-clicking at the empty layout area or another object when editing a template must switch context to the template base control from where a template was invoked.
            var templates = _services.TemplateEditorServices;
            var editingObject = _services.ContainerEditServices.EditingObject;
                                    
            // True only while a template is being edited, the editing object is that template or
            // its Content, and the double-click hit empty space (null) or the active layer.
            return templates.IsEditingTemplate 
                && (templates.EditedTemplate == editingObject || templates.EditedTemplate.Content == editingObject)
                // If activating or hitting an empty layout area
                && (activatedModel == null || activatedModel == _services.LayerManager.ActiveLayer);
        }
        

        private bool HasRootContainer(DataObject element)
        {
            var container = GetRootContainer(element);
            // An adapter result whose Container is null counts as having no root container.
            return container != null && container.Container != null;
        }

        private IRootContainer GetRootContainer(DataObject element)
        {
            // Only the first selected ItemBase child is used; if no child is selected, the element
            // itself is adapted.
            IItemsControl itemsControl = element as IItemsControl;
            if (itemsControl != null)
            {
                ItemBase selectedItemBase = itemsControl.Children.OfType<ItemBase>()
                                .FirstOrDefault(ib => ib.IsSelected);
                if (selectedItemBase != null)
                    return _services.AdapterService.Get<IRootContainer>(selectedItemBase);
            }
            return _services.AdapterService.Get<IRootContainer>(element);
        }

        private bool EditContainer(DataObject model)
        {                      
            
            // Applies the same selected-item substitution as GetRootContainer, so the equality
            // check below compares against the item actually being entered.
            var itemsControl = model as IItemsControl;
            if (itemsControl != null)
            { //if an item is selected, edit its container
                ItemBase selectedItemBase = itemsControl.Children.OfType<ItemBase>().FirstOrDefault(ib => ib.IsSelected);
                if (selectedItemBase != null)
                    model = selectedItemBase;
            }
            // Already editing this model counts as success, with no further action.
            if (model == _services.ContainerEditServices.EditingObject)
                return true;
            IRootContainer root = GetRootContainer(model);
            if (root == null)
                return false;
            if(root.Container==null)
                return false;

            // A container whose control has empty model bounds is not entered, and false is
            // returned.
            if (_services.TreeServices.GetModelBounds(root.Container.Control).IsEmpty)
                return false;

            // The model is passed with an as cast to ViewElement, so a model of another type
            // arrives as null.
            _services.ContainerEditServices.EditContainer(model as ViewElement, ControlContentsEditServices.ContainerEditSource.UserInteractive);
            return true;
        }

        private bool EditContainer(DataObject model, Point gesturePosition)
        {
            // The selection changes only when the container was entered. The topmost model at the
            // gesture point becomes the only selection; if there is none, everything is
            // unselected. The result is passed through to the caller.
            bool result = EditContainer(model);
            if (result)
            {
                var topmostModel = _services.ModelViewServices.GetTopmostModelAt(gesturePosition);
                if (topmostModel != null)
                    _services.SelectionServices.SelectOnly(topmostModel);
                else _services.SelectionServices.UnselectAll();
            }
            return result;
        }

    }
}
