/*
 * Lets the user pick an icon from a grid hosted in an ExtendedChildWindow that is rebuilt on each
 * Show, with a search box and a list of IconViewModel items bound to an IconPickerViewModel.
 * SelectedIconViewModel tracks the choice. It is set from list selection changes or a mouse click
 * and set to null when the user cancels with Escape. Closing the window raises Closed, and the
 * listener then reads SelectedIcon, treating a null view model as a cancelled pick. Keyboard
 * handlers move the selection across a nine-column grid, pass focus between the search box and the
 * list, and close the window on Enter.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Infragistics.Prototypes.Model.Views.Controls;
using ListBox = System.Windows.Controls.ListBox;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    /// <summary>
    /// This control allows to pick and icon.
    /// </summary>
    public partial class IconSelector : UserControl
    {
        /// <summary>
        ///     This construcor wires events and initializes the view model.
        /// </summary>
        public IconSelector()
        {
            InitializeComponent();

            // The view model is created once and lives as long as the selector, so every Show
            // reuses it. Its IconSelectedEvent closes the window.
            _iconPickerViewModel = new IconPickerViewModel();
            DataContext = _iconPickerViewModel;
            _iconPickerViewModel.IconSelectedEvent += ViewModelIconSelectedEvent;

            this.Loaded += IconSelectorLoaded;
            this.SearchTextBox.KeyDown += SearchTextBoxKeyDown;
        }

        /// <summary>
        /// The icon selected by the user.
        /// </summary>
        public Icon SelectedIcon => new Icon { CatalogId = SelectedIconViewModel.Name };     

        /// <summary>
        /// The ViewModel of the icon selected by the user.
        /// </summary>
        public IconViewModel SelectedIconViewModel { get; set; }

        /// <summary>
        /// The window is replaced on each Show. The flag below lets only that window's first
        /// GotFocus move focus into the search box.
        /// </summary>
        private ExtendedChildWindow _window;
        private bool _windowHasReceivedTheFocus;
        private readonly IconPickerViewModel _iconPickerViewModel;

        /// <summary>
        /// Items per grid row. The Up, Down, Home and End handling in OnIconsListKeyDown assumes
        /// the list lays items out in rows of this length.
        /// </summary>
        private const int ColumnsCount = 9;

        /// <summary>
        /// The event raised when the Icon Selector closes.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// Selects an icon next time the selector will be shown.
        /// </summary>
        /// <param name="icon">The icon to select.</param>
        public void SelectIcon(Icon icon)
        {
            _iconPickerViewModel.SelectIcon(icon);
        }

        /// <summary>
        /// Shows the icon selector.
        /// </summary>
        public void Show(Icon icon)
        {
            SelectIcon(icon);
            // A new window is built on every Show. InitializeWindow first detaches the previous
            // window so it no longer hosts this control.
            InitializeWindow();
            _window.Show();
        }

        #region Events Management

        private void IconSelectorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Setting the selection to null before closing lets the Closed listener treat the
                // pick as cancelled.
                SelectedIconViewModel = null;
                Close();
            }
        }

        private void SearchTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // If the key that is being pressed is the Enter.
            if (e.Key == Key.Enter && !string.IsNullOrWhiteSpace(this.SearchTextBox.Text))
            {
                // Enter with non-blank search text closes the window and keeps whichever icon is
                // currently selected. With blank text it does nothing.
                Close();
            }

            // If the key that is being pressed is Tab.
            if (e.Key == Key.Tab)
            {
                // Get the selected item of the list.
                var listBox = tabControl.FindVisualChildByType<ListBox>();
                // Focus goes to the container of the current selection. ContainerFromItem returns
                // null when nothing is selected or no container exists yet, and focus then stays
                // put.
                var firstElement = listBox.SelectedItem;
                var iconElement = listBox.ItemContainerGenerator.ContainerFromItem(firstElement) as Control;

                if (iconElement != null)
                {
                    // Set the focus to the element.
                    iconElement.Focus();
                }

                // Use only 1 tab key press. Since a tab press only leaves the focus on the TextBox.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs when the control is loaded, so each opening starts with an empty search box.
        /// </summary>
        private void IconSelectorLoaded(object sender, RoutedEventArgs e)
        {
            // Clear old searches.
            SearchTextBox.Text = string.Empty;
        }

        void ViewModelIconSelectedEvent(object sender, System.EventArgs e)
        {
            Close();
        }

        private void InitializeWindow()
        {
            // Clear previous one.
            if (_window != null)
            {
                // A UI element can have only one parent, so the old window gives up this control
                // first. Unhooking its handlers stops a stale window from raising Closed or key
                // events into this selector.
                _window.Content = null;
                _window.Closed -= WindowClosed;
                _window.KeyDown -= IconSelectorKeyDown;
                _window.GotFocus -= WindowGotFocus;
            }

            // Reset so that the first focus of the new window again sends the cursor to the search
            // box.
            _windowHasReceivedTheFocus = false;

            // The window is 40 units larger than the control in each dimension, for example 400 by
            // 300 becomes 440 by 340.
            _window = new ExtendedChildWindow
            {
                Content = this,
                Height = Height + 40d,
                Width = Width + 40d,
                HasCloseButton = true,
                Title = SR.PickAnIcon,
                Style = (Style)this.Resources["ChildWindowStyle"],
                DismissOnClick = true                
            };

            _window.KeyDown += IconSelectorKeyDown;
            _window.GotFocus += WindowGotFocus;
            _window.Closed += WindowClosed;
        }

        void WindowGotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only the first GotFocus moves focus to the search box. Without the flag, later focus
            // changes inside the window, such as tabbing into the list, would be pulled back to
            // the search box.
            if (!_windowHasReceivedTheFocus)
            {
                _windowHasReceivedTheFocus = true;
                this.SearchTextBox.Focus();
            }
        }

        private void WindowClosed(object sender, System.EventArgs e)
        {
            // Forwarded with this control as sender, which is what ImageFileIconPicker casts to
            // read the selection.
            if (Closed != null)
                Closed(this, System.EventArgs.Empty);
        }
        
        private void Close()
        {
            // Content is cleared before closing so that this control is free to be hosted by the
            // next window.
            this._window.Content = null;
            this._window.Close();
        }

        private void CloseWithoutSelecting()
        {
            // A null selection is the signal for a cancelled pick.
            SelectedIconViewModel = null;
            Close();
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first added item is taken, since selection is single. A removal clears the
            // property only if the removed item is the tracked one.
            if (e.AddedItems.Count > 0)
            {
                // we always support single selection.
                this.SelectedIconViewModel = (IconViewModel)e.AddedItems[0];
            }
            else if (e.RemovedItems.Count > 0)
            {
                if (e.RemovedItems[0] == this.SelectedIconViewModel)
                {
                    // we clear the selection
                    this.SelectedIconViewModel = null;
                }
            }
        }

        private void IconMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The clicked icon's DataContext is used directly, so a click closes with that icon
            // even if the list selection has not changed yet.
            this.SelectedIconViewModel = (IconViewModel)((CustomIcon)sender).DataContext;
            this.Close();
        }

        private void OnIconsListKeyDown(object sender, KeyEventArgs e)
        {
            // The sender is an element inside the list, so the enclosing ListBox is found by
            // walking up the visual tree.
            var listBox = ((DependencyObject)sender).FindVisualAncestorByType<ListBox>();

            // Set before the switch, so every key, including ones not listed, is kept from the
            // list's own handling. Every case returns.
            e.Handled = true;
            switch (e.Key)
            {
                case Key.Left:
                    if (listBox.SelectedIndex > 0)
                        listBox.SelectedIndex--;
                    return;
                    
                case Key.Right:
                    if (listBox.SelectedIndex < listBox.Items.Count - 1)
                        listBox.SelectedIndex++;
                    return;

                case Key.Up:
                    // Up moves a row back only from the second row onward: index 12 goes to 3,
                    // while index 5 stays.
                    if(listBox.SelectedIndex > ColumnsCount - 1)
                        listBox.SelectedIndex -= ColumnsCount;
                    return;

                case Key.Down:
                    // Down needs a full row after the current index: with 20 items, index 10 goes
                    // to 19, while index 11 stays because 20 is out of range.
                    if(listBox.SelectedIndex < listBox.Items.Count - ColumnsCount)
                        listBox.SelectedIndex += ColumnsCount;
                    return;

                case Key.Enter:
                    Close();
                    return;

                case Key.Home:
                    var startIndex = listBox.SelectedIndex;

                    // Steps back to the start of the row: index 13 becomes 9.
                    while (startIndex % ColumnsCount != 0)
                        startIndex--;

                    listBox.SelectedIndex = startIndex;
                    return;

                case Key.End:
                    var endIndex = listBox.SelectedIndex;

                    // Steps forward to the end of the row or to the last item: with 12 items,
                    // index 10 stops at 11 and index 3 reaches 8.
                    while (endIndex % ColumnsCount != ColumnsCount - 1 && endIndex < listBox.Items.Count - 1)
                        endIndex++;

                    listBox.SelectedIndex = endIndex;
                    return;

                case Key.PageUp:
                    //Scroll to the first element.
                    listBox.SelectedIndex = 0;
                    return;

                case Key.PageDown:
                    //Scroll to the last element.
                    listBox.SelectedIndex = listBox.Items.Count - 1;
                    return;

                case Key.Escape:
                    // Escape inside the list cancels the same way as Escape on the window.
                    CloseWithoutSelecting();
                    return;

                case Key.Tab:
                    // Tab from the list returns focus to the search box, mirroring Tab from the
                    // search box into the list.
                    SearchTextBox.Focus();
                    return;
            }
        }

        #endregion
    }
}
