/*
 * A click-to-edit text control. It shows Text in ViewText, or a placeholder when the text is
 * blank, and a click swaps in the Editor text box. Enter or losing focus copies the editor text
 * into Text and validates; Escape leaves edit mode without copying it. The control reports
 * validation errors by reading them from the data item that its own Text binding points at. It
 * re-raises that item's ErrorsChanged as an error change on "Text". Hovering shows a highlight and
 * can swap the foreground brush.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.ComponentModel;
using System.Windows.Threading;
using System.Windows.Data;

using CALTADEX.GUI;
using CALTADEX.Data;

namespace CALTADEX.Storage
{
    public partial class StringLink : UserControl, INotifyPropertyChanged, INotifyDataErrorInfo
    {
        #region INotifyPropertyChanged
        // Observer pattern implementation
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The XAML binds through LayoutRoot.DataContext = this, so the computed visibility
        /// properties refresh only when this is called for them.
        /// </summary>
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

        #region INotifyDataErrorInfo members

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// The bound data item whose ErrorsChanged is currently subscribed, kept so the
        /// subscription can be moved when the binding's item changes.
        /// </summary>
        private INotifyDataErrorInfo LastErrorInfo;
        /// <summary>
        /// Kept as a field so the same delegate instance can later be unsubscribed from
        /// LastErrorInfo.
        /// </summary>
        private EventHandler<DataErrorsChangedEventArgs> ErrorsChangedHandler;

        /// <summary>
        /// Ignores the Property argument and returns the errors of whatever source property Text is
        /// bound to, found through the binding path. For example, if Text is bound with path "Name"
        /// to an item, this returns that item's GetErrors("Name"). It returns an empty list when
        /// Text is unbound or its item does not implement INotifyDataErrorInfo.
        /// </summary>
        public System.Collections.IEnumerable GetErrors(string Property)
        {
            BindingExpression be = GetBindingExpression(TextProperty);
            if (be == null)
                return new List<string>();
            INotifyDataErrorInfo ErrItm = be.DataItem as INotifyDataErrorInfo;
            if (ErrItm == null)
                return new List<string>();
            return ErrItm.GetErrors(be.ParentBinding.Path.Path);
        }

        /// <summary>
        /// Besides answering the question, each read checks whether the bound item changed since
        /// the last read. If it did, the handler moves from the old item to the new one. Error
        /// forwarding therefore starts only after HasErrors has been read once, for example by
        /// EndEdit.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                BindingExpression be = GetBindingExpression(TextProperty);
                if (be == null)
                    return false;
                INotifyDataErrorInfo ErrItm = be.DataItem as INotifyDataErrorInfo;
                if (LastErrorInfo != ErrItm)
                {
                    if (LastErrorInfo != null)
                    {
                        LastErrorInfo.ErrorsChanged -= ErrorsChangedHandler;
                    }

                    // A fresh handler is built on each switch of item; it always reports the
                    // change under "Text", the property of this control.
                    ErrorsChangedHandler = delegate(Object Sender, DataErrorsChangedEventArgs Args)
                    {
                        if (ErrorsChanged != null)
                        {
                            ErrorsChanged(this, new DataErrorsChangedEventArgs("Text"));
                        }
                    };

                    if (ErrItm != null)
                    {
                        ErrItm.ErrorsChanged += ErrorsChangedHandler;
                    }

                    LastErrorInfo = ErrItm;
                }
                // Uses the item's overall HasErrors, so errors on other properties of the same
                // item also count here.
                return ErrItm != null && ErrItm.HasErrors;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The change callback is empty; changing the placeholder text needs no reaction in code.
        /// </summary>
        public static readonly DependencyProperty EmptyStringProperty = DependencyProperty.Register("EmptyString", typeof(string), typeof(StringLink), new PropertyMetadata((string)null, delegate(DependencyObject Obj, DependencyPropertyChangedEventArgs Args)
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

        /// <summary>
        /// Text changes also notify the two visibilities that depend on it, so the placeholder
        /// hides as soon as the text is non-blank.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(StringLink), new PropertyMetadata((string)null, delegate(DependencyObject Obj, DependencyPropertyChangedEventArgs Args)
        {
            StringLink EditableText = Obj as StringLink;
            EditableText.NotifyPropertyChanged("Text");
            EditableText.NotifyPropertyChanged("EmptyTextVisibility");
            EditableText.NotifyPropertyChanged("ViewTextVisibility");
        }));
        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        private Style _TextStyle;
        /// <summary>
        /// A plain CLR property that is applied straight to ViewText, so it can be set but not
        /// bound or styled as a dependency property.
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

        private Brush _HighlightForeground;
        public Brush HighlightForeground
        {
            get
            {
                return _HighlightForeground;
            }
            set
            {
                // Only stored here; LayoutRoot_MouseEnter reads it to swap the foreground while
                // the mouse is over the control.
                _HighlightForeground = value;
            }
        }

        public string ToolTipStr
        {
            get
            {
                // Localizes the control's Name. Name is assigned from XAML after construction,
                // which is why StringLink_Loaded notifies this property.
                return Localization.Localize(Name);
            }
        }

        private bool _IsEditing = false;
        /// <summary>
        /// Besides notifying the visibility bindings, the setter switches the Editor's hit testing,
        /// read-only state and opacity directly. A hidden editor therefore stays transparent and
        /// inert.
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
                NotifyPropertyChanged("EmptyTextVisibility");
                NotifyPropertyChanged("ViewTextVisibility");
                NotifyPropertyChanged("EditorVisibility");
                NotifyPropertyChanged("HighlightRectVisibility");
                if (value == true)
                {
                    Editor.IsHitTestVisible = true;
                    Editor.IsReadOnly = false;
                    Editor.Opacity = 1;
                }
                else
                {
                    Editor.IsReadOnly = true;
                    Editor.IsHitTestVisible = false;
                    Editor.Opacity = 0;
                }
                if (value == true)
                {
                    // Focus is posted so it runs after the visibility change has been processed.
                    // The nested post then runs after focusing and puts the caret at the start
                    // with nothing selected, overriding any selection focusing produced.
                    Dispatcher.BeginInvoke(delegate()
                    {
                        Editor.Focus();
                        Dispatcher.BeginInvoke(delegate()
                        {
                            Editor.SelectionStart = 0;
                            Editor.SelectionLength = 0;
                        });
                    });
                }
            }
        }
        public Visibility HighlightRectVisibility
        {
            get
            {
                // The highlight shows only while the mouse is inside and the control is not
                // editing.
                return (MouseIn && !IsEditing) ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        public Visibility EmptyTextVisibility
        {
            get
            {
                // The placeholder shows for null, empty or whitespace-only text such as "   ", and
                // only outside edit mode. The setter ignores its value.
                return (string.IsNullOrWhiteSpace(Text) && !IsEditing) ? Visibility.Visible : Visibility.Collapsed;
            }
            set
            {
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

        public StringLink()
        {
            InitializeComponent();
            // The DataContext is set on LayoutRoot and not on the control. The control's own
            // DataContext then stays inherited, so a host binding on Text resolves against the
            // host's data, which GetErrors and HasErrors rely on.
            LayoutRoot.DataContext = this;
            Loaded += new RoutedEventHandler(StringLink_Loaded);
        }

        #region Events handling
        void StringLink_Loaded(object sender, RoutedEventArgs e)
        {
            // Name is only reliable once loaded, so the tooltip binding is refreshed here.
            NotifyPropertyChanged("ToolTipStr");
        }

        /// <summary>
        /// The order matters: Text is assigned first so the binding pushes the value to its source,
        /// then the layout is validated, then HasErrors is read. On errors the control stays in
        /// edit mode.
        /// </summary>
        public void EndEdit()
        {
            this.Text = Editor.Text;
            LayoutRoot.ValidateAll();
            if (HasErrors)
            {
                // Refocusing is posted because EndEdit can run inside Editor_LostFocus. It is
                // skipped if the editor is no longer visible by the time it runs.
                Dispatcher.BeginInvoke(delegate()
                {
                    if (DependencyObjectHelper.IsVisible(Editor))
                    {
                        Editor.Focus();
                    }
                });
                return;
            }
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

        /// <summary>
        /// Enter commits through EndEdit. Escape leaves edit mode without copying Editor.Text into
        /// Text. Other keys pass through to the editor.
        /// </summary>
        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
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

        /// <summary>
        /// Unlike ViewText_MouseLeftButtonDown, this does not mark the click handled.
        /// </summary>
        private void EmptyText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IsEditing = true;
        }

        private bool MouseIn;
        /// <summary>
        /// The foreground captured on mouse enter, restored on mouse leave; it stays null until
        /// HighlightForeground is set and the mouse has entered once.
        /// </summary>
        private Brush DefaultForeground = null;

        private void LayoutRoot_MouseEnter(object sender, MouseEventArgs e)
        {
            MouseIn = true;
            NotifyPropertyChanged("HighlightRectVisibility");
            if (HighlightForeground != null)
            {
                // The current foreground is captured on every enter, just before it is replaced.
                this.DefaultForeground = Foreground;
                this.Foreground = HighlightForeground;
            }
        }

        private void LayoutRoot_MouseLeave(object sender, MouseEventArgs e)
        {
            MouseIn = false;
            NotifyPropertyChanged("HighlightRectVisibility");
            // Restores only if a default was captured, so leaving without a prior highlighted
            // enter changes nothing.
            if (HighlightForeground != null && DefaultForeground != null)
            {
                this.Foreground = DefaultForeground;
            }
        }
        #endregion
    }
}
