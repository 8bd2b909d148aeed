/*
 * A property editor that shows the current element type as text and lets the user pick another
 * from a popup list of picker definitions. Clicking the browse button opens the popup, records the
 * current value as the original and begins an edit. Hovering over an item previews it by pushing
 * its description as the value. Choosing an item closes the popup, pushes that description and
 * ends the edit. Leaving the list rolls back to the original value; Escape rolls back and ends the
 * edit; losing button focus only ends it. ValueChanged keeps the label in step with the value.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using Infragistics.Models.PropertyEditor.Utils;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;

namespace Infragistics.Prototypes.Documents.Views.Editors
{
	/// <summary>
	/// Represents a custom <see cref="PropertyEditorControl"/> used to edit element types.
	/// </summary>
	public class ElementTypeEditor : PropertyEditorControl
	{
		#region Private Members

		/// <summary>
		/// Tooltip Dependency Property value.
		/// </summary>
		public static readonly DependencyProperty TooltipProperty = DependencyProperty.Register("Tooltip", typeof(string), typeof(ElementTypeEditor), null);

        /// <summary>
        /// SelectedItem Dependency Property value.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(string), typeof(ElementTypeEditor), null);

		/// <summary>
		/// Template parts found by name in OnApplyTemplate; each stays null if the template has no
		/// part of that name and type.
		/// </summary>
		private Button _button;
		private ExtendedListBox _listBox;
		private Popup _popup;
		private TextBlock _currentTypeTextBlock;

		#endregion // Private Members

		#region Constructor
		/// <summary>
		/// Delegates with an empty tooltip.
		/// </summary>
		public ElementTypeEditor()
			: this(string.Empty)
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ElementTypeEditor"/> class.
		/// </summary>
		public ElementTypeEditor(string tooltip)
		{
			// Makes the control use the default style keyed by this type.
			this.DefaultStyleKey = typeof(ElementTypeEditor);
			this.Tooltip = tooltip;
			// Escape is hooked here, on the control itself, rather than on a template part.
			this.KeyDown += ElementTypeEditorKeyDown;
		}

		#endregion //Constructor

		#region Properties

		#region ToolTip

		/// <summary>
		/// Gets/sets the Tooltip dependency property value.
		/// </summary>
		public string Tooltip
		{
			get { return (string)GetValue(ElementTypeEditor.TooltipProperty); }
			set { SetValue(ElementTypeEditor.TooltipProperty, value); }
		}

		#endregion // Tooltip

		#region ElementTypes

		/// <summary>
		/// Items for the popup list; read only in OnApplyTemplate as the list box's DataContext, so
		/// a later assignment reaches the list only when the template is applied again.
		/// </summary>
		public Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[] Definitions
		{
			get;
			set;
		}

		#endregion // ElementTypes

        #region SelectedItem

        /// <summary>
        /// Gets/sets the SelectedItem dependency property value.
        /// </summary>
        public string SelectedItem
        {
            get { return (string)GetValue(ElementTypeEditor.SelectedItemProperty); }
            set { SetValue(ElementTypeEditor.SelectedItemProperty, value); }
        }

        #endregion // SelectedItem

        #endregion // Properties

        #region Overriden Methods

        /// <summary>
		/// Returns the type of the edited value, which is always string.
		/// </summary>
		/// <returns></returns>
		public override Type GetControlExpectedType()
		{
			return typeof(string);
		}


		#region OnApplyTemplate
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The "as" casts give null for a missing or differently typed part, which the null
            // checks below allow for.
            this._button = this.GetTemplateChild("BrowseButton") as Button;
            this._listBox = this.GetTemplateChild("MockupListBox") as ExtendedListBox;
            this._popup = this.GetTemplateChild("MockupListPopUp") as Popup;
			this._currentTypeTextBlock = this.GetTemplateChild("CurrentType") as TextBlock;
            
            if (this._listBox != null)
            {
                _listBox.SelectionChanged += ListBoxSelectionChanged;
                _listBox.ItemMouseEnter += ListBoxMouseEnter;
                _listBox.DataContext = this.Definitions;
                // Leaving the list with the mouse undoes any hover preview.
                _listBox.MouseLeave += EditorMouseLeave;
            }

            if (this._button != null)
            {
                _button.Click += ButtonClicked;
                _button.LostFocus += ButtonOnLostFocus;
            }
        }

		#endregion //OnApplyTemplate

		#region ConfigureEditEvents

		/// <summary>
		/// Non-Op. 
		/// </summary>
		protected override void ConfigureEditEvents()
		{
		}
		#endregion //ConfigureEditEvents

		#region ValueChanged
		/// <summary>
		/// Called when the Value has been changed
		/// </summary>
		protected override void ValueChanged()
        {
            // ValueChanged can run before the template is applied; applying it here finds the
            // parts so SetLabel has a text block to write to.
            if (_listBox == null)
            {
                ApplyTemplate();
            }

            // The label shows the value as a string, or empty text for null.
            SetLabel(Value == null ? string.Empty : Value.ToString());
            
            // Stops when nothing has been picked yet or while the base editor reports
            // Initializing.
            if(SelectedItem == null || this.Initializing)
                return;

			// We need to make sure that the list box selection is updated when undo/redo happens
			this.NotifyPropertyChanged(this.SelectedItem);

			// Replaces the value-based label with the picked description.
			this.SetLabel(this.SelectedItem);
		}

        #endregion

        #endregion //IInnerEditorConfiguration

        #region Private Methods

		private void ButtonOnLostFocus(object sender, RoutedEventArgs routedEventArgs)
		{
			CancelEditing();
		}

	    private void EditorMouseLeave(object sender, MouseEventArgs e)
	    {
		    RollbackToOriginalValue();
	    }

	    /// <summary>
	    /// Restores the value recorded by ButtonClicked through UpdateOriginalValue; does nothing
	    /// if no original is set.
	    /// </summary>
	    private void RollbackToOriginalValue()
	    {
		    if (this.OriginalValue != null)
		    {
			    this.SelectedItem = this.OriginalValue.ToString();
				// Pushes the restored description as the property value, undoing hover previews on
				// the edited element.
				this.InvokePropertyChanged(this.SelectedItem);
		    }
	    }

	    /// <summary>
	    /// Each item the mouse enters becomes SelectedItem and is pushed at once, so the element
	    /// shows it before the pick is committed.
	    /// </summary>
	    private void ListBoxMouseEnter(object sender, EventArgs e)
		{
			if (this.Initializing)
				return;

			// The cast relies on the list items being ElementControlPickerDefinition, as the
			// DataContext holds Definitions.
			this.SelectedItem = ((ElementControlPickerDefinition)_listBox.MouseOverItem).Description;
			this.InvokePropertyChanged(this.SelectedItem);
		}


		private void ListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The popup closes before the Initializing check, so any selection change hides it.
			this._popup.IsOpen = false;

			if (this.Initializing)
				return;

			// SelectedItem is one way-bound, that's why we need this event
			if (e.AddedItems.Count > 0)
			{
				// Only the first added item counts; a change that only removes items just ends the
				// edit.
				this.SelectedItem = ((Model.Views.Controls.ElementControlPickerDefinition)e.AddedItems[0]).Description;

				//It generates ValueChanged event where we are going to call NotifyPropertyChanged(this.SelectedItem)
				InvokePropertyChanged(this.SelectedItem);
			}

			// Ends the edit begun in ButtonClicked.
			this.RaiseEndEdit();
		}

		private void ElementTypeEditorKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				// Marks Escape handled so it does not propagate further.
				e.Handled = true;
				RollbackToOriginalValue();
				CancelEditing();
			}
		}

		private void ButtonClicked(object sender, RoutedEventArgs e)
		{
			if (this._popup.IsOpen)
			{
				this.CancelEditing();
			}
			else
			{
				this._popup.IsOpen = true;

				// Records the value at open time, as a string and empty for null, as the one
				// RollbackToOriginalValue restores.
				this.UpdateOriginalValue(this.Value == null ? string.Empty : this.Value.ToString());
				
				this.RaiseBeginEdit();
			}
		}

        private void SetLabel(string description)
		{
			this._currentTypeTextBlock.Text = description;
		}

		/// <summary>
		/// Shared by lost focus, Escape and a second button click: closes the popup and ends the
		/// edit without restoring anything.
		/// </summary>
		private void CancelEditing()
		{
			this._popup.IsOpen = false;
			this.RaiseEndEdit();
		}

        #endregion // Private Methods
	}
}
