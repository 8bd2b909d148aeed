using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    /// <summary>
    /// One item of an <see cref="InlineCollectionEditor"/>: shows the item and hosts the editor that edits it.
    /// <para>Visual states: EditStates/Edit, EditStates/ReadOnly.</para>
    /// </summary>
    [TemplateVisualState(Name = "Edit", GroupName = "EditStates")]
    [TemplateVisualState(Name = "ReadOnly", GroupName = "EditStates")]
    public class InlineCollectionItemEditor : ContentControl
    {
        private PropertyEditorControl _editorControl;

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineCollectionItemEditor"/> class for an item.
        /// </summary>
        /// <param name="dataContext">The collection item.</param>
        public InlineCollectionItemEditor(object dataContext)
        {
            this.DefaultStyleKey = typeof(InlineCollectionItemEditor);
            this.DataContext = dataContext;
        }

        /// <summary>
        /// Gets or sets the type of the inner editor; null picks the default editor for the item's type.
        /// </summary>
        public Type EditorType { get; set; }

        /// <summary>
        /// Gets or sets the style of the inner editor.
        /// </summary>
        public Style EditorStyle { get; set; }

        /// <summary>
        /// Gets or sets the action called with the item and its new value when the item is edited.
        /// </summary>
        public Action<object, object> EditItemAction { get; set; }

        /// <summary>
        /// Gets or sets whether the inner editor is shown.
        /// </summary>
        public bool EditorVisible { get; set; }

        /// <summary>
        /// Gets the inner editor, created on first use.
        /// </summary>
        public PropertyEditorControl EditorControl
        {
            get
            {
                if (_editorControl == null)
                {
                    _editorControl = CreateEditorControl(this.EditorType, this.DataContext);
                    if (this.EditorStyle != null)
                        _editorControl.Style = this.EditorStyle;
                    this.UpdateEditorValue(this.DataContext);
                    _editorControl.PropertyChanged += this.EditorPropertyChanged;
                    _editorControl.BeginEdit += (sender, e) => this.Raise(this.BeginEdit);
                    _editorControl.EndEdit += (sender, e) => this.Raise(this.EndEdit);
                    this.Content = _editorControl;
                }
                return _editorControl;
            }
        }

        /// <summary>Occurs when the item is deleted.</summary>
        public event EventHandler Deleted;

        /// <summary>Occurs when the user moves on to the next item.</summary>
        public event EventHandler GoToNextItem;

        /// <summary>Occurs when the item's value changes.</summary>
        public event EventHandler<PropertyChangeEventArgs> ValueChanged;

        /// <summary>Occurs when editing of the item starts.</summary>
        public event EventHandler BeginEdit;

        /// <summary>Occurs when editing of the item ends.</summary>
        public event EventHandler EndEdit;

        /// <summary>
        /// Creates the editor for an item: an instance of <paramref name="editorType"/>, or the default editor for the item's type.
        /// </summary>
        public static PropertyEditorControl CreateEditorControl(Type editorType, object dataContext)
        {
            if (editorType != null)
                return (PropertyEditorControl)Activator.CreateInstance(editorType);
            return EditControlsService.GetDefaultEditor(dataContext != null ? dataContext.GetType() : typeof(object));
        }

        /// <summary>
        /// Shows a value in the inner editor without raising a change.
        /// </summary>
        public void UpdateEditorValue(object value)
        {
            var editor = this.EditorControl;
            editor.Initializing = true;
            editor.Value = value;
            editor.Initializing = false;
        }

        /// <summary>
        /// Deletes the item as if the user did.
        /// </summary>
        public void SimulateDelete()
        {
            this.Raise(this.Deleted);
        }

        /// <summary>
        /// Shows the inner editor and focuses it.
        /// </summary>
        public void GoToEditState()
        {
            this.EditorVisible = true;
            VisualStateManager.GoToState(this, "Edit", true);
            this.EditorControl.FocusInnerEditor();
        }

        /// <summary>
        /// Hides the inner editor.
        /// </summary>
        public void GoToReadOnlyState()
        {
            this.EditorVisible = false;
            VisualStateManager.GoToState(this, "ReadOnly", true);
        }

        /// <summary>
        /// Joins the inner editor to the collection editor's property and shows it in the template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The item editor sits in the collection editor's items: the inner editor edits through the same property.
            DependencyObject parent = this;
            while (parent != null && !(parent is InlineCollectionEditor))
                parent = (parent as FrameworkElement)?.Parent ?? (parent as FrameworkElement)?.TemplatedParent ?? VisualTreeHelper.GetParent(parent);
            var owner = parent as InlineCollectionEditor;
            if (owner != null)
            {
                this.EditorControl.PropertyEditor = owner.PropertyEditor;
                this.EditorControl.Property = owner.Property;
            }

            var deleteButton = this.GetTemplateChild("DeleteButton") as Button;
            if (deleteButton != null)
                deleteButton.Click += (sender, e) => this.SimulateDelete();

            VisualStateManager.GoToState(this, this.EditorVisible ? "Edit" : "ReadOnly", false);
        }

        /// <summary>
        /// Enter moves on to the next item.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                this.Raise(this.GoToNextItem);
            }
        }

        /// <summary>
        /// A click on a read-only item starts editing it.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (!this.EditorVisible)
                this.GoToEditState();
        }

        private void EditorPropertyChanged(object sender, PropertyChangeEventArgs e)
        {
            if (this.EditItemAction != null)
                this.EditItemAction(this.DataContext, e.NewValue);
            this.ValueChanged?.Invoke(this, e);
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
