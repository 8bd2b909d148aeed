using System;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Links a diagram connector to the scene transition it stands for; Parent, Connector and
    /// Transition are references only, and Dispose just clears them.
    /// </summary>
    public class ConnectorTrigger : IDisposable
    {
        /// <summary>
        /// Gets or sets the <see cref="StatesFlowViewModel"/> that hosts this <see cref="ConnectorTrigger"/>.
        /// </summary>
        /// <value>The parent.</value>
        public StatesFlowViewModel Parent { get; set; }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets the trigger.
        /// </summary>
        /// <value>The trigger.</value>
        public string Trigger { get; set; }

        /// <summary>
        /// Gets the label and trigger.
        /// </summary>
        /// <value>The label and trigger.</value>
        public string LabelAndTrigger { get { return Transition.InteractionPresentFormOnTrigger; } }

        /// <summary>
        /// Gets or sets the connector associated with this connector trigger.
        /// </summary>
        /// <value>The connector.</value>
        public Connector Connector { get; set; }

        /// <summary>
        /// Gets or sets the scene transition on which this trigger is based.
        /// </summary>
        /// <value>The transition.</value>
        public SceneTransition Transition { get; set; }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose only drops references so the trigger stops holding the connector, transition
            // and view model; nothing is released or unsubscribed here.
            this.Connector = null;
            this.Transition = null;
            this.Parent = null;
        }
    }
}
