/*
 * Provides a property editor that picks a mock control name from a popup list, filtered by the
 * mock type given at construction. OnApplyTemplate looks up the template parts. The browse button
 * toggles the popup and raises begin-edit. Hovering a list item previews it by pushing its name as
 * the property value, and clicking an item commits it. Leaving the list or pressing Escape rolls
 * back to the value remembered when editing started, and a text block shows the catalog
 * description of the current value.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Models.PropertyEditor.Utils;
using Infragistics.Prototypes.Model.Views.Controls;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Button = System.Windows.Controls.Button;

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    public class MockEditor : PropertyEditorControl
    {
        public MockEditor()
            : this(string.Empty)
        {
        }

        public MockEditor(string mockControlType)
        {
            // Lets the default style keyed on MockEditor supply the template whose named parts
            // OnApplyTemplate looks up.
            DefaultStyleKey = typeof (MockEditor);
            _mockControlType = mockControlType;

            this.KeyDown += MockEditorKeyDown;
        }

        #region public properties

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(string), typeof(MockEditor), null);
        public string SelectedItem
        {
            get { return (string)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        #endregion
        
        #region Overrides

        public override System.Type GetControlExpectedType() 
        {
            return typeof(string);
        }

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

                // Binds the list through its DataContext to the catalog entries for this editor's
                // mock type.
                _listBox.DataContext = MockControlCatalog.GetMocks(_mockControlType);

                _listBox.MouseLeave += EditorMouseLeave;
            }

            if (_button != null)
            {
                _button.Click += ButtonClicked;
                _button.LostFocus += ButtonOnLostFocus;
            }
        }

        protected override void ConfigureEditEvents() 
        { }

        protected override void ValueChanged()
        { 
            // Value can change before the template has been applied; applying it here tries to
            // fill the part fields that SetLabel and the list handlers depend on.
            if (_listBox == null)
            {
                ApplyTemplate();
            }

            // The first value seen while no original is held becomes the rollback target.
            // CancelEditing clears it, so the next value is captured afresh.
            if (_originalValue == null)
            {
                _originalValue = (string) Value;
                SetLabel(_originalValue);
            }

            if (SelectedItem != null && !Initializing)
            {
                NotifyPropertyChanged(SelectedItem);
                SetLabel(SelectedItem);
            }

        }

        private void ButtonOnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            CancelEditing();
        }

        private void EditorMouseLeave(object sender, MouseEventArgs e)
        {
            RollbackToOriginalValue();
        }

        /// <summary>
        /// Restores the remembered name as both SelectedItem and the property value, undoing any
        /// hover preview. It does nothing when no original was captured.
        /// </summary>
        private void RollbackToOriginalValue()
        {
            if (_originalValue != null)
            {
                SelectedItem = _originalValue;
                InvokePropertyChanged(SelectedItem);
            }
        }

        #endregion // Overrides

        #region private implementation

        private void ListBoxMouseEnter(object sender, System.EventArgs e)
        {
            if (Initializing)
            {
                return;
            }
            // Hovering previews an item: its name becomes the property value without touching
            // _originalValue, so leaving the list undoes it.
            SelectedItem = ((MockControlDefinition)_listBox.MouseOverItem).Name;
            InvokePropertyChanged(SelectedItem);
        }

        private void ListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any selection change closes the popup, even during initialization.
            _popup.IsOpen = false;
            if (Initializing)
            {
                return;
            }

            if (e.AddedItems.Count > 0)
            {
                SelectedItem = ((MockControlDefinition)e.AddedItems[0]).Name;
                // A click commits the choice: the chosen name becomes the new rollback target
                // before the edit ends.
                _originalValue = SelectedItem;
                InvokePropertyChanged(SelectedItem);
            }

            RaiseEndEdit();
        }

        private void MockEditorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                RollbackToOriginalValue();
                CancelEditing();
            }
        }

        private void ButtonClicked(object sender, RoutedEventArgs e)
        {
            // A second click while the popup is open acts as cancel: it closes the popup, ends the
            // edit and drops the rollback target.
            if (_popup.IsOpen)
            {
                CancelEditing();
                return;
            }

            _popup.IsOpen = true;

        	RaiseBeginEdit();
        }

        private void SetLabel(string label)
        {
            // First requires a catalog entry whose Name equals label; the catalog is queried again
            // on each call.
            _currentTypeTextBlock.Text = MockControlCatalog.GetMocks(_mockControlType).First(x => x.Name == label).Description;
        }    

        private void CancelEditing()
        {
            _popup.IsOpen = false;
            RaiseEndEdit();
            // Clearing the original lets ValueChanged capture a fresh rollback value for the next
            // edit.
            _originalValue = null;
        }

        #endregion // private implementation

        #region Private properties and fields

        private readonly string _mockControlType;
        private Button _button;
        private ExtendedListBox _listBox;
        private Popup _popup;
        private string _originalValue;
        private TextBlock _currentTypeTextBlock;

        #endregion // Private properties and fields
    }
}
