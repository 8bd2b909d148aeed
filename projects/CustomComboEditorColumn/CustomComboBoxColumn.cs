using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows;

using Infragistics.Controls.Editors;
using Infragistics.Controls.Grids.Primitives;

namespace CustomComboEditorColumn
{
    /// <summary>
    /// Represents a column that displays data in a <see cref="XamComboEditor"/> control and allows editing and resizing of its content.
    /// </summary>
    public class CustomComboBoxColumn : Infragistics.Controls.Grids.EditableColumn
    {
        /// <summary>
        /// Identifies the <see cref="ItemSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemSourceProperty = DependencyProperty.Register("ItemSource", typeof(IEnumerable), typeof(CustomComboBoxColumn), new PropertyMetadata(new PropertyChangedCallback(CustomComboBoxColumn.ItemSourceChanged)));

        /// <summary>
        /// Identifies the <see cref="ItemSourceMemberPath"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemSourceMemberPathProperty = DependencyProperty.Register("ItemSourceMemberPath", typeof(string), typeof(CustomComboBoxColumn), null);

        /// <summary>
        /// Identifies the <see cref="DisplayMemberPath"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayMemberPathProperty = DependencyProperty.Register("DisplayMemberPath", typeof(string), typeof(CustomComboBoxColumn), new PropertyMetadata(new PropertyChangedCallback(CustomComboBoxColumn.DisplayMemberPathChanged)));

        /// <summary>
        /// Identifies the <see cref="ItemTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(CustomComboBoxColumn), new PropertyMetadata(new PropertyChangedCallback(CustomComboBoxColumn.ItemTemplateChanged)));

        /// <summary>
        /// Identifies the <see cref="EmptyText"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EmptyTextProperty = DependencyProperty.Register("EmptyText", typeof(string), typeof(CustomComboBoxColumn), null);

        /// <summary>
        /// Identifies the <see cref="AutoComplete"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoCompleteProperty = DependencyProperty.Register("AutoComplete", typeof(bool), typeof(CustomComboBoxColumn), null);

        /// <summary>
        /// Identifies the <see cref="AutoCompleteDelay"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoCompleteDelayProperty = DependencyProperty.Register("AutoCompleteDelay", typeof(int), typeof(CustomComboBoxColumn), null);

        /// <summary>
        /// Identifies the <see cref="CustomValueEnteredAction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CustomValueEnteredActionProperty = DependencyProperty.Register("CustomValueEnteredAction", typeof(CustomValueEnteredActions), typeof(CustomComboBoxColumn), null);

        /// <summary>
        /// Returns a value that represents the content provider instance for the <see cref="System.Windows.Controls.ComboBox"/> column.
        /// </summary>
        /// <returns>A reference to the content provider object.</returns>
        protected override ColumnContentProviderBase GenerateContentProvider()
        {
            // Each call creates a new provider, so the shared text block and combo exist once per
            // provider, not once per column.
            return new ComboBoxColumnContentProvider();
        }


        /// <summary>
        /// Raises XamComboEditorItemAdding with this column as sender; nothing happens when no
        /// handler is attached.
        /// </summary>
        protected internal void OnXamComboEditorItemAdding(ComboItemAddingEventArgs<ComboEditorItem> e)
        {
            if (this.XamComboEditorItemAdding == null)
            {
                return;
            }
            this.XamComboEditorItemAdding(this, e);
        }

        /// <summary>
        /// Occurs when an item is being added to the XamComboEditor control.
        /// </summary>
        public event EventHandler<ComboItemAddingEventArgs<ComboEditorItem>> XamComboEditorItemAdding;

       
         /// <summary>
        /// Gets or sets a value that represents the item source for the <see cref="CustomComboBoxColumn"/>.
        /// </summary>
        public IEnumerable ItemSource
        {
            get
            {
                return (IEnumerable)base.GetValue(CustomComboBoxColumn.ItemSourceProperty);
            }
            set
            {
                base.SetValue(CustomComboBoxColumn.ItemSourceProperty, value);
            }
        }

        /// <summary>
        /// The callback passes the dependency property change on as the column's OnPropertyChanged
        /// notification, so the grid can react.
        /// </summary>
        private static void ItemSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            CustomComboBoxColumn col = (CustomComboBoxColumn)obj;
            col.OnPropertyChanged("ItemSource");
        }

        /// <summary>
        /// Gets or sets a value indicating the path of the item source.
        /// </summary>
        /// <value>The item source member path.</value>
        public string ItemSourceMemberPath
        {
            get
            {
                return (string)base.GetValue(CustomComboBoxColumn.ItemSourceMemberPathProperty);
            }
            set
            {
                base.SetValue(CustomComboBoxColumn.ItemSourceMemberPathProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the path used to display the item's value.
        /// </summary>
        /// <value>The display member path.</value>
        public string DisplayMemberPath
        {
            get
            {
                return (string)base.GetValue(CustomComboBoxColumn.DisplayMemberPathProperty);
            }
            set
            {
                base.SetValue(CustomComboBoxColumn.DisplayMemberPathProperty, value);
            }
        }

        private static void DisplayMemberPathChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            CustomComboBoxColumn col = (CustomComboBoxColumn)obj;
            col.OnPropertyChanged("DisplayMemberPath");
        }

        /// <summary>
        /// Gets or sets a value indicating the callback that returns the <see cref="System.Windows.Data.DataTemplate"/> used to display each item.
        /// </summary>
        /// <value>The item template.</value>
        public DataTemplate ItemTemplate
        {
            // Typed as DataTemplate, matching the type the dependency property is registered with.
            get
            {
                return (DataTemplate)base.GetValue(CustomComboBoxColumn.ItemTemplateProperty);
            }
            set
            {
                base.SetValue(CustomComboBoxColumn.ItemTemplateProperty, value);
            }
        }

        /// <summary>
        /// The change is only announced here; the content provider never applies the template to
        /// the editor.
        /// </summary>
        private static void ItemTemplateChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            CustomComboBoxColumn col = (CustomComboBoxColumn)obj;
            col.OnPropertyChanged("ItemTemplate");
        }

        /// <summary>
        /// Gets or sets a value indicating the text shown...
        /// </summary>
        /// <value>The empty text.</value>
        public string EmptyText
        {
            get
            {
                return (string)base.GetValue(CustomComboBoxColumn.EmptyTextProperty);
            }
            set
            {
                base.SetValue(CustomComboBoxColumn.EmptyTextProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the editor enables filtering to simulate an autocomplete behavior.
        /// </summary>
        /// <value><c>true</c> if [auto complete]; otherwise, <c>false</c>.</value>
        public bool AutoComplete
        {
            get
            {
                return (bool)base.GetValue(CustomComboBoxColumn.AutoCompleteProperty);
            }
            set
            {
                base.SetValue(CustomComboBoxColumn.AutoCompleteProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the delay, in milliseconds, before the combobox will trigger the filtering logic.
        /// </summary>
        /// <value>The auto complete delay.</value>
        public int AutoCompleteDelay
        {
            get
            {
                return (int)base.GetValue(CustomComboBoxColumn.AutoCompleteDelayProperty);
            }
            set
            {
                base.SetValue(CustomComboBoxColumn.AutoCompleteDelayProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the action to be performed after custom value entered. 
        /// </summary>
        public CustomValueEnteredActions CustomValueEnteredAction
        {
            get
            {
                return (CustomValueEnteredActions)base.GetValue(CustomComboBoxColumn.CustomValueEnteredActionProperty);
            }
            set
            {
                base.SetValue(CustomComboBoxColumn.CustomValueEnteredActionProperty, value);
            }
        }
    }
}
