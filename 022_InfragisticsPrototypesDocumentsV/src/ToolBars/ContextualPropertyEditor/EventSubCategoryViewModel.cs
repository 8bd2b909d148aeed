namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    using System.Collections.Generic;

    /// <summary>
    /// View model to display an event sub category.
    /// </summary>
    public class EventSubCategoryViewModel : EventViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventSubCategoryViewModel"/> class.
        /// </summary>
        public EventSubCategoryViewModel()
        {
            // Events starts as an empty list, so callers can add to it without a null check.
            this.Events = new List<EventViewModel>();
        }

        /// <summary>
        /// Gets or sets the events.
        /// </summary>
        /// <value>
        /// The events.
        /// </value>
        public List<EventViewModel> Events { get; set; }

        /// <summary>
        /// Gets or sets the selected event.
        /// </summary>
        /// <value>
        /// The selected event.
        /// </value>
        public EventViewModel SelectedEvent { get; set; }
    }
}
