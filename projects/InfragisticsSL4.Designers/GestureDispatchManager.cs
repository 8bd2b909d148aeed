using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Infragistics.Designers.Features;
using Infragistics.Designers.Input;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using ToolsInputBinding = Infragistics.Designers.Tools.InputBinding;

namespace Infragistics.Designers
{
    /// <summary>
    /// A service that handles dispatching the user's gestures to the active tool.
    /// </summary>
    [Export(typeof(IGestureDispatchManager))]
    [Export(typeof(GestureDispatchManager))]
    [PartMetadata("Accessibility", "Private")]
    internal class GestureDispatchManager : IGestureDispatchManager
    {
        #region Member Variables

        private readonly ILayerManager _layerServices;
        private readonly IToolServices _toolServices;
        private readonly IInputManager _inputManager;
        private readonly GestureDispatchServices _dispatchServices;
        private readonly ISelectionServices _selectionServices;
        /// <summary>
        /// Hit results for the gesture being dispatched. They are reset for every gesture and stay
        /// null when the gesture has no mouse position or nothing was hit.
        /// </summary>
        private DataObject _hitModel;
        private IAdorner _hitAdorner;

        #endregion // Member Variables

        #region Constructor

        [ImportingConstructor]
        internal GestureDispatchManager(IInputManager inputManager, ILayerManager layerServices, IToolServices toolServices, GestureDispatchServices dispatchServices, ISelectionServices selectionServices)
        {
            this._layerServices = layerServices;
            this._toolServices = toolServices;
            this._dispatchServices = dispatchServices;
            this._selectionServices = selectionServices;
            this._inputManager = inputManager;
            // Dispatch is driven by the input manager's NewGesture event, which is subscribed as
            // soon as this instance is constructed.
            this._inputManager.NewGesture += this.OnNewGestureOccurs;
        }

        #endregion // Constructor

        #region IGestureDispatchManager Members

        /// <summary>
        /// Allows additional code to execute prior to any gestures being processed by this instance.
        /// </summary>
        public event EventHandler<UserInputEventArgs> BeforeProcessingNewGesture;

        /// <summary>
        /// Allows additional code to execute after any gestures have been processed by this instance.
        /// </summary>
        public event EventHandler<UserInputEventArgs> AfterNewGestureProcessed;

        #endregion // IGestureDispatchManager Members

        #region Methods

        #region Event Handlers

        /// <summary>
        /// Order: public before event, hit testing, modifier capture, dispatch-service before hook,
        /// command lookup and execution, dispatch-service after hook, public after event. The after
        /// hooks run even when the gesture was handled.
        /// </summary>
        private void OnNewGestureOccurs(object sender, UserInputEventArgs e)
        {
            if (this.BeforeProcessingNewGesture != null)
                this.BeforeProcessingNewGesture(sender, e);

            // Cleared first so that a gesture without a mouse position does not reuse the previous
            // gesture's hits.
            this._hitModel = null;
            this._hitAdorner = null;

            this.PerformHitTesting(sender, e);

            // Modifiers are read from the input manager at dispatch time and replace whatever the
            // gesture arrived with, so bindings match the current keyboard state.
            e.Gesture.Modifiers = this._inputManager.KeyboardModifiers;

            var gestureData = CreateGestureData( sender );
            // Copying Handled means a BeforeProcessingNewGesture subscriber that set e.Handled
            // skips command lookup.
            gestureData.Handled = e.Handled;
            gestureData.InputGesture = e.Gesture;

            // first run the gesture through the "before gesture will process" event
            this._dispatchServices.BeforeProcessingNewGesture( gestureData );

            // A dispatch-service hook that marks the data handled also prevents any command from
            // running.
            if ( gestureData.Handled == false )
            {
                // now find a command for the given input and execute it
                var command = this.FindCommand( e );
                if ( command != null && command.Command != null )
                {
                    command.Command.Execute( gestureData );
                }
            }

            // now run the gesture through the "after gesture has processed" event
            this._dispatchServices.AfterProcessingNewGesture( gestureData );

            // Handled is written back so the caller and AfterNewGestureProcessed subscribers see
            // whether a command or hook consumed the gesture.
            e.Handled = gestureData.Handled;

            if ( this.AfterNewGestureProcessed != null )
                this.AfterNewGestureProcessed( sender, e );
        }

