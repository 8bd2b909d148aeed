/*
 * Provides a quick-add search box. Typing filters the toolbox items registered by Initialize,
 * shows ranked matches in a popup list with the typed text in bold, and inserts the chosen control
 * through the insert callback. Initialize must run first, since it supplies the insert and select
 * callbacks and fills the item list. SearchKeyDown moves the popup selection. On Tab or Enter it
 * inserts the selected item, inserts a label carrying the typed text, or reselects the last
 * inserted control. Focus handlers decide when both the box and the list have lost focus, then
 * close the popup, reset first-insert tracking and raise LostFocusCompletely.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.UX;
using Control = Infragistics.Prototypes.Model.Views.Control;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Label = Infragistics.Prototypes.Model.Views.Controls.Label;
using TextBox = System.Windows.Controls.TextBox;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// An auto complete tool search textbox.
    /// </summary>
    public partial class ToolSearch
    {
        /// <summary>
        /// Every supported toolbox item built by Initialize; searches filter this list, and Down on
        /// an empty box shows all of it.
        /// </summary>
        private readonly List<ToolboxItemViewModel> _itemsSource;
        /// <summary>
        /// Index into whichever list SearchItems currently shows, kept in step with
        /// SearchItems.SelectedItem by the text and key handlers.
        /// </summary>
        private int _selectedIndex;
        /// <summary>
        /// Found lazily inside SearchItems on first need and cached; stays null until the list's
        /// visual tree contains a ScrollViewer.
        /// </summary>
        private ScrollViewer _listBoxScroll;
        /// <summary>
        /// Control from the last InsertItem call; Tab, or Enter on an empty box, selects it again.
        /// TextBoxLostFocus clears it.
        /// </summary>
        private DataObject _lastControlAdded;
        /// <summary>
        /// Both callbacks are set only by Initialize, so inserting or selecting before it runs has
        /// no callback to call.
        /// </summary>
        private Action<DataObject> _select;
        private InsertControlDelegate _insert;
        /// <summary>
        /// False until the first insert after focus was completely lost; while false, inserts pass
        /// insertInNewArea true, so only that first insert asks for a new area.
        /// </summary>
        private bool _firstItemAdded;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolSearch"/> class.
        /// </summary>
        public ToolSearch()
        {
            InitializeComponent();
            // Handled keys too: WPF's TextBox marks Up and Down handled before instance handlers.
            SearchBox.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler(SearchKeyDown), true);
            SearchItemsPopup.IsOpen = false;
            _itemsSource = new List<ToolboxItemViewModel>();
            // The list starts bound to the full item list, which Down on an empty box relies on.
            SearchItems.ItemsSource = _itemsSource;
            // The change callback fires only on later changes, so the current value is copied to
            // the inner box here.
            SearchBox.ShowWatermarkWhenFocused = this.ShowWatermarkWhenFocused;
            SearchBox.GotFocus += SearchBoxGotFocus;
            SearchItems.LostFocus += SearchItemsLostFocus;
            // Focus leaving either the list or the whole layout goes through the checks that
            // decide whether focus is lost completely.
            LayoutRoot.LostFocus += LayoutRootLostFocus;
            this.WatermarkText = SR.ToolSearchQuickAddWatermark;
        }

        /// <summary>
        /// Identifies the <see cref="WatermarkStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WatermarkStyleProperty =
            DependencyProperty.Register("WatermarkStyle", typeof(Style), typeof(ToolSearch),
                new PropertyMetadata(null, WatermarkStyleChanged));

        /// <summary>
        /// Identifies the <see cref="InsertSelection"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InsertSelectionProperty =
            DependencyProperty.Register("InsertSelection", typeof(InsertSelectionBehavior), typeof(ToolSearch),
                                        new PropertyMetadata(InsertSelectionBehavior.Always));

        /// <summary>
        /// Identifies the <see cref="ShowWatermarkWhenFocused"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowWatermarkWhenFocusedProperty =
            DependencyProperty.Register("ShowWatermarkWhenFocused", typeof(bool), typeof(ToolSearch),
                                        new PropertyMetadata(false, OnShowWatermarkWhenFocusedChanged));

        /// <summary>
        /// Gets or sets the <see cref="WatermarkedTextBox.WatermarkStyleProperty"/> of the inner <see cref="WatermarkedTextBox"/>.
        /// </summary>
        /// <value>
        /// The watermark style.
        /// </value>
        public Style WatermarkStyle
        {
            get { return (Style)GetValue(WatermarkStyleProperty); }
            set { SetValue(WatermarkStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the insert selection behavior.
        /// </summary>
        /// <value>
        /// The insert selection behavior.
        /// </value>
        public InsertSelectionBehavior InsertSelection
        {
            get { return (InsertSelectionBehavior)GetValue(InsertSelectionProperty); }
            set { SetValue(InsertSelectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show watermark when the inner <see cref="WatermarkedTextBox"/> is focused.
        /// </summary>
        /// <value>
        /// <c>true</c> if the watermark should be shown; otherwise, <c>false</c>.
        /// </value>
        public bool ShowWatermarkWhenFocused
        {
            get { return (bool)GetValue(ShowWatermarkWhenFocusedProperty); }
            set { SetValue(ShowWatermarkWhenFocusedProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the search box should clear the text when a control is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if the text should be cleared; otherwise, <c>false</c>.
        /// </value>
        public bool ClearTextOnSelection { get; set; }

        /// <summary>
        /// Gets or sets the text displayed when <see cref="WatermarkedTextBox"/> does not have focus.
        /// </summary>
        /// <value>
        /// The watermark text.
        /// </value>
        public string WatermarkText
        {
            get { return SearchBox.WatermarkText.ToString(); }
            set { SearchBox.WatermarkText = value; }
        }

        private static void OnShowWatermarkWhenFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var toolSearch = (ToolSearch)d;
            toolSearch.SearchBox.ShowWatermarkWhenFocused = (bool)e.NewValue;
        }

        private static void WatermarkStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var toolSearch = (ToolSearch)d;
            // Replaces the whole Style of the inner box, not only a watermark part.
            toolSearch.SearchBox.Style = (Style)e.NewValue;
        }

        /// <summary>
        /// Closes the <see cref="SearchItemsPopup"/>.
        /// </summary>
        public void ClosePopup()
        {
            SearchItemsPopup.IsOpen = false;
        }

        /// <summary>
        /// Initializes the <see cref="ToolSearch"/>.
        /// </summary>
        /// <param name="insert">The callback to insert a control on the <see cref="ToolSearch"/>.</param>
        /// <param name="select">The callback to select a control on the <see cref="ToolSearch"/>.</param>
        /// <param name="supportedControls">The callback to retrieve the supported controls.</param>
        /// <param name="currentTheme">The current theme used for the item images.</param>
        public void Initialize(InsertControlDelegate insert, Action<DataObject> select, Func<IEnumerable<Tuple<DataType, bool>>> supportedControls, string currentTheme)
        {
            _insert = insert;
            _select = select;
            // Cleared first so a repeated call replaces the items instead of adding duplicates.
            _itemsSource.Clear();

            foreach(var tuple in supportedControls())
            {
                // Only data types assignable to Control become items; other types are skipped.
                if (Control.DataTypeInstance.IsAssignableFrom(tuple.Item1))
                {
                    var toolSearchControlViewModel = new ControlToolboxItemViewModel(tuple.Item1);

                    // Item2 marks controls already in the current toolbox, which GetMatches ranks
                    // first.
                    toolSearchControlViewModel.IsInCurrentToolbox = tuple.Item2;
                    toolSearchControlViewModel.SetImagePathForTheme(currentTheme);

                    _itemsSource.Add(toolSearchControlViewModel);
                }
            }

            // Clearing and restoring the text makes the box report text changes, so filtering that
            // reacts to them runs again over the rebuilt list; reassigning the same text alone
            // would change nothing.
            var swap = SearchBox.Text;
            SearchBox.Text = string.Empty;
            SearchBox.Text = swap;
        }

        private static void InitializeTextBlockInlines(TextBlock textBlock, string text, string enteredText)
        {
            textBlock.Inlines.Clear();

            // A null, empty or blank entry skips highlighting, leaving the whole text as one plain
            // run.
            if (!string.IsNullOrWhiteSpace(enteredText))
            {
                // Each pass bolds the next case-insensitive occurrence and keeps only the text
                // after it. For text "TextBox" and entry "t", the first pass adds "" and bold "T",
                // leaving "extBox". The second adds "ex" and bold "t", leaving "Box", which the
                // final run adds as plain text.
                for (int i = text.IndexOf(enteredText, StringComparison.CurrentCultureIgnoreCase); i >= 0; i = text.IndexOf(enteredText, StringComparison.CurrentCultureIgnoreCase))
                {
                    textBlock.Inlines.Add(new Run { Text = text.Substring(0, i) });
                    textBlock.Inlines.Add(new Run { Text = text.Substring(i, enteredText.Length), FontWeight = FontWeights.Bold });
                    text = text.Substring(i + enteredText.Length);
                }
            }

            textBlock.Inlines.Add(new Run { Text = text });
        }

        private void SearchBoxGotFocus(object sender, RoutedEventArgs e)
        {
            SearchBox.SelectAll();
        }

        private void ScrollIfPossible()
        {
            if (_listBoxScroll == null)
            {
                // If the list has no ScrollViewer yet, the lookup is retried on the next call.
                _listBoxScroll = this.SearchItems.FindVisualChildByType<ScrollViewer>();
            }

            if (_listBoxScroll != null)
            {
                _listBoxScroll.ScrollToTop();
            }
        }

        /// <summary>
        /// The event arguments are never read, which lets InsertItem and InsertLabel call this
        /// directly with nulls to refresh the popup.
        /// </summary>
        private void SearchBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            var text = SearchBox.Text;

            if (!string.IsNullOrEmpty(SearchBox.Text))
            {
                // GetMatches is lazy; ToList runs the query once and gives SearchKeyDown a List it
                // can index.
                var itemsSource = GetMatches(text).ToList();
                SearchItems.ItemsSource = itemsSource;

                if (itemsSource.Count > 0)
                {
                    SearchItemsPopup.IsOpen = true;
                    // Every new search resets the highlight to the best match and scrolls the list
                    // back to the top.
                    _selectedIndex = 0;
                    SearchItems.SelectedItem = itemsSource[0];

                    ScrollIfPossible();
                }
                else
                {
                    SearchItemsPopup.IsOpen = false;
                }
            }
            else
            {
                SearchItemsPopup.IsOpen = false;
            }
        }

        private IEnumerable<ToolboxItemViewModel> GetMatches(string text)
        {
            // Ranks one term against the entered text, ignoring case: 0 exact, 1 prefix, 2
            // contained elsewhere, -1 no match. Against "Button", "button" gives 0, "but" gives 1
            // and "ton" gives 2.
            Func<string, string, int> matchType =
                (search, term) =>
                {
                    var index = term.IndexOf(search, StringComparison.OrdinalIgnoreCase);

                    if (index == 0)
                    {
                        return (search.Length == term.Length) ? 0 : 1;
                    }

                    if (index > 0)
                    {
                        return 2;
                    }

                    return -1;
                };

            // Each item expands to one entry per term, with position 0 counting as its title, and
            // unmatched terms drop out. Sorting puts items in the current toolbox first (false
            // sorts before true), then title hits, then the better match type, then the earlier
            // position. Distinct then keeps each item once, at its first and best-ranked place.
            return

                // Project items into a tuple of:
                //   * title (0/1)
                //   * item instance
                //   * term position in item
                //   * match type
                //   * flag to indicate if the control is already in the toolbox
                _itemsSource
                    .SelectMany(item => item.SearchTerms.Prefix(item.TypeName)
                        .Select((term, position) => new { InTitle = position == 0 ? 0 : 1, Item = item, Position = position, MatchType = matchType(text, term), InCurrentToolbox = item.IsInCurrentToolbox })
                        .Where(result => result.MatchType != -1))

                // Sort the items: Controls in the current toolbox first, then by the best match
                    .OrderBy(result => !result.InCurrentToolbox)
                    .ThenBy(result => result.InTitle)
                    .ThenBy(result => result.MatchType)
                    .ThenBy(result => result.Position)

                // Make the list distinct by item types (the best match)
                    .Select(result => result.Item)
                    .Distinct();
        }

        /// <summary>
        /// Reads SearchBox.Text at load time, so the highlighting reflects the text as it was when
        /// the row loaded; a TextBlock without a view model is left untouched.
        /// </summary>
        private void TypeTextBlockLoaded(object sender, EventArgs e)
        {
            var textBlock = (TextBlock)sender;
            var viewModel = (ToolboxItemViewModel)textBlock.DataContext;

            if (viewModel != null)
            {
                var text = viewModel.TypeName;
                var enteredText = SearchBox.Text;

                InitializeTextBlockInlines(textBlock, text, enteredText);
            }
        }

        private void SearchTermsTextBlockLoaded(object sender, EventArgs e)
        {
            var textBlock = (TextBlock)sender;
            var viewModel = (ToolboxItemViewModel)textBlock.DataContext;

            if (viewModel != null)
            {
                // Terms are joined with ", " so one pass over the joined text highlights matches
                // across all terms.
                var text = string.Join(", ", viewModel.SearchTerms);
                var enteredText = SearchBox.Text;

                InitializeTextBlockInlines(textBlock, text, enteredText);
            }
        }

        private void SearchKeyDown(object sender, KeyEventArgs e)
        {
            // The shown list is either a ToList result or the full item list, both List instances;
            // anything else counts as no items.
            var source = SearchItems.ItemsSource as List<ToolboxItemViewModel>;
            var hasItems = (source != null) && (source.Count > 0);

            switch (e.Key)
            {
                case Key.Up:
                    {
                        if (hasItems)
                        {
                            // Up wraps: with 3 items, index 0 moves to 2.
                            if (_selectedIndex == 0)
                            {
                                _selectedIndex = source.Count - 1;
                            }
                            else
                            {
                                _selectedIndex--;
                            }

                            SearchItems.SelectedItem = source[_selectedIndex];
                        }

                        break;
                    }

                case Key.Down:
                    {
                        // Down also works with nothing shown: with an empty box and a closed
                        // popup, it opens the popup on the full item list, provided that list has
                        // any items.
                        if (hasItems || (_itemsSource.Count > 0 && !SearchItemsPopup.IsOpen && string.IsNullOrEmpty(SearchBox.Text)))
                        {
                            if (!SearchItemsPopup.IsOpen && string.IsNullOrEmpty(SearchBox.Text))
                            {
                                SearchItemsPopup.IsOpen = true;
                                SearchItems.ItemsSource = _itemsSource;
                                _selectedIndex = 0;
                                SearchItems.SelectedItem = _itemsSource[0];
                            }
                            else
                            {
                                // Otherwise Down wraps forward: with 3 items, index 2 moves to (2
                                // + 1) % 3 = 0.
                                _selectedIndex = (_selectedIndex + 1) % source.Count;
                                SearchItems.SelectedItem = source[_selectedIndex];
                            }
                        }

                        break;
                    }

                case Key.Tab:
                case Key.Enter:
                    {
                        // An empty box, or Tab after a control was inserted, reselects that last
                        // control instead of inserting; if none was inserted, nothing happens.
                        if (string.IsNullOrEmpty(SearchBox.Text)
                            || ((e.Key == Key.Tab) && (_lastControlAdded != null)))
                        {
                            if (_lastControlAdded != null)
                            {
                                SelectItem(_lastControlAdded);
                            }
                        }
                        else if (SearchItems.SelectedItem != null)
                        {
                            var item = (ToolboxItemViewModel)SearchItems.SelectedItem;

                            // Whether the new control is selected depends on the key and
                            // InsertSelection, as decided by HasToSelectControl.
                            InsertItem(item, HasToSelectControl(e.Key));
                            SearchItemsPopup.IsOpen = false;
                        }
                        else if (!string.IsNullOrEmpty(((TextBox)sender).Text))
                        {
                            // With text but no selected match, the typed text becomes a new label.
                            var text = ((TextBox)sender).Text;
                            InsertLabel(text, HasToSelectControl(e.Key));
                        }

                        // Marked handled in every Tab and Enter case, so Tab does not move focus
                        // out of the box.
                        e.Handled = true;
                        break;
                    }

                case Key.Escape:
                    {
                        SearchBox.Text = string.Empty;
                        SearchItemsPopup.IsOpen = false;
                        break;
                    }
            }
        }

        private void InsertLabel(string text, bool selectItem)
        {
            // Labels can be inserted only if Label is among the supported controls from
            // Initialize; otherwise the typed text is ignored and kept.
            var source = _itemsSource.FirstOrDefault(ti => ti.DataType == Label.DataTypeInstance);

            if (source == null)
            {
                return;
            }

            var item = source.CreateInstance();
            ((Label)item).Text = text;

            _insert((Control)item, selectItem, insertInNewArea: !_firstItemAdded);

            // Clearing the text and rerunning the filter closes the popup, since an empty box
            // shows no matches.
            SearchBox.Text = string.Empty;
            SearchBoxTextChanged(null, null);

            _firstItemAdded = true;
        }

        private bool HasToSelectControl(Key pressedKey)
        {
            // Always selects on any key; OnTab selects only on Tab, so Enter inserts without
            // selecting.
            return (InsertSelection == InsertSelectionBehavior.Always)
                   || (InsertSelection == InsertSelectionBehavior.OnTab && (pressedKey == Key.Tab));
        }

        private void ItemClick(object sender, RoutedEventArgs args)
        {
            // Acts only while the list has a selection, but inserts the clicked row's item, taken
            // from its DataContext, and always selects it.
            if (SearchItems.SelectedItem != null)
            {
                var item = (ToolboxItemViewModel)((FrameworkElement)sender).DataContext;
                InsertItem(item, selectItem: true);
                SearchItems.SelectedItem = item;
                SearchItemsPopup.IsOpen = false;
            }
        }

        private void InsertItem(ToolboxItemViewModel itemViewModel, bool selectItem)
        {
            var item = (Control)itemViewModel.CreateInstance();

            _insert(item, selectItem, insertInNewArea: !_firstItemAdded);
            _lastControlAdded = item;

            if (selectItem)
            {
                // When selecting, the box is cleared or shows the type name according to
                // ClearTextOnSelection; when not, it shows the type name and takes focus back so
                // typing continues.
                SearchBox.Text = ClearTextOnSelection ? string.Empty : itemViewModel.TypeName;
            }
            else
            {
                SearchBox.Text = itemViewModel.TypeName;
                SearchBox.Focus();
            }

            // Rerunning the filter reopens the popup on matches for the new text, or closes it
            // when the box is empty.
            SearchBoxTextChanged(null, null);
            _firstItemAdded = true;
        }

        private void SelectItem(DataObject control)
        {
            _select(control);
        }

        private void TextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            // Forgets the last inserted control, so Tab or an empty-box Enter after focus returns
            // cannot reselect it.
            _lastControlAdded = null;
        }

        private void LayoutRootLostFocus(object sender, RoutedEventArgs e)
        {
            // Focus that moved into SearchItems or any visual descendant of it does not count as
            // leaving; the walk climbs parents until it finds the list or runs out of parents.
            var currentElement = FocusManager.GetFocusedElement();

            while (currentElement != null)
            {
                if (currentElement == SearchItems)
                {
                    return;
                }

                currentElement = VisualTreeHelper.GetParent((DependencyObject)currentElement);
            }

            HasLostFocusCompletely();
        }

        private void SearchItemsLostFocus(object sender, RoutedEventArgs e)
        {
            var focusedElement = FocusManager.GetFocusedElement();

            // Focus moving from the list back to the search box is not a complete loss.
            if (focusedElement != SearchBox)
            {
                HasLostFocusCompletely();
            }        
        }

        private void HasLostFocusCompletely()
        {
            // Rechecks focus, so the first-insert tracking resets only when focus really left the
            // box; the popup is closed and the event is raised in either case.
            if (FocusManager.GetFocusedElement() != SearchBox)
            {
                _firstItemAdded = false;
            }

            this.SearchItemsPopup.IsOpen = false;
            RaiseLostFocusCompletetly();
        }

        /// <summary>
        /// Occurs when the search box and the list lost both the focus.
        /// </summary>
        public event EventHandler LostFocusCompletely;

        private void RaiseLostFocusCompletetly()
        {
            // A local copy keeps the handler from turning null between the check and the call if a
            // subscriber is removed in between.
            EventHandler handler = this.LostFocusCompletely;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The insert selection behavior.
        /// </summary>
        public enum InsertSelectionBehavior
        {
            /// <summary>
            /// The inserted control should be selected when the tab key is pressed.
            /// </summary>
            OnTab = 0,

            /// <summary>
            /// The inserted control should always be selected.
            /// </summary>
            Always = 1,
        }
    }
}
