/*
 * Carries the trigger element together with the transition that now represents its interaction,
 * letting listeners learn which element changed and what its interaction became.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{    
    using System;
    using Infragistics.Prototypes.Model.Flows;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Interactions;

    public class TransitionUpdatedEventArgs : EventArgs
    {
        private readonly ViewElement _trigger;
        private readonly SceneTransition _updatedTransition;

        /// <summary>
        /// Both values are stored as given, without null checks, and cannot change afterwards.
        /// </summary>
        public TransitionUpdatedEventArgs(ViewElement trigger, SceneTransition updatedTransition)
        {
            _trigger = trigger;
            _updatedTransition = updatedTransition;
        }

        public ViewElement Trigger
        {
            get { return _trigger; }
        }

        public SceneTransition UpdatedTransition
        {
            get { return _updatedTransition; }
        }
    }
}
