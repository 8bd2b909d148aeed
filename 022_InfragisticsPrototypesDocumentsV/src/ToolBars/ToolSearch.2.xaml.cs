/*
 * A quick-add search box for controls: typed text filters a list of control view models into a
 * popup, the keyboard or a click picks one, and the picked item is created and handed to a
 * host-supplied insert delegate. Initialize must run first, because it stores the insert and
 * select delegates and fills the item list. SearchBoxTextChanged rebuilds the popup's list from
 * GetMatches on each text change, and InsertItem and InsertLabel call it directly after changing
 * the text. Three fields carry state across key presses: _selectedIndex tracks the highlighted
 * row, _lastControlAdded lets Enter or Tab reselect the last insertion, and _firstItemAdded is
 * cleared only in HasLostFocusCompletely.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using DataType = Infragistics.Models.Data.DataType;
using Control = Infragistics.Prototypes.Model.Views.Control;
using Label = Infragistics.Prototypes.Model.Views.Controls.Label;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public partial class ToolSearch : UserControl
    {
        /// <summary>
        /// Each change is copied onto SearchBox.Style by WatermarkStyleChanged; the default is
        /// null.
        /// </summary>
        public static readonly DependencyProperty WatermarkStyleProperty =
            DependencyProperty.Register("WatermarkStyle", typeof (Style), typeof (ToolSearch), new PropertyMetadata(null, WatermarkStyleChanged));


        /// <summary>
        /// Read by HasToSelectControl: Always selects the inserted control on Enter and Tab, while
        /// OnTab selects it only on Tab. Mouse clicks ignore this setting.
        /// </summary>
        public static readonly DependencyProperty InsertSelectionProperty =
            DependencyProperty.Register("InsertSelection", typeof (InsertSelectionBehavior), typeof (ToolSearch), new PropertyMetadata(InsertSelectionBehavior.Always));

        /// <summary>
        /// Forwarded to SearchBox by OnShowWatermarkWhenFocusedChanged, and copied once in the
        /// constructor so the default value reaches the box too.
        /// </summary>
        public static readonly DependencyProperty ShowWatermarkWhenFocusedProperty =
            DependencyProperty.Register("ShowWatermarkWhenFocused", typeof(bool), typeof(ToolSearch), new PropertyMetadata(false, OnShowWatermarkWhenFocusedChanged));

        /// <summary>
        /// The full, unfiltered item list filled by Initialize. The popup's ItemsSource switches
        /// between this instance and filtered copies.
        /// </summary>
        private readonly List<ToolboxItemViewModel> _itemsSource;
        /// <summary>
        /// Index into whichever list is currently the popup's ItemsSource, so it is reset whenever
        /// that list is replaced.
        /// </summary>
        private int _selectedIndex = 0;
        /// <summary>
        /// Found lazily and cached by ScrollIfPossible.
        /// </summary>
        private ScrollViewer _listBoxScroll;
        /// <summary>
        /// The most recently inserted control. Enter or Tab can pass it to the select delegate, and
        /// TextBoxLostFocus clears it.
        /// </summary>
        private DataObject _lastControlAdded;
        private Action<DataObject> _select;
        private InsertControlDelegate _insert;
        /// <summary>
        /// Passed negated as the third argument of _insert, so only the first insertion since focus
        /// fully left this control gets true.
        /// </summary>
        private bool _firstItemAdded = false;

        public ToolSearch()
        {
            InitializeComponent();
            SearchItemsPopup.IsOpen = false;
            _itemsSource = new List<ToolboxItemViewModel>();
            // Bound to the same list instance that Initialize later clears and refills in place.
            SearchItems.ItemsSource = _itemsSource;

            SearchBox.ShowWatermarkWhenFocused = ShowWatermarkWhenFocused;
            SearchBox.GotFocus += SearchBoxGotFocus;
            SearchItems.LostFocus += SearchItemsLostFocus;
            LayoutRoot.LostFocus += LayoutRootLostFocus;

            // Runs after InitializeComponent because the property writes straight through to
            // SearchBox.
            WatermarkText = SR.ToolSearchQuickAddWatermark;
        }

        public enum InsertSelectionBehavior
        {
            OnTab,
            Always
        }

        public Style WatermarkStyle
        {
            get
            {
                return (Style) GetValue(WatermarkStyleProperty);
            }
            set
            {
                SetValue(WatermarkStyleProperty, value);
            }
        }

        public InsertSelectionBehavior InsertSelection
        {
            get
            {
                return (InsertSelectionBehavior) GetValue(InsertSelectionProperty);
            }
            set
            {
                SetValue(InsertSelectionProperty, value);
            }
        }


        public bool ShowWatermarkWhenFocused
        {
            get
            {
                return (bool) GetValue(ShowWatermarkWhenFocusedProperty);
            }
            set
            {
                SetValue(ShowWatermarkWhenFocusedProperty, value);
            }
        }

        // <summary>
        // A value indicating if this control clear the text in the search box when an item is inserted. 
        // If false, the type name of the inserted item is shown.
        // </summary>
        public bool ClearTextOnSelection { get; set; }

        public string WatermarkText
        {
            get
            {
                // Returns the string form of whatever SearchBox.WatermarkText currently holds.
                return SearchBox.WatermarkText.ToString();
            }
            set
            {
                SearchBox.WatermarkText = value;
            }
        }

        public void ClosePopup()
        {
            SearchItemsPopup.IsOpen = false;
        }

        public event EventHandler LostFocusCompletely;

        /// <summary>
        /// Keeps only data types assignable to Control and wraps each one with its theme image.
        /// Each tuple's bool becomes IsInCurrentToolbox, which GetMatches sorts first.
        /// </summary>
        public void Initialize(InsertControlDelegate insert, Action<DataObject> select, Func<IEnumerable<Tuple<DataType, bool>>> supportedControls, string currentTheme)
        {
            _insert = insert;
            _select = select;
            _itemsSource.Clear();

            foreach (Tuple<DataType, bool> tuple in supportedControls())
            {
                if (Control.DataTypeInstance.IsAssignableFrom(tuple.Item1))
                {
                    var control = new ControlToolboxItemViewModel(tuple.Item1)
                                      {
                                          IsInCurrentToolbox = tuple.Item2
                                      };
                    control.SetImagePathForTheme(currentTheme);
                    _itemsSource.Add(control);
                }
            }
            // Clearing the text and then restoring it raises TextChanged. That rebuilds the
            // popup's matches from the refilled list even though the visible text ends up the
            // same.
            var text = SearchBox.Text;
            SearchBox.Text = string.Empty;
            SearchBox.Text = text;
        }

        static private void OnShowWatermarkWhenFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var toolSearch = (ToolSearch) d;
            toolSearch.SearchBox.ShowWatermarkWhenFocused = (bool) e.NewValue;
        }
        static private void WatermarkStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var toolSeach = (ToolSearch) d;

            toolSeach.SearchBox.Style = (Style) e.NewValue;
        }

        /// <summary>
        /// Splits text into runs and bolds each case-insensitive occurrence of enteredText. For
        /// example, "TextBox" with "x" gives "Te", bold "x", "tBo", bold "x", then a final empty
        /// run. Empty or whitespace-only input gives one plain run.
        /// </summary>
        static private void InitializeTextBlockInlines(TextBlock textBlock, string text, string enteredText)
        {
            textBlock.Inlines.Clear();

            if (string.IsNullOrWhiteSpace(enteredText) == false)
            {
                int index;
                while ((index = text.IndexOf(enteredText, StringComparison.CurrentCultureIgnoreCase)) >= 0)
                {
                    textBlock.Inlines.Add(new Run { Text = text.Substring(0, index) });
                    textBlock.Inlines.Add(new Run
                    {
                        Text = text.Substring(index, enteredText.Length),
                        FontWeight = FontWeights.Bold
                    });
                    text = text.Substring(index + enteredText.Length);
                }
            }

            textBlock.Inlines.Add(new Run { Text = text });
        }

        /// <summary>
        /// Selecting all means the next keystroke replaces whatever was left in the box, such as a
        /// type name shown after an insert.
        /// </summary>
        private void SearchBoxGotFocus(object sender, RoutedEventArgs e)
        {
            SearchBox.SelectAll();
        }

        /// <summary>
        /// Scrolls the list to the top so the first match, which is the selected one, is visible.
        /// If the ScrollViewer is not in the visual tree yet, the lookup is retried on the next
        /// call.
        /// </summary>
        private void ScrollIfPossible()
        {
            //find scroll viewer on list box
            if (_listBoxScroll == null)
            {
                _listBoxScroll = SearchItems.FindVisualChildByType<ScrollViewer>();
            }

            //scroll
            if (_listBoxScroll != null)
            {
                _listBoxScroll.ScrollToTop();
            }
        }

        /// <summary>
        /// Its arguments are unused, which is why InsertItem and InsertLabel can call it with
        /// nulls. Empty text or no matches close the popup. Otherwise the popup opens with a new
        /// filtered list and its first row selected.
        /// </summary>
        private void SearchBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            string text = SearchBox.Text;
            if (!string.IsNullOrEmpty(SearchBox.Text))
            {
                // Materialised as a List so that SearchKeyDown's cast of ItemsSource to List
                // succeeds for filtered results too.
                List<ToolboxItemViewModel> items = GetMatches(text).ToList();
                SearchItems.ItemsSource = items;
                if (items.Count > 0)
                {
                    SearchItemsPopup.IsOpen = true;
                    _selectedIndex = 0;
                    SearchItems.SelectedItem = items[0];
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
            // Ranks how one term matches the search text: 0 is exact, 1 is a prefix, 2 is a match
            // elsewhere in the term, and -1 is no match. For example, "but" against "Button" gives
            // 1.
            Func<string, string, int> matchType = (search, term) =>
            {
                int index = term.IndexOf(search, StringComparison.OrdinalIgnoreCase);
                if (index == 0)
                {
                    if (search.Length == term.Length)
                    {
                        return 0; //exact
                    }
                    return 1; //prefix
                }
                if (index > 0)
                {
                    return 2; //contains, but not prefix
                }
                return -1; //negative index, it didn't include the search text at all.
            };

            // Each item yields one candidate per term, with position 0 treated as the title and
            // the rest coming from SearchTerms, and non-matching terms are dropped. Candidates are
            // sorted by current-toolbox items first, then title before other terms, then match
            // rank, then term position. One item can match several terms, so Distinct keeps each
            // item at its first, best-ranked place.
            var unorderedResults = from item in _itemsSource
                                   from result in item
                                       .SearchTerms
                                       .Prefix(item.TypeName)
                                       .Select((term, position) => new {
                                                                    InTitle = (position == 0 ? 0 : 1),
                                                                    Item = item,
                                                                    Position = position,
                                                                    MatchType = matchType(text, term),
                                                                    InCurrentToolbox = item.IsInCurrentToolbox })
                                       .Where(result => result.MatchType >= 0)
                                   orderby !result.InCurrentToolbox
                                        ascending, result.InTitle
                                        ascending, result.MatchType
                                        ascending, result.Position
                                        ascending
                                   select result.Item;
            //safety: this should not be necessary, but we do it anyway.
            return unorderedResults.Distinct();
        }

        /// <summary>
        /// Bolds the typed text inside the row's type name, using SearchBox.Text at the moment the
        /// row loads.
        /// </summary>
        private void TypeTextBlockLoaded(object sender, EventArgs e)
        {
            var textBlock = (TextBlock) sender;
            var item = (ToolboxItemViewModel) textBlock.DataContext;
            if (item != null)
            {
                string text = item.TypeName;
                string enteredText = SearchBox.Text;
                InitializeTextBlockInlines(textBlock, text, enteredText);
            }
        }

        /// <summary>
        /// Highlights the typed text within the item's search terms, joined with ", ".
        /// </summary>
        private void SearchTermsTextBlockLoaded(object sender, EventArgs e)
        {
            var textBlock = (TextBlock) sender;
            var item = (ToolboxItemViewModel) textBlock.DataContext;
            if (item != null)
            {
                string text = string.Join(", ", item.SearchTerms);
                string enteredText = SearchBox.Text;
                InitializeTextBlockInlines(textBlock, text, enteredText);
            }
        }

        private void SearchKeyDown(object sender, KeyEventArgs e)
        {
            // ItemsSource is either the full list or a filtered List, so the cast covers both. Any
            // other source leaves hasItems false.
            var itemsSource = SearchItems.ItemsSource as List<ToolboxItemViewModel>;
            bool hasItems = itemsSource != null && itemsSource.Count > 0;

            if (e.Key == Key.Up)
            {
                if (hasItems)
                {
                    if (_selectedIndex == 0)
                    {
                        // Up from the first row wraps to the last row.
                        _selectedIndex = itemsSource.Count - 1;
                    }
                    else
                    {
                        _selectedIndex--;
                    }

                    SearchItems.SelectedItem = itemsSource[_selectedIndex];
                }
            }
            else if (e.Key == Key.Down)
            {
                // Down opens the popup with all items when the box is empty and the popup is
                // closed. Otherwise it moves down with wrap-around.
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
                        // Increments and then wraps. With 3 items, index 2 becomes 3 % 3 = 0.
                        _selectedIndex = ++_selectedIndex % (itemsSource.Count);
                        SearchItems.SelectedItem = itemsSource[_selectedIndex];
                    }
                }
            }
            else if (e.Key == Key.Enter || e.Key == Key.Tab)
            {
                // On empty text, or on Tab after a control was added while the box kept focus, the
                // last control is reselected instead of inserting anything new.
                if (string.IsNullOrEmpty(SearchBox.Text) ||
                    (e.Key == Key.Tab && _lastControlAdded != null))
                {
                    if (_lastControlAdded != null)
                    {
                        SelectItem(_lastControlAdded);
                    }
                }
                else if(SearchItems.SelectedItem != null)
                {
                    var toolboxItem = (ToolboxItemViewModel)SearchItems.SelectedItem;
                    InsertItem(toolboxItem, HasToSelectControl(e.Key));
                    SearchItemsPopup.IsOpen = false;
                }
                else //Item not found, so just create a label
                {
                    // When nothing is highlighted, the typed text becomes a new Label. This branch
                    // relies on sender being the TextBox.
                    var tb = (TextBox)sender;
                    var text = tb.Text;
                    if (!string.IsNullOrEmpty(text))
                    {
                        InsertLabel(text, HasToSelectControl(e.Key));
                    }
                }

                // Marking the key handled keeps Tab from moving focus and stops Enter from going
                // further.
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                SearchBox.Text = string.Empty;
                SearchItemsPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// Does nothing if Initialize did not include the Label type. Unlike InsertItem, it does
        /// not update _lastControlAdded.
        /// </summary>
        private void InsertLabel(string text, bool selectItem)
        {
            //when something does not match
            ToolboxItemViewModel labelItemViewModel = _itemsSource.FirstOrDefault(ti =>
                                                                                  ti.DataType ==
                                                                                  Label.DataTypeInstance);
            if (labelItemViewModel == null) return; //not a nice way to handle this, but I don't know how to show error message properly
            var labelDO = labelItemViewModel.CreateInstance();
            ((Label)labelDO).Text = text;
            _insert((Control)labelDO, selectItem, !_firstItemAdded);
            SearchBox.Text = string.Empty;
            // Refreshes the popup for the now-empty text, which closes it.
            SearchBoxTextChanged(null, null);
            _firstItemAdded = true;
        }

        /// <summary>
        /// For example, OnTab with Enter returns false, so the control is inserted but not
        /// selected.
        /// </summary>
        private bool HasToSelectControl(Key pressedKey)
        {
            return InsertSelection == InsertSelectionBehavior.Always ||
                   (InsertSelection == InsertSelectionBehavior.OnTab && pressedKey == Key.Tab);
        }

        /// <summary>
        /// Inserts the clicked row's item, taken from its DataContext, and always selects it
        /// whatever InsertSelection says. The row is then marked as the list's selection.
        /// </summary>
        private void ItemClick(object sender, RoutedEventArgs args)
        {
            if (SearchItems.SelectedItem != null)
            {
                var toolboxItem = (ToolboxItemViewModel)((FrameworkElement)sender).DataContext;
                InsertItem(toolboxItem, true);
                SearchItems.SelectedItem = toolboxItem;
                SearchItemsPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// Creates the control, passes it to the insert delegate and remembers it for reselection.
        /// When the control is not selected, the type name stays in the box and focus returns there
        /// so the user can keep typing.
        /// </summary>
        private void InsertItem(ToolboxItemViewModel itemViewModel, bool selectItem)
        {
            var control = (Control)itemViewModel.CreateInstance();
            _insert(control, selectItem, !_firstItemAdded);
            _lastControlAdded = control;

            if (selectItem)
            {
                SearchBox.Text = ClearTextOnSelection ? string.Empty : itemViewModel.TypeName;
            }
            else
            {
                SearchBox.Text = itemViewModel.TypeName;
                SearchBox.Focus();
            }

            // Rebuilds the popup for the new text. When the type name is left in the box, the
            // popup can reopen listing that item.
            SearchBoxTextChanged(null, null);
            _firstItemAdded = true;
        }

        private void SelectItem(DataObject control)
        {
            //call the delegate to select object
            _select(control);
        }

        /// <summary>
        /// Dropping the last control here limits Tab reselection to a single focus session of the
        /// box.
        /// </summary>
        private void TextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            _lastControlAdded = null;
        }

        private void LayoutRootLostFocus(object sender, RoutedEventArgs e)
        {
            // Walks up the visual tree from the newly focused element. Reaching SearchItems means
            // focus moved into the popup list, so nothing is reported.
            object focusedElement = FocusManager.GetFocusedElement();
            for (object focusedElementPath = focusedElement; focusedElementPath != null;  focusedElementPath = VisualTreeHelper.GetParent((DependencyObject)focusedElementPath) )
            {
                if (focusedElementPath == SearchItems)
                {
                    return; //focus inside
                }
            }
            HasLostFocusCompletely();
        }

        private void SearchItemsLostFocus(object sender, RoutedEventArgs e)
        {
            // Focus moving from the list back to the search box does not count as leaving the
            // control.
            if (FocusManager.GetFocusedElement() != SearchBox)
            {
                HasLostFocusCompletely();
            }
        }

        private void HasLostFocusCompletely()
        {
            // Focus back on the search box keeps the session, so the next insertion is not flagged
            // as first again.
            if (FocusManager.GetFocusedElement() != SearchBox)
            {
                _firstItemAdded = false;
            }
            SearchItemsPopup.IsOpen = false;

            RaiseLostFocusCompletetly();
        }

        private void RaiseLostFocusCompletetly()
        {
            if (LostFocusCompletely != null) LostFocusCompletely(this, EventArgs.Empty);
        }
    }
}
