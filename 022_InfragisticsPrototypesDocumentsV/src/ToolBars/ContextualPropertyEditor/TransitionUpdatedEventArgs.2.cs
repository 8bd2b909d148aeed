/*
 * Event data pairing the view element that triggers an interaction with the scene transition that
 * was updated. Both are fixed at construction and exposed read-only;
 * InteractionEditorBoundViewModel uses them to reopen the edit panel on that transition.
 */
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using System;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public class TransitionUpdatedEventArgs : EventArgs
    {
        private readonly ViewElement _trigger;
        private readonly SceneTransition _updatedTransition;

        public TransitionUpdatedEventArgs(ViewElement trigger, SceneTransition updatedTransition)
        {
            _trigger = trigger;
            _updatedTransition = updatedTransition;
        }

        /// <summary>
        /// Ui element on which event is triggered
        /// </summary>
        public ViewElement Trigger
        {
            get { return _trigger; }
        }

        /// <summary>
        /// Transition being updated
        /// </summary>
        public SceneTransition UpdatedTransition
        {
            get { return _updatedTransition; }
        }
    }
}
