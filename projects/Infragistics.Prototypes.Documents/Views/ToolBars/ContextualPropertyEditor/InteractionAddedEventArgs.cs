using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using System;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    /// <summary>
    /// Carries the result of adding an interaction transition to a trigger element, so listeners
    /// can see what was replaced and whether the user went on or backed out.
    /// </summary>
    public class InteractionAddedEventArgs : EventArgs
    {
        #region Constructors
        #region Public
        /// <summary>
        /// All values are fixed here and the setters are private, so a handler cannot change what
        /// other listeners see. overridenTransition and addedTransition are stored as given, with
        /// no null check.
        /// </summary>
        public InteractionAddedEventArgs(ViewElement trigger, SceneTransition addedTransition, SceneTransition overridenTransition, bool transitionOpened, bool isCanceled)
        {
            Trigger = trigger;
            AddedTransition = addedTransition;
            OverridenTransition = overridenTransition;
            TransitionOpened = transitionOpened;
            IsCanceled = isCanceled;
        }
        #endregion // Public
        #endregion // Constructors

        #region Properties
        #region Public
        #region IsCanceled
        /// <summary>
        /// Gets whether the transition creation was canceled or not.
        /// </summary>
        public bool IsCanceled { get; private set; }
        #endregion // IsCanceled

        #region TransitionOpened
        /// <summary>
        /// Gets whether the transition was opened in the editor or not.
        /// </summary>
        public bool TransitionOpened { get; private set; }
        #endregion // TransitionOpened
        #endregion // Public

        #region Protected
        #region Trigger
        /// <summary>
        /// Gets the <see cref="ViewElement"/> that triggered the transition.
        /// </summary>
        public ViewElement Trigger { get; private set; }
        #endregion // Trigger

        #region OverridenTransition
        /// <summary>
        /// Gets the <see cref="SceneTransition"/> that was overriden by the added transition.
        /// </summary>
        public SceneTransition OverridenTransition { get; private set; }
        #endregion // OverridenTransition

        #region AddedTransition
        /// <summary>
        /// Gets the added <see cref="SceneTransition"/>.
        /// </summary>
        public SceneTransition AddedTransition { get; private set; }
        #endregion // AddedTransition
        #endregion // Protected
        #endregion // Properties
    }
}
