/*
 * A click-to-edit time-of-day control. Time is a DateTime dependency property shown as HH:mm, with
 * DateTime.MinValue meaning no time. Entering edit mode loads the nested Data object with the
 * current time text, and EndEdit later parses that text. On commit the Data object switches to
 * full validation; valid text is parsed into Time, which fires the TimeChanged callback, while
 * invalid text keeps the editor open. Escape leaves without committing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ComponentModel;
using Infragistics.Controls.Editors;
using System.Windows.Threading;

using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    public partial class TimeLink : UserControl, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged
        // Observer pattern implementation
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            // Notify all observers
            if (PropertyChanged != null)
            {
                PropertyChanged(this,
                               new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        // Data
        private Data _CurrentData;
        /// <summary>
        /// IsEditing and EndEdit dereference this, so it must stay non-null; the constructor
        /// creates it.
        /// </summary>
        public Data CurrentData
        {
            get
            {
                return _CurrentData;
            }
            set
            {
                _CurrentData = value;
            }
        }

        /// <summary>
        /// Holds the text being edited and the validation rule for it. It stays separate from Time,
        /// so nothing is committed until EndEdit parses it.
        /// </summary>
        public class Data : ValidableObject
        {
            public Data() : base()
            {

            }
            /// <summary>
            /// While UsePartialValidation is true the rule reports no error, so incomplete input is
            /// not flagged while typing. Once it is false, the text must parse through
            /// ToDateTimeFromMasked, or the rule returns the localized "InvalidTime" message.
            /// </summary>
            public override void PrepareValidation()
            {
                base.PrepareValidation();
                AddValidationRule("TimeStr",
                    delegate() {
                        if (UsePartialValidation) return null;
                        try{
                            ToDateTimeFromMasked(TimeStr);
                        }
                        catch{
                            return Localization.Localize("InvalidTime");
                        }
                        return null;
                    });
            }

            private string _TimeStr;
            public string TimeStr
            {
                get
                {
                    return _TimeStr;
                }
                set
                {
                    _TimeStr = value;
                    NotifyPropertyChanged("TimeStr");
                }
            }
            /// <summary>
            /// True by default and reset by every IsEditing change; EndEdit turns it off only for
            /// the commit check.
            /// </summary>
            public bool UsePartialValidation = true;
        }

        #region Properties
        /// <summary>
        /// Defaults to DateTime.MinValue, meaning no time. Every change of the dependency property
        /// refreshes the text and visibility bindings through TimeUpdated.
        /// </summary>
        public static readonly DependencyProperty TimeProperty = DependencyProperty.Register("Time", typeof(DateTime), typeof(TimeLink), new PropertyMetadata(DateTime.MinValue, delegate(DependencyObject Obj, DependencyPropertyChangedEventArgs Args)
        {
            (Obj as TimeLink).TimeUpdated();
        }));
        private void TimeUpdated()
        {
            NotifyPropertyChanged("Time");
            NotifyPropertyChanged("TimeStr");
            NotifyPropertyChanged("EmptyTextVisibility");
            NotifyPropertyChanged("ViewTextVisibility");
        }
        public DateTime Time
        {
            get
            {
                return (DateTime)GetValue(TimeProperty);
            }
            set
            {
                // TimeChanged fires only through this CLR setter, on every assignment even of an
                // equal value. A change made by a binding or a direct SetValue does not fire it.
                SetValue(TimeProperty, value);
                if (TimeChanged != null)
                {
                    TimeChanged();      // External event
                }
            }
        }
        public string TimeStr
        {
            get
            {
                // Uses the 24-hour format, so 14:05 shows as "14:05". An unset time shows as
                // "00:00", which is why IsEditing loads an empty string instead.
                return Time.ToString("HH:mm");
            }
            set
            {
                // Blank text clears to DateTime.MinValue. Other text goes to Convert.ToDateTime,
                // which throws FormatException on text it cannot parse.
                if (string.IsNullOrWhiteSpace(value))
                {
                    Time = DateTime.MinValue;
                }
                else
                {
                    Time = Convert.ToDateTime(value);
                }
            }
        }

        /// <summary>
        /// The change callback only raises PropertyChanged so bindings through LayoutRoot see the
        /// new label.
        /// </summary>
        public static readonly DependencyProperty LabelTextProperty = DependencyProperty.Register("LabelText", typeof(string), typeof(TimeLink), new PropertyMetadata((string)null, delegate(DependencyObject Obj, DependencyPropertyChangedEventArgs Args)
        {
            (Obj as TimeLink).LabelTextUpdated();
        }));
        public string LabelText
        {
            get
            {
                return (string)GetValue(LabelTextProperty);
            }
            set
            {
                SetValue(LabelTextProperty, value);
            }
        }
        private void LabelTextUpdated()
        {
            NotifyPropertyChanged("LabelText");
        }

        public static readonly DependencyProperty LabelStyleProperty = DependencyProperty.Register("LabelStyle", typeof(Style), typeof(TimeLink), new PropertyMetadata((Style)null, delegate(DependencyObject Obj, DependencyPropertyChangedEventArgs Args)
        {
            (Obj as TimeLink).LabelStyleUpdated();
        }));
        public Style LabelStyle
        {
            get
            {
                return (Style)GetValue(LabelStyleProperty);
            }
            set
            {
                SetValue(LabelStyleProperty, value);
            }
        }
        private void LabelStyleUpdated()
        {
            NotifyPropertyChanged("LabelStyle");
        }

        /// <summary>
        /// The change callback is empty; the placeholder text needs no reaction in code.
        /// </summary>
        public static readonly DependencyProperty EmptyStringProperty = DependencyProperty.Register("EmptyString", typeof(string), typeof(TimeLink), new PropertyMetadata((string)null, delegate(DependencyObject Obj, DependencyPropertyChangedEventArgs Args)
        {

        }));
        public string EmptyString
        {
            get
            {
                return (string)GetValue(EmptyStringProperty);
            }
            set
            {
                SetValue(EmptyStringProperty, value);
            }
        }

        private Style _TextStyle;
        /// <summary>
        /// A plain CLR property applied straight to ViewText, so it can be set but not bound.
        /// </summary>
        public Style TextStyle
        {
            get
            {
                return _TextStyle;
            }
            set
            {
                _TextStyle = value;
                ViewText.Style = value;
            }
        }

        private bool _IsEditing = false;
        /// <summary>
        /// Besides notifying bindings, this switches the editor's hit testing, read-only state and
        /// opacity directly. Unlike StringLink, it focuses the editor synchronously.
        /// </summary>
        public bool IsEditing
        {
            get
            {
                return _IsEditing;
            }
            set
            {
                _IsEditing = value;
                NotifyPropertyChanged("ViewTextVisibility");
                NotifyPropertyChanged("EditorVisibility");
                NotifyPropertyChanged("HighlightRectVisibility");
                // Every switch into or out of edit mode turns partial validation back on and loads
                // the committed time into the editor (an unset time as empty text, not midnight).
                // This is why Escape discards what was typed.
                CurrentData.UsePartialValidation = true;
                CurrentData.TimeStr = Time == DateTime.MinValue ? string.Empty : TimeStr;
                if (value==true)
                {
                    Editor.IsHitTestVisible = true;
                    Editor.IsReadOnly = false;
                    Editor.Opacity = 1;
                    Editor.Focus();
                }
                else
                {
                    Editor.IsReadOnly = true;
                    Editor.IsHitTestVisible = false;
                    Editor.Opacity = 0;
                }
            }
        }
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
                return (IsEditing) ? Visibility.Collapsed : Visibility.Visible;
            }
            set
            {

            }
        }
        public Visibility EditorVisibility
        {
            get
            {
                return (IsEditing) ? Visibility.Visible : Visibility.Collapsed;
            }
            set
            {

            }
        }
        #endregion

        /// <summary>
        /// Converts masked editor text "11:22" to DateTime
        /// </summary>
        /// <param name="Masked"></param>
        /// <returns></returns>
        private static DateTime ToDateTimeFromMasked(string Masked)
        {
            // Parses the text with Convert.ToDateTime; a time alone such as "11:22" parses to
            // today's date at 11:22. On failure the exception is rethrown only for text longer
            // than one character. So "" or a single typed digit yields DateTime.MinValue, while
            // "25:00" throws and fails the validation rule.
            try
            {
                return Convert.ToDateTime(Masked);
            }
            catch
            {
                if (Masked.Length>1)
                    throw;
            }
            return (DateTime.MinValue);
        }

        #region Events
        /// <summary>
        /// A public Action field rather than an event, so any holder can replace or invoke it. Only
        /// the Time setter calls it.
        /// </summary>
        public Action TimeChanged; // Event fires when time changes

        public TimeLink()
        {
            // Required to initialize variables
            InitializeComponent();
            // Data is created and its rules registered before LayoutRoot gets its DataContext and
            // before anything sets IsEditing, which dereferences CurrentData.
            CurrentData = new Data();
            CurrentData.PrepareValidation();
            // The DataContext is set on LayoutRoot only, so a host binding on Time still resolves
            // against the inherited DataContext.
            LayoutRoot.DataContext = this;
        }

        /// <summary>
        /// Full validation is switched on before ValidateAll so the parse rule actually runs. If it
        /// fails, the control stays in edit mode with full validation still on until IsEditing
        /// resets it. On success Time is assigned before leaving edit mode, so IsEditing reloads
        /// the editor text from the new time.
        /// </summary>
        private void EndEdit()
        {
            CurrentData.UsePartialValidation = false;
            LayoutRoot.ValidateAll();
            if (CurrentData.HasErrors)
            {
                // Refocus is posted because EndEdit can run inside Editor_LostFocus.
                Dispatcher.BeginInvoke(delegate()
                {
                    Editor.Focus();
                });
                return;
            }
            Time = ToDateTimeFromMasked(CurrentData.TimeStr);
            IsEditing = false;
        }


        private void ViewText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the click handled stops it from also reaching handlers further up the tree.
            e.Handled = true;
            IsEditing = true;
        }

        private void Editor_LostFocus(object sender, RoutedEventArgs e)
        {
            EndEdit();
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits through EndEdit. Escape only leaves edit mode, and other keys reach
            // the editor.
            switch (e.Key)
            {
                case Key.Enter:
                    e.Handled = true;
                    EndEdit();
                    break;
                case Key.Escape:
                    e.Handled = true;
                    IsEditing = false;
                    break;

            }
        }

        private void Editor_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        private bool MouseIn;
        /// <summary>
        /// Unlike StringLink, hovering here only toggles the highlight rectangle and leaves the
        /// foreground alone.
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
        #endregion
    }

}
