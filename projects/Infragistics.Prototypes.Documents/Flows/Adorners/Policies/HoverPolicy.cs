/*
 * Turns pointer gestures into a hover set of at most one item. Gestures arrive through
 * BeforeGestureProcessed, subscribed on activation. A move over a new item starts a one-shot timer
 * whose callback switches to the UI thread to publish that item. Presses, a focused tool task, or
 * leaving items without hitting an adorner clear the set at once. PolicyItems is the shared empty
 * array when nothing is hovered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Infragistics.Designers;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Model.Flows;

namespace Infragistics.Prototypes.Documents.Flows.Adorners.Policies
{
    /// <summary>
    /// Publishes the hovered item only after DelayDuration ms. It clears on a click, while a
    /// tool task has focus, or when the pointer leaves items and hits no adorner.
    /// </summary>
    public class HoverPolicy : ItemPolicy
    {
        private const int DelayDuration = 200;
        /// <summary>
        /// Holds either DataObject.EmptyDataObjects or a one-element array; HasActiveItems relies
        /// on the empty case being that exact instance.
        /// </summary>
        private DataObject[] _hoveredItem;
        private IToolServices _toolServices;
        private IGestureDispatchServices _gestureServices;
        private Timer _timer;
        /// <summary>
        /// The item waiting for the timer; Flush reads it on the UI thread.
        /// </summary>
        private DataObject _newItem;

        public bool HasActiveItems
        {
            get { return _hoveredItem != DataObject.EmptyDataObjects; }
        }


        public override IEnumerable<DataObject> PolicyItems
        {
            get { return _hoveredItem; }
        }

        protected override void OnActivated(IContainerServices container)
        {
            _toolServices = container.GetExportedValue<IToolServices>();
            _gestureServices = container.GetExportedValue<IGestureDispatchServices>();
            _gestureServices.BeforeGestureProcessed += OnNewGesture;
            _hoveredItem = DataObject.EmptyDataObjects;
        }

        protected override void OnDeactivated()
        {
            _gestureServices.BeforeGestureProcessed -= OnNewGesture;
        }

        private void OnNewGesture(object sender, GestureDispatchEventArgs args)
        {
            // Right-button gestures are ignored outright and neither set nor clear the hover.
            if (args.Gesture.InputGesture.Action == GestureAction.MouseRight || args.Gesture.InputGesture.Action == GestureAction.MouseRight2Up) return;
             var item = args.Gesture.ModelItem;

            // Prevent the hover policy from activating when a tool is active.

            // We're taking an explicit gesture so prevent any hover from continuing until the next hover gesture comes in.
            if (args.Gesture.InputGesture.Action == GestureAction.Down || _toolServices.ActiveTool.FocusedTask != null)
            {
                ClearItems();
                return;
            }

            if (item == null)
            {
                // With no model item, the hover is kept while the pointer is over any adorner and
                // is cleared only when no adorner is hit.
                if (args.Gesture.Adorners == null || !args.Gesture.Adorners.Any())
                    ClearItems();
                return;
            }

            if (args.Gesture.InputGesture.Action == GestureAction.Move)
            {
                // Hitting an adorner of any type other than these four leaves the hover unchanged;
                // the four listed types still let the item beneath them be hovered.
                if (args.Gesture.GetHitAdorner() != null
                    && !(args.Gesture.GetHitAdorner() is Infragistics.Prototypes.Documents.Adorners.DirectManipulationAdorner)
                    && !(args.Gesture.GetHitAdorner() is Infragistics.Prototypes.Documents.Adorners.EditInPlaceAdorner)
                    && !(args.Gesture.GetHitAdorner() is MoveResizeAdorner)
                    && !(args.Gesture.GetHitAdorner() is EmptyStepAdorner))
                    return;
                SetHoveredItem(item);
            }
        }

        private void SetHoveredItem(DataObject modelItem)
        {
            // Only a different item restarts the delay; moving within the item already published
            // changes nothing.
            if (!HasActiveItems || !ReferenceEquals(_hoveredItem[0], modelItem))
            {
                _newItem = modelItem;
                // One-shot: due after DelayDuration ms with an Infinite period, so it fires once
                // on a thread-pool thread.
                _timer = new Timer(s => Flush(), null, DelayDuration, System.Threading.Timeout.Infinite);
            }
        }

        private void Flush()
        {
            if (_timer != null)
            {
                // Timer callbacks run off the UI thread, so the swap and the event are marshalled
                // to the UI thread.
                UIElementExtensions.RunOnUi(() =>
                {
                    DataObject[] oldItems = _hoveredItem;
                    _hoveredItem = new[] { _newItem };
                    OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _hoveredItem, oldItems));
                }, false);
            }
        }

        private void ClearItems()
        {
            // A timer that fires after this call, before any new hover starts another, finds
            // _timer null and publishes nothing.
            _timer = null;
            if (_hoveredItem != DataObject.EmptyDataObjects)
            {
                DataObject[] oldItems = _hoveredItem;
                _hoveredItem = DataObject.EmptyDataObjects;
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _hoveredItem, oldItems));
            }
        }
    }
}
