using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
	// not publicly exposed 
	[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "This is not going to be publicly exposed.")]
	public class EventViewModel
	{
		#region Public Properties

		/// <summary>
		/// Gets or sets the event label.
		/// </summary>
		/// <value>The event label.</value>
		public string EventLabel { get; set; }

		/// <summary>
		/// Gets or sets the event.
		/// </summary>
		/// <value>The event.</value>
		public DataEvent DataEvent { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is conditional.
		/// </summary>
		/// <value><c>true</c> if this instance is conditional; otherwise, <c>false</c>.</value>
		public bool IsConditional { get; set; }

		/// <summary>
		/// Gets or sets the auto revert event.
		/// </summary>
		/// <value>The auto revert event.</value>
		public DataEvent AutoRevertEvent { get; set; }

		/// <summary>
		/// This class has no base view model. Neither this field nor any other property raises
		/// change notification, so bindings see only the values present when they first read.
		/// </summary>
		private bool _hasAutoRevert;

		/// <summary>
		/// Gets or sets a value indicating whether [has auto revert].
		/// </summary>
		/// <value><c>true</c> if [has auto revert]; otherwise, <c>false</c>.</value>
		public bool HasAutoRevert
		{
			get { return _hasAutoRevert; }
			set { _hasAutoRevert = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [is same event for auto revert].
		/// </summary>
		/// <value><c>true</c> if [is same event for auto revert]; otherwise, <c>false</c>.</value>
		public bool IsSameEventForAutoRevert { get; set; }

		/// <summary>
		/// Gets or sets the auto revert event label.
		/// </summary>
		/// <value>The auto revert event label.</value>
		public string AutoRevertEventLabel { get; set; }

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="EventViewModel"/> class.
		/// </summary>
		public EventViewModel()
		{
			
		}

		#endregion
	}

	// not publicly exposed 
	[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "This is not going to be publicly exposed.")]
	public class EventSubCategoryViewModel : EventViewModel
	{
		#region Public Properties

		/// <summary>
		/// Gets or sets the events.
		/// </summary>
		/// <value>The events.</value>
		public List<EventViewModel> Events { get; set; }

		/// <summary>
		/// Gets or sets the selected event.
		/// </summary>
		/// <value>The selected event.</value>
		public EventViewModel SelectedEvent { get; set; }

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="EventSubCategoryViewModel"/> class.
		/// </summary>
		public EventSubCategoryViewModel()
		{
			// Events starts empty rather than null. SelectedEvent starts null and is not required
			// to be one of Events.
			this.Events = new List<EventViewModel>();
		}

		#endregion
	}
}