        /// <summary>
        /// Packs the sender, the current hit results and the active tool into the data passed to
        /// commands. The tag is always null here.
        /// </summary>
        [SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2" )]
        [SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1" )]
        private GestureData CreateGestureData( object sender )
        {
            object tag = null;

            return new GestureData( sender, this._hitAdorner, this._hitModel, tag, this._toolServices.ActiveTool );
        }

        #endregion // Event Handlers

        #region Methods

        private ToolsInputBinding FindCommand( UserInputEventArgs e )
        {
            return this.FindInputBinding( e.Gesture );
        }

        [SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        [SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods" )]
        private void PerformHitTesting( object sender, UserInputEventArgs e )
        {
            // Both layers are tested with this one host-relative point, so adorner and model hits
            // refer to the same location.
            var position = VisualServices.GetMouseHostOriginalPosition( e.Gesture );

            if ( position.HasValue )
            {
                var p = position.Value;

                // The layers are tested independently, so one point can hit an adorner and a model
                // at once, and both results are passed on.
                this._hitAdorner = this._layerServices.AdornerLayer.GetTopmostAdornerAt( p );
                this._hitModel = this._layerServices.ModelViewLayer.GetTopmostModelAt( p );
            }
        }

        /// <summary>
        /// Locates a command that can be executed for the specified command.
        /// </summary>
        /// <param name="gesture">The gesture that was performed.</param>
        [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity" )]
        private ToolsInputBinding FindInputBinding( InputGesture gesture )
        {
            // The search order is: the active tool's focused task, the hit adorner's tasks, the
            // tool's tasks for the single selected model's type, then the tool's own tasks. The
            // first match wins, and adorner tasks are searched even without an active tool.
            var activeTool = this._toolServices.ActiveTool;

            ToolsInputBinding binding = null;

            // first find out if the focused task has anything that works...
            if ( activeTool != null && activeTool.FocusedTask != null )
            {
                binding = ToolsInputBinding.FindInputBinding( activeTool.FocusedTask, gesture );
            }

            // then find out if one of the selected items has anything...
            if ( binding == null && this._hitAdorner != null )
            {
                // if a tool wants to make an adorner the focus then it needs to
                // move itself onto the focus task

                foreach ( var task in this._hitAdorner.Tasks )
                {
                    binding = ToolsInputBinding.FindInputBinding( task, gesture );

                    if ( binding != null )
                        break;
                }
            }

            // then find out if our model has specific commands for our selection (if a single model is selected)
            if ( binding == null )
            {
                if ( activeTool != null )
                {
                    List<Task> tasks;
                    // Per-type tasks apply only when exactly one item is selected. With none or
                    // several selected, this step is skipped.
                    if ( this._selectionServices.Selection.Count == 1 && activeTool.TasksForSingleSelectedModel.TryGetValue( this._selectionServices.Selection.First().GetDataType(), out tasks ) )
                    {
                        // A type entry whose task list is null counts as no match.
                        if ( tasks != null )
                        {
                            foreach ( var task in tasks )
                            {
                                binding = ToolsInputBinding.FindInputBinding( task, gesture );
                                if ( binding != null )
                                    return binding;
                            }
                        }
                    }

                    // finally find out if the active tool can handle it...
                    foreach ( var task in activeTool.Tasks )
                    {
                        binding = ToolsInputBinding.FindInputBinding( task, gesture );
                        if ( binding != null )
                            return binding;
                    }
                }
            }

            // Null when no task has a binding for the gesture, in which case the caller runs no
            // command.
            return binding;
        }

        #endregion // Methods

        #endregion // Methods
   }
}
