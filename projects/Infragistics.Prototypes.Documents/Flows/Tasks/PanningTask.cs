/*
 * Pans the viewport when a press-hold-move starts on something unselected with no modifier keys
 * held. StartPan records the viewport center, focuses this task on the active tool and begins a
 * transactional mouse-move operation. Each hold-move passes the pointer to the helper, whose
 * ExecutePan callback shifts the center against the drag. Release deactivates the inputs, clears
 * focus and ends the operation.
 */
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using System;
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Prototypes.Documents.Flows.Tasks
{
    /// <summary>
    /// Represents a task that pans the viewport
    /// </summary>
    /// <QualityBand>Preview</QualityBand>	
    /// <exclude/>
    public class PanningTask : Documents.Tasks.BaseTask
    {
        private readonly DesignerServices _services;
        /// <summary>
        /// One helper reused for every pan; it tracks the pointer delta that ExecutePan reads.
        /// </summary>
        private readonly TransactionalMouseMoveOperationHelper _operationHelper;
        /// <summary>
        /// Viewport center at pan start; ExecutePan offsets from this value rather than from the
        /// current center, because the helper's delta is measured from the press.
        /// </summary>
        private Point _initialCenter;

        public PanningTask(DesignerServices services)
        {
            _services = services;
            _operationHelper = new TransactionalMouseMoveOperationHelper(services, false);

            SubscribeAndActivate(PressHoldMoveInput, StartPan);
            Subscribe(HoldMoveInput, Pan);
            Subscribe(ReleaseInput, EndPan);
        }

        public void StartPan(object sender, ExecutedToolEventArgs args)
        {
            var data = (GestureData)args.Parameter;
            var gesture = (PressHoldMoveGesture)data.InputGesture;

            var hitAdorner = data.GetHitAdorner();
            // Presses on a selected item, on an adorner of a selected item, or with Ctrl, Shift or
            // Alt held are left unhandled and start no pan.
            if (_services.SelectionServices.Selection.Contains(data.ModelItem) || (hitAdorner != null && _services.SelectionServices.Selection.Contains(hitAdorner.AdornedModel))||IsKeepCurrentSelection(gesture))
                return;

            
            Activate(HoldMoveInput);
            Activate(ReleaseInput);
			
            var tool = _services.ToolServices.ActiveTool;
            if (tool != null)
            {
                tool.SetFocusedTask(this);
            }

            var source = gesture.OriginalPosition;
            _initialCenter = _services.ViewportServices.ViewportCenter;
            _operationHelper.BeginOperation(source, ExecutePan, null);

            data.Handled = true;
        }

        private void Pan(object sender, ExecutedToolEventArgs args)
        {
            var data = (GestureData)args.Parameter;
            var gesture = (MouseGesture)data.InputGesture;

            var destination = gesture.MousePosition;

            _operationHelper.Move(destination);
        }

        private void EndPan(object sender, ExecutedToolEventArgs args)
        {
            Deactivate(HoldMoveInput);
            Deactivate(ReleaseInput);

            var tool = _services.ToolServices.ActiveTool;
            // Clears focus only while this task still holds it, so another task's focus is left
            // intact.
            if (tool != null && tool.FocusedTask == this)
            {
                tool.CleanFocusedTask();
            }

            _operationHelper.EndOperation(false);
        }

        private void ExecutePan()
        {
            // Converts the screen delta to model units, treating Zoom as a percentage: at Zoom 200
            // the ratio is 0.5, so a 40-pixel drag moves the center 20 units the opposite way.
            var ratio = 100.0 / _services.ViewportServices.Zoom;

            var center = _services.ViewportServices.ViewportCenter;
            center.X = _initialCenter.X - _operationHelper.CurrentDelta.X * ratio;
            center.Y = _initialCenter.Y - _operationHelper.CurrentDelta.Y * ratio;

            _services.ViewportServices.ViewportCenter = center;
        }

        #region Supporting Methods

         private static bool IsKeepCurrentSelection(InputGesture gesture)
        {
            return ((gesture.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift | ModifierKeys.Alt)) != ModifierKeys.None);
        }

        #endregion
    }
}
