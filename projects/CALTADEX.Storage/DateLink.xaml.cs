/*
 * Shows a date as clickable text and, when clicked, swaps in an editor with a calendar popup
 * beneath it. The committed value lives in the Date dependency property, where DateTime.MinValue
 * stands for no date. The text being typed lives in the nested Data object, which validates it.
 * Entering edit mode copies Date into that text, and focusing the editor opens the calendar.
 * EndEdit validates the text and writes it back to Date before leaving edit mode, while change
 * notifications switch between the view text, the editor and the hover highlight.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CALTADEX.GUI;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Grids;
namespace CALTADEX.Storage
{
    public partial class DateLink : UserControl, INotifyPropertyChanged
    {
        #region Public xaml accessors
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Invoked by the Date setter on every assignment, even when the value is unchanged; values
        /// set through SetValue directly, such as by a binding, do not invoke it.
        /// </summary>
        public Action DateChanged;

        private System.Windows.Style _TextStyle;

        /// <summary>
        /// True while the pointer is over LayoutRoot; combined with IsEditing to decide whether the
        /// highlight shows.
        /// </summary>
        private bool MouseIn = false;
        #endregion

        #region Notify Args
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Called from the Date property callback so that bindings to the text and visibility
        /// properties derived from Date refresh together with it.
        /// </summary>
        private void DateUpdated()
        {
            NotifyPropertyChanged("Date");
            NotifyPropertyChanged("DateStr");
            NotifyPropertyChanged("EmptyTextVisibility");
            NotifyPropertyChanged("ViewTextVisibility");
        }

        /// <summary>
        /// Maps null to DateTime.MinValue, the empty marker; the getter converts Date, so an empty
        /// field reads as MinValue rather than null.
        /// </summary>
        public DateTime? NullableDate
        {
            get { return this.Date; }
            set
            {
                this.Date = value.HasValue ? value.Value : DateTime.MinValue;
            }
        }
        public DateTime Date
        {
            get
            {
                return (DateTime)GetValue(DateProperty);
            }
            set
            {
                SetValue(DateProperty, value);

                if (DateChanged != null)
                    DateChanged();
            }
        }
        /// <summary>
        /// The callback runs only when the stored value actually changes, so setting the same date
        /// twice raises no property notifications.
        /// </summary>
        public static readonly DependencyProperty DateProperty =
            DependencyProperty.Register("Date", typeof(DateTime), typeof(DateLink), new PropertyMetadata(DateTime.MinValue, (Obj, Args) =>
            {
                (Obj as DateLink).DateUpdated();
            }));

        /// <summary>
        /// For example, MinValue reads back as the localized empty-date text. The setter clears the
        /// date for blank or whitespace text; other text goes through Convert.ToDateTime with the
        /// current culture, which throws FormatException if the text cannot be read.
        /// </summary>
        public string DateStr
        {
            get
            {
                if (Date == DateTime.MinValue)
                    return Localization.Localize("EmptyDateString");
                else
                    return this.Date.ToShortDateString();
            }
            set
            {
                if(String.IsNullOrWhiteSpace(value))
                    this.Date = DateTime.MinValue;
                else
                    this.Date = Convert.ToDateTime(value);
            }
        }

        private void LabelTextUpdated()
        {
            NotifyPropertyChanged("LabelText");
        }
        public string LabelText
        {
            get { return (string)this.GetValue(LabelTextProperty); }
            set
            {
                this.SetValue(LabelTextProperty, value);
            }
        }
        public static readonly DependencyProperty LabelTextProperty =
            DependencyProperty.Register("LabelText", typeof(string), typeof(DateLink), new PropertyMetadata(null, (Obj, Args) =>
            {
                (Obj as DateLink).LabelTextUpdated();
            }));

        private void LabelStyleUpdated()
        {
            NotifyPropertyChanged("LabelStyle");
        }
        public Style LabelStyle
        {
            get { return (Style)this.GetValue(LabelStyleProperty); }
            set
            {
                this.SetValue(LabelStyleProperty, value);
            }
        }
        public static readonly DependencyProperty LabelStyleProperty =
            DependencyProperty.Register("LabelStyle", typeof(Style), typeof(DateLink), new PropertyMetadata(null, (Obj, Args) =>
            {
                (Obj as DateLink).LabelStyleUpdated();
            }));
        
        public string EmptyString
        {
            get { return (String)this.GetValue(EmptyStringProperty); }
            set
            {
                this.SetValue(EmptyStringProperty, value);
            }
        }
        public static readonly DependencyProperty EmptyStringProperty =
            DependencyProperty.Register("EmptyString", typeof(string), typeof(DateLink), new PropertyMetadata(null, (Obj, Args) =>
            {
            }));
        #endregion Notify Args

        #region Public Properties
        /// <summary>
        /// Not a dependency property: assignment is pushed straight onto ViewText and only
        /// remembered in the field.
        /// </summary>
        public System.Windows.Style TextStyle
        {
            get{
                return this._TextStyle;
            }
            set{
                this._TextStyle = value;
                ViewText.Style = value;
            }
        }

        bool _IsEditing = false;
        /// <summary>
        /// Every assignment, in either direction, reloads the editor text from Date and turns
        /// partial validation back on. Leaving edit mode without EndEdit, as Escape does, therefore
        /// discards typed text. The editor is hidden through opacity and hit testing rather than
        /// removed, so it stays in the layout and can still take focus.
        /// </summary>
        public bool IsEditing
        {
            get
            {
                return this._IsEditing;
            }
            set
            {
                this._IsEditing = value;
                NotifyPropertyChanged("ViewTextVisibility");
                NotifyPropertyChanged("HighlightRectVisibility");

                CurrentData.UsePartialValidation = true;
                if(Date ==DateTime.MinValue)
                    CurrentData.DateStr = "..";
                else
                    CurrentData.DateStr = Date.ToShortDateString();

                if (value == true)
                {
                    Editor.IsHitTestVisible = true;
                    Editor.IsReadOnly = false;
                    Editor.Opacity = 1.0;

                    // If the editor already holds focus, GotFocus will not fire again, so the
                    // popup is opened here directly; otherwise focusing raises Editor_GotFocus,
                    // which opens it.
                    if (Editor.IsFocusWithin)
                        OpenCalendarPopup();
                    else
                        Editor.Focus();
                }
                else
                {
                    Editor.IsReadOnly = true;
                    Editor.IsHitTestVisible = false;
                    Editor.Opacity = 0.0;
                }
            }
        }
        /// <summary>
        /// Example: hovered and not editing gives Visible; hovered while editing gives Collapsed.
        /// </summary>
        public Visibility HighlightRectVisibility
        {
            get
            {
                return (MouseIn && !IsEditing) ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        public Visibility ViewTextVisibility
        {
            get
            {
                return IsEditing ? Visibility.Collapsed : Visibility.Visible;
            }
            set
            {
            }
        }
        public Visibility EditorVisibility
        {
            get
            {
                return IsEditing ? Visibility.Visible : Visibility.Collapsed;
            }
            set
            {
            }
        }
        #endregion
        #region Data object
        /// <summary>
        /// Turns editor text into a date, with ".." (what IsEditing writes for an empty date)
        /// giving MinValue. If parsing fails and the text is at most two characters long, the
        /// result is also MinValue; longer unreadable text rethrows the parse exception. For
        /// example, "ab" gives MinValue and "abc" throws.
        /// </summary>
        private static DateTime ToDateTimeFromMasked(String Masked)
        {
            try
            {
                if (Masked == "..")
                    return DateTime.MinValue;

                return Convert.ToDateTime(Masked);
            }
            catch
            {
                if(Masked.Length <=2)
                    return DateTime.MinValue;

                throw;
            }
        }

        /// <summary>
        /// Holds the editor text for bindings; each set raises change notifications for both
        /// "CurrentData" and "DateStr".
        /// </summary>
        public class Data : CALTADEX.Data.ValidableObject
        {
            private String _DateStr;
            public String DateStr
            {
                get
                {
                    return _DateStr;
                }
                set
                {
                    _DateStr = value;
                    base.NotifyPropertyChanged("CurrentData");
                    base.NotifyPropertyChanged("DateStr");
                }
            }

            public override void PrepareValidation()
            {
                base.PrepareValidation();

                // Reports no error while UsePartialValidation is true, so partly typed text is not
                // flagged. EndEdit clears that flag before validating, so the parse check only
                // applies on commit.
                this.AddValidationRule("DateStr", () =>
                {
                    if (UsePartialValidation)
                        return null;

                    try
                    {
                        ToDateTimeFromMasked(DateStr);
                    }
                    catch
                    {
                        return Localization.Localize("InvalidDate");
                    }
                    return null;
                });
            }

            /// <summary>
            /// Set true by every IsEditing assignment and false only in EndEdit.
            /// </summary>
            public bool UsePartialValidation = true;
        }

        Data _CurrentData;
        public Data CurrentData { get { return _CurrentData; } set { _CurrentData = value; } }
        #endregion
        System.Windows.Controls.Primitives.Popup CalendarPopup = new System.Windows.Controls.Primitives.Popup();
        System.Windows.Controls.Calendar Calendar = new Calendar();

        /// <summary>
        /// Data is created and its rules prepared before the DataContext is set, so bindings find a
        /// ready object. The calendar and its popup are built in code here, not in XAML, and their
        /// handlers are wired below.
        /// </summary>
        public DateLink()
        {
            InitializeComponent();
            this.CurrentData = new Data();
            CurrentData.PrepareValidation();
            LayoutRoot.DataContext = this;

            CalendarPopup.Child = Calendar;
            Calendar.LostFocus += Calendar_LostFocus;
            Calendar.SelectedDatesChanged += Calendar_SelectedDatesChanged;
        }

        /// <summary>
        /// OpenCalendarPopup assigns SelectedDate before opening the popup, so this check keeps
        /// that programmatic selection from being treated as a choice.
        /// </summary>
        void Calendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this.CalendarPopup.IsOpen)
                return;

            if (Calendar.SelectedDate.HasValue)
            {
                CurrentData.DateStr = Calendar.SelectedDate.Value.ToShortDateString();

                // The text always follows the selection, but only a selection made while the
                // calendar has focus, such as a click, commits the date and closes the popup.
                if (CALTADEX.GUI.DependencyObjectHelper.IsFocused(Calendar))
                {
                    this.Date = ToDateTimeFromMasked( CurrentData.DateStr);
                    this.IsEditing = false;
                    CalendarPopup.IsOpen = false;
                }
            }
        }

        /// <summary>
        /// Focus moving from the calendar to the editor keeps the edit open; it ends only when
        /// neither has focus.
        /// </summary>
        void Calendar_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!CALTADEX.GUI.DependencyObjectHelper.IsFocused(Editor))
            {
                EndEdit();
            }
        }

        /// <summary>
        /// On failure, edit mode stays on and focus is sent back to the editor through the
        /// dispatcher, so it happens after the current focus change has finished; on success the
        /// text is committed to Date.
        /// </summary>
        private void EndEdit()
        {
            CurrentData.UsePartialValidation = false;

            CALTADEX.GUI.DependencyObjectHelper.ValidateAll(LayoutRoot);

            if (CurrentData.HasErrors)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    Editor.Focus();
                });
            }
            else
            {
                this.Date = ToDateTimeFromMasked(CurrentData.DateStr);
                this.IsEditing = false;
                CalendarPopup.IsOpen = false;
            }
        }

        private void ViewText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            IsEditing = true;
        }

        /// <summary>
        /// Mirrors Calendar_LostFocus, so clicking into the popup does not end the edit.
        /// </summary>
        private void Editor_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!CALTADEX.GUI.DependencyObjectHelper.IsFocused(Calendar))
            {
                EndEdit();
            }
        }

        /// <summary>
        /// Enter validates and commits. Escape leaves edit mode without committing, and the
        /// IsEditing setter restores the text from Date.
        /// </summary>
        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    {
                        e.Handled = true;
                        EndEdit();
                        break;
                    }
                case Key.Escape:
                    {
                        e.Handled = true;
                        IsEditing = false;
                        if (CalendarPopup.IsOpen)
                            CalendarPopup.IsOpen = false;
                        break;
                    }
            }
        }

        private void OpenCalendarPopup()
        {
            if (!CalendarPopup.IsOpen)
            {
                Editor.SelectionStart = 0;
                Editor.SelectionLength = 0;
                // Measuring fills DesiredSize, whose height places the popup below the editor.
                Editor.Measure(new Size(double.MaxValue, double.MaxValue));

                // The transform needs the editor in the visual tree; otherwise the popup stays
                // closed.
                if (!DependencyObjectHelper.InVisualTree(Editor))
                    return;
                
                // Example: an editor at (100, 40) relative to the root visual with height 24 puts
                // the popup at (100, 64).
                Point Location = Editor.TransformToVisual(Application.Current.RootVisual).Transform(new Point(0, 0));

                CalendarPopup.HorizontalOffset = Location.X;
                CalendarPopup.VerticalOffset = Location.Y + Editor.DesiredSize.Height;

                // With no date, nothing is selected and the calendar shows the current month.
                if (this.Date == DateTime.MinValue)
                {
                    Calendar.SelectedDate = null;
                    Calendar.DisplayDate = DateTime.Today;
                }
                else
                    Calendar.SelectedDate = this.Date;

                this.CalendarPopup.IsOpen = true;
            }
        }

        private void Editor_GotFocus(object sender, RoutedEventArgs e)
        {
            OpenCalendarPopup();
        }

        /// <summary>
        /// Only the highlight depends on hover, so just that property is notified.
        /// </summary>
        private void LayoutRoot_MouseEnter(object sender, MouseEventArgs e)
        {
            MouseIn = true;
            NotifyPropertyChanged("HighlightRectVisibility");
        }

        private void LayoutRoot_MouseLeave(object sender, MouseEventArgs e)
        {
            MouseIn = false;
            NotifyPropertyChanged("HighlightRectVisibility");
        }
    }
}
