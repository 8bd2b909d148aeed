/*
 * Turns mouse gestures on the flow designer into selection changes through the shared
 * DesignerServices. A press-hold-move that misses every move/resize adorner while Ctrl, Shift or
 * Alt is held starts a MouseSelectionTool at the gesture's positions; without a modifier, this
 * handler leaves the drag alone. A left-button release picks the item under the pointer,
 * preferring the model adorned by a hit adorner. Depending on the modifiers and whether that item
 * is already selected, it then selects the item alone, adds it, removes it, or clears the
 * selection.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Designers.Input;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Flows.Adorners;
using Infragistics.Prototypes.Documents.Tools;
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents.Flows.Tasks
{
    /// <summary>
    /// Represents the selection task in the flow designer
    /// </summary>
    public class SelectionTask : BaseTask
    {
        /// <summary>
        /// Supplies the tool and selection services used by both handlers.
        /// </summary>
        private readonly DesignerServices _services;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionTask"/> class.
        /// </summary>
        /// <param name="services">The services.</param>
        public SelectionTask(DesignerServices services)
        {
            _services = services;

            // Mouse selection
            SubscribeAndActivate(PressHoldMoveInput, OnMouseSelection, false);

            // Regular selection
            SubscribeAndActivate(LeftButtonUpInput, OnSelect, false);
        }

        /// <summary>
        /// Called when [mouse selection].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs" /> instance containing the event data.</param>
        private void OnMouseSelection(object sender, ExecutedToolEventArgs args)
        {
            // Both casts assume the tool passes a GestureData carrying a MouseGesture; anything
            // else throws InvalidCastException.
            var gestureData = (GestureData)args.Parameter;
            var mouseGesture = (MouseGesture) gestureData.InputGesture;

            var adorner = gestureData.GetHitAdorner<MoveResizeAdorner>();
            if (adorner == null)
            {
                // Any one of Ctrl, Shift or Alt counts, and which one is held makes no difference.
                var modifiersPressed = (mouseGesture.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift | ModifierKeys.Alt)) != 0;
                if (modifiersPressed)
                {
                    // modifiersPressed is always true at this point, so the tool is always told a
                    // modifier was held.
                    _services.ToolServices.ActivateTool(new MouseSelectionTool(mouseGesture.MousePosition,
                                                                               mouseGesture.MouseHostPosition, modifiersPressed));
                }
            }
        }

        /// <summary>
        /// Called when [select].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs" /> instance containing the event data.</param>
        private void OnSelect(object sender, ExecutedToolEventArgs args)
        {
            var gestureData = (GestureData)args.Parameter;
            var mouseGesture = (MouseGesture)gestureData.InputGesture;

            var modifiersPressed = (mouseGesture.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift | ModifierKeys.Alt)) != 0;

            var hitAdorner = gestureData.GetHitAdorner();

            // An adorner hit takes priority over the model item under the pointer, so clicking a
            // selection handle acts on the model that handle adorns.
            var hitModelItem = (hitAdorner != null ) ? hitAdorner.AdornedModel : gestureData.ModelItem;

            if ((hitModelItem != null) && _services.SelectionServices.Selection.Contains(hitModelItem))
            {
                // A modifier-click on the item body toggles it off: with A and B selected,
                // Ctrl-clicking A leaves only B. A click through an adorner, even with a modifier,
                // narrows the selection to that item.
                if (modifiersPressed && hitAdorner == null)
                {
                    _services.SelectionServices.Unselect(hitModelItem);
                }
                else
                {
                    _services.SelectionServices.SelectOnly(hitModelItem);
                }
            }
            else
            {
                if (hitModelItem != null)
                {
                    if (modifiersPressed)
                    {
                        // Copies the current selection, appends the item and passes the whole list
                        // to Select: with A selected, Shift-clicking C selects A and C.
                        var selection = new List<DataObject>(_services.SelectionServices.Selection) {hitModelItem};
                        _services.SelectionServices.Select(selection);
                    }
                    else
                    {
                        _services.SelectionServices.SelectOnly(hitModelItem);
                    }
                }
                else
                {
                    // Clicking empty space clears the selection only without modifiers, so a
                    // modifier-click on empty canvas keeps the selection.
                    if (!modifiersPressed)
                    {
                        _services.SelectionServices.UnselectAll();
                    }
                }
            }
        }
    }
}
