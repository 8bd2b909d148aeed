using System.Diagnostics.CodeAnalysis;

using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
	// not publicly exposed
	[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "This is not going to be publicly exposed.")]
	public class InteractionViewModel : ViewModelBase
	{
		#region Public Properties

		/// <summary>
		/// Gets or sets the parent.
		/// </summary>
		/// <value>The parent.</value>
		public ControlPropertyEditorViewModel Parent { get; set; }

		/// <summary>
		/// Gets or sets the label.
		/// </summary>
		/// <value>The label.</value>
		public string Label { get; set; }

		/// <summary>
		/// Gets or sets the transition.
		/// </summary>
		/// <value>The transition.</value>
		public SceneTransition Transition { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [is defined at current state].
		/// </summary>
		/// <value><c>true</c> if [is defined at current state]; otherwise, <c>false</c>.</value>
		public bool IsDefinedAtCurrentState { get; set; }

		private bool _isDisabled;
		/// <summary>
		/// Gets or sets a value indicating whether the interaction is disabled.
		/// </summary>
		/// <value><c>true</c> if the interaction is disabled; otherwise, <c>false</c>.</value>
		public bool IsDisabled
		{
			get { return _isDisabled; }
			// IsDisabled and TargetInfo go through the base SetValue with their property name.
			// That string must match the property name for the change to reach bindings.
			set { base.SetValue(ref _isDisabled, value, "IsDisabled"); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [is currently editing].
		/// </summary>
		/// <value><c>true</c> if [is currently editing]; otherwise, <c>false</c>.</value>
		public bool IsCurrentlyEditing { get; set; }

		/// <summary>
		/// Gets the name of the source state.
		/// </summary>
		/// <value>The name of the source state.</value>
		public string SourceStateName
		{
			get
			{
				// This is derived from Transition on every read and throws when Transition or its
				// SourceScene is null. Transition is a plain auto-property, so replacing it raises
				// no notification for this value.
				return this.Transition.SourceScene.Title;
			}
		}

		private TargetInfo _targetInfo;
		/// <summary>
		/// Gets or sets the target info.
		/// </summary>
		/// <value>The target info.</value>
		public TargetInfo TargetInfo
		{
			get { return _targetInfo; }
			// The other properties of this class are plain auto-properties. Only this one and
			// IsDisabled take the SetValue path.
			set { base.SetValue(ref _targetInfo, value, "TargetInfo"); }
		} 

		#endregion
	}
}
