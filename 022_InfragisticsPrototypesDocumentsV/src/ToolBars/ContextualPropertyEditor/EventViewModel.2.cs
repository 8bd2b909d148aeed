namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Extensions;

    /// <summary>
    /// View model to manipulate events.
    /// </summary>
    public class EventViewModel
    {
        /// <summary>
        /// Gets or sets the event label for the displayed name.
        /// </summary>
        /// <value>
        /// The event label.
        /// </value>
        public string EventLabel { get; set; }

        /// <summary>
        /// Gets or sets the data event.
        /// </summary>
        /// <value>
        /// The data event.
        /// </value>
        public DataEvent DataEvent { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is conditional.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is conditional; otherwise, <c>false</c>.
        /// </value>
        public bool IsConditional { get; set; }

        /// <summary>
        /// Gets or sets the auto revert event.
        /// </summary>
        /// <value>
        /// The auto revert event.
        /// </value>
        public DataEvent AutoRevertEvent { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has auto revert.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has auto revert; otherwise, <c>false</c>.
        /// </value>
        public bool HasAutoRevert { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is same event for auto revert.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is same event for auto revert; otherwise, <c>false</c>.
        /// </value>
        public bool IsSameEventForAutoRevert { get; set; }

        /// <summary>
        /// Gets or sets the auto revert event label.
        /// </summary>
        /// <value>
        /// The auto revert event label.
        /// </value>
        public string AutoRevertEventLabel { get; set; }
    }
}
