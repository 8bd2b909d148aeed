namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Model.Views.Interactions;

    /// <summary>
    /// ViewModel for an interaction for a designer view.
    /// </summary>
    public class InteractionViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for the <see cref="IsDisabled"/> property.
        /// </summary>
        private bool _isDisabled;

        /// <summary>
        /// Gets or sets the parent view model.
        /// </summary>
        /// <value>
        /// The parent view model.
        /// </value>
        public ControlPropertyEditorViewModel Parent { get; set; }

        /// <summary>
        /// Gets or sets the label for the current object.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets the state interaction indicates.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public SceneTransition Transition { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is defined at current state.
        /// </summary>
        public bool IsDefinedAtCurrentState { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is disabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is disabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisabled
        {
            get
            {
                return this._isDisabled;
            }

            set
            {
                // SetValue raises the change notification, so bindings on IsDisabled update; the
                // other properties here are plain auto-properties and raise nothing.
                this.SetValue(ref this._isDisabled, value, "IsDisabled");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is currently editing the interaction.
        /// </summary>
        public bool IsCurrentlyEditing { get; set; }

        /// <summary>
        /// Gets the title of the state an interaction exists on.
        /// </summary>
        public string SourceStateName
        {
            get
            {
                // Throws if Transition or its SourceScene is null, so Transition must be set
                // before this is read or bound.
                return this.Transition.SourceScene.Title;
            }
        }
    }
}
