/*
 * Lets the user pick a binding in two steps. The sources list shows DataSources, and choosing a
 * source fills the items list from that source's member named by DataSourceChildMember. The
 * confirm and clear buttons then report the choice through BindingSelected. OnApplyTemplate must
 * run before any of this, because it fetches the four template parts, wires their events and loads
 * the sources list. DataSources is read only at that moment, so setting it later does not change
 * the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    /// <summary>
    /// Represents a BindingBrowserControl.
    /// </summary>
    public class BindingBrowserControl : System.Windows.Controls.Control, IBindingBrowser
    {
        /// <summary>
        /// Both buttons raise this event. SelectedBinding is null after a clear and also after a
        /// confirm with no item selected, so listeners cannot tell those two cases apart by the
        /// value alone.
        /// </summary>
        public event EventHandler<BindingSelectedEventArgs> BindingSelected;
        #region Private Members

        /// <summary>
        /// These are template parts. They stay null until OnApplyTemplate looks them up by name.
        /// </summary>
        private System.Windows.Controls.ListBox _sourcesListBox;
        private System.Windows.Controls.ListBox _itemsListBox;
        private System.Windows.Controls.Button _confirmButton;
        private System.Windows.Controls.Button _clearSelectionButton;

        #endregion Private Members

        #region Public Members

        /// <summary>
        /// Identifies the <see cref="BindingExpression"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BindingExpressionProperty =
            DependencyProperty.Register("BindingExpression", typeof(string), typeof(BindingBrowserControl), null);

        /// <summary>
        /// Identifies the <see cref="DataSourceChildMember"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DataSourceChildMemberProperty =
            DependencyProperty.Register("DataSourceChildMember", typeof(string), typeof(BindingBrowserControl), null);

        /// <summary>
        /// Identifies the <see cref="DataSources"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DataSourcesProperty =
            DependencyProperty.Register("DataSources", typeof(IEnumerable), typeof(BindingBrowserControl), null);

        public string BindingExpression
        {
            get { return (string)GetValue(BindingExpressionProperty); }
            set { SetValue(BindingExpressionProperty, value); }
        }

        public string DataSourceChildMember
        {
            get { return (string)GetValue(DataSourceChildMemberProperty); }
            set { SetValue(DataSourceChildMemberProperty, value); }
        }

        public IEnumerable DataSources
        {
            get { return (IEnumerable)GetValue(DataSourcesProperty); }
            set { SetValue(DataSourcesProperty, value); }
        }

        /// <summary>
        /// This is a plain CLR property rather than a dependency property, so it cannot be the
        /// target of a binding or a style setter.
        /// </summary>
        public PropertyEditorControl SelectedEditor { get; set; }

        #endregion Public Members

        public override void OnApplyTemplate()
        {
            // The names must match the part names in the control template, and the as-casts give
            // null for a part that is absent or of another type.
            _sourcesListBox = GetTemplateChild("SourcesListBox") as System.Windows.Controls.ListBox;
            _itemsListBox = GetTemplateChild("ItemsListBox") as System.Windows.Controls.ListBox;
            _confirmButton = GetTemplateChild("ConfirmButton") as System.Windows.Controls.Button;
            _clearSelectionButton = GetTemplateChild("ClearSelectionButton") as System.Windows.Controls.Button;

            _confirmButton.Click += ConfirmButtonClick;
            _clearSelectionButton.Click += ClearSelectionButtonClick;
            _sourcesListBox.SelectionChanged += SourcesListBoxSelectionChanged;

            _sourcesListBox.ItemsSource = DataSources;
        }

        #region Event handlers

        void ClearSelectionButtonClick(object sender, RoutedEventArgs e)
        {
            if (BindingSelected != null)
                BindingSelected(this, new BindingSelectedEventArgs { SelectedBinding = null });
        }

        void ConfirmButtonClick(object sender, RoutedEventArgs e)
        {
            if (BindingSelected != null)
                BindingSelected(this, new BindingSelectedEventArgs { SelectedBinding = _itemsListBox.SelectedItem });
        }

        #endregion Event handlers

        /// <summary>
        /// Resolves the child member by reflection on the selected item's runtime type, so sources
        /// of different types in one list each find their own public property. For example, with
        /// DataSourceChildMember "Fields", a selected source whose Fields property returns a
        /// List&lt;string&gt; fills the items list with those strings.
        /// </summary>
        void SourcesListBoxSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            object item = _sourcesListBox.SelectedItem;
            // A value that isn't IEnumerable, or a null selection, empties the list. A missing
            // property throws.
            if (item == null)
            {
                _itemsListBox.ItemsSource = null;
                return;
            }
            IEnumerable property = item.GetType().GetProperty(DataSourceChildMember).GetValue(item, null) as IEnumerable;

            _itemsListBox.ItemsSource = property;
        }
    }
}
