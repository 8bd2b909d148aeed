/*
 * Drop-down picker that chooses an element definition by its Description. The button opens a popup
 * holding a list bound to Definitions. Hovering an item previews it by pushing its Description as
 * the value. Selecting an item commits it and closes the popup. Leaving the list with the mouse,
 * or pressing Escape, rolls back to the original value. Opening the popup raises BeginEdit and its
 * Closed event raises EndEdit, so every path that closes the popup ends the edit.
 */
#region Using directives

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Models.PropertyEditor.Utils;
using Infragistics.Prototypes.Model.Views.Controls;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Button = System.Windows.Controls.Button;

#endregion // Using directives

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    public class ElementTypeEditor : PropertyEditorControl
    {
        #region Public Properties

        public static readonly DependencyProperty TooltipProperty =
            DependencyProperty.Register("Tooltip", typeof (string), typeof (ElementTypeEditor), null);

        public string Tooltip
        {
            get { return (string) GetValue(TooltipProperty); }
            set { SetValue(TooltipProperty, value); }
        }

        /// <summary>
        /// Must be set before the template is applied: OnApplyTemplate copies this array into the
        /// list's DataContext, and later reassignment does not reach the list.
        /// </summary>
        public ElementControlPickerDefinition[] Definitions { get; set; }

        /// <summary>
        /// Holds the Description of the item currently previewed or chosen, or null after rolling
        /// back to no original value.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(string), typeof(ElementTypeEditor), null);

        public string SelectedItem
        {
            get { return (string) GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        #endregion // Public Properties

        #region Constructor

        public ElementTypeEditor() : this(string.Empty)
        {
        }

        public ElementTypeEditor(string tooltip)
        {
            DefaultStyleKey = typeof(ElementTypeEditor);

            Tooltip = tooltip;

            // Handles Escape anywhere in the editor.
            KeyDown += ElementTypeEditorKeyDown;
        }
        
        #endregion //Constructor

        #region Methods

        public override Type GetControlExpectedType()
        {
            return typeof (string);
        }

        private Button _button;
        private ExtendedListBox _listBox;
        private Popup _popup;
        private TextBlock _currentTypeTextBlock;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _button = GetTemplateChild("BrowseButton") as Button;

            _listBox = GetTemplateChild("MockupListBox") as ExtendedListBox;
            _popup = GetTemplateChild("MockupListPopUp") as Popup;
            _currentTypeTextBlock = GetTemplateChild("CurrentType") as TextBlock;

            if (_listBox != null)
            {
                _listBox.SelectionChanged += ListBoxSelectionChanged;
                _listBox.ItemMouseEnter += ListBoxMouseEnter;
                _listBox.DataContext = Definitions;
                _listBox.MouseLeave += EditorMouseLeave;
            }

            if (_button != null)
            {
                _button.Click += ButtonClicked;
                _button.LostFocus += ButtonOnLostFocus;
            }

            if (_popup != null)
            {
                _popup.Closed += PopupClosed;
            }
        }

        /// <summary>
        /// Left empty because the edit events are wired to the template parts in OnApplyTemplate.
        /// </summary>
        protected override void ConfigureEditEvents()
        {
        }

        protected override void ValueChanged()
        {
            // Applying the template first ensures the label's TextBlock exists before SetLabel
            // writes to it.
            if (_listBox == null)
                ApplyTemplate();

            // The label first shows the incoming value, then, when a selection is pending and not
            // initializing, that selection is pushed and shown instead. Example: Value "A" with
            // SelectedItem "B" ends with the label reading "B".
            SetLabel(Value == null ? string.Empty : Value.ToString());

            if (SelectedItem == null || Initializing)
                return;
            InvokePropertyChanged(SelectedItem);
            SetLabel(SelectedItem);
        }

        /// <summary>
        /// Closing the popup here also ends the edit through PopupClosed.
        /// </summary>
        private void ButtonOnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            CancelEditing();
        }

        private void EditorMouseLeave(object sender, MouseEventArgs e)
        {
            RollbackToOriginalValue();
        }

        /// <summary>
        /// Puts back the value from before the edit began. When there was none, NotSetValue is
        /// written, so a hover preview does not stick.
        /// </summary>
        private void RollbackToOriginalValue()
        {
            if (OriginalValue != null)
            {
                SelectedItem = (string)OriginalValue;
                InvokePropertyChanged(SelectedItem);
            }
            else
            {
                SelectedItem = null;
                InvokePropertyChanged(DataPropertyEditor.NotSetValue);
            }
        }

        private void ListBoxMouseEnter(object sender, System.EventArgs e)
        {
            if (Initializing)
                return;

            // Hovering an item previews it at once, and the preview is undone by leaving the list
            // unless the item is clicked.
            SelectedItem = ((ElementControlPickerDefinition)_listBox.MouseOverItem).Description;
            InvokePropertyChanged(SelectedItem);
        }

        private void ListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Initializing)
                return;

            // AddedItems is empty when the selection is only cleared. The popup is closed in
            // either case.
            if (e.AddedItems.Count > 0)
            {
                SelectedItem = ((ElementControlPickerDefinition)e.AddedItems[0]).Description;
                InvokePropertyChanged(SelectedItem);
            }

            _popup.IsOpen = false;
        }

        private void ElementTypeEditorKeyDown(object sender, KeyEventArgs e)
        {
            // The key is marked handled, the value rolled back and the popup closed, which raises
            // EndEdit.
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                RollbackToOriginalValue();
                CancelEditing();
            }
        }

        private void ButtonClicked(object sender, RoutedEventArgs e)
        {
            // The button toggles the popup. BeginEdit is raised only on opening, and closing goes
            // through CancelEditing.
            if (_popup.IsOpen)
            {
                CancelEditing();
            }
            else
            {
                _popup.IsOpen = true;
                RaiseBeginEdit();
            }
        }

        private void SetLabel(string description)
        {
            _currentTypeTextBlock.Text = description;
        }

        /// <summary>
        /// Only closes the popup. The matching EndEdit comes from the popup's Closed event.
        /// </summary>
        private void CancelEditing()
        {
            _popup.IsOpen = false;
        }

        private void PopupClosed(object sender, System.EventArgs e)
        {
            RaiseEndEdit();
        }

        #endregion
    }
}
