/*
 * A control that shows an address as read-only text and turns into an inline text editor with a
 * popup list of address suggestions. Clicking the empty or filled text sets IsEditing, which
 * snapshots the current address, enables the editor, and places the popup just below it. Each
 * keystroke writes the text into the current AddressInfo, re-raises its change notifications, and
 * starts PickupTimer, whose tick passes the text to the pickup. Editing ends on a pickup
 * selection, on Escape, or when focus leaves both the editor and the pickup. The Visibility
 * properties are computed from AddressInfo, IsEditing and MouseIn, and are re-announced whenever
 * any of these changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using CALTADEX.GUI;
using CALTADEX.Data;
using CALTADEX.Maps;

namespace CALTADEX.Storage
{
    public partial class AddressLink : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing delegate for PropertyChanged. The accessors below change it only through
        /// Interlocked compare-and-swap loops.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler mPropertyChanged;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            // If another thread swaps the field between the read and the exchange, CompareExchange
            // returns that newer delegate. It then differs from prevHandler, so the loop retries
            // and combines onto it instead of losing its change.
            add
            {
                System.ComponentModel.PropertyChangedEventHandler handler = mPropertyChanged;
                System.ComponentModel.PropertyChangedEventHandler prevHandler;
                do
                {
                    prevHandler = handler;
                    System.ComponentModel.PropertyChangedEventHandler newHandler = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(prevHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref mPropertyChanged, newHandler, prevHandler);
                }
                while ((object)handler != prevHandler);
            }
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler handler = mPropertyChanged;
                System.ComponentModel.PropertyChangedEventHandler prevHandler;
                do
                {
                    prevHandler = handler;
                    System.ComponentModel.PropertyChangedEventHandler newHandler = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(prevHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref mPropertyChanged, newHandler, prevHandler);
                }
                while ((object)handler != prevHandler);
            }
        }

        /// <summary>
        /// The field is copied to a local first, so a concurrent remove between the null check and
        /// the call cannot leave a null delegate to invoke.
        /// </summary>
        public void NotifyPropertyChanged( string propertyName )
        {
            System.ComponentModel.PropertyChangedEventHandler handler = mPropertyChanged;
            if ((handler != null))
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            };
        }
        
        /// <summary>
        /// Default null. The change callback does nothing, so this value only reaches the UI
        /// through bindings.
        /// </summary>
        public static readonly DependencyProperty EmptyStringProperty = DependencyProperty.Register( "EmptyString", typeof(String), typeof(AddressLink), new PropertyMetadata( null 
            , delegate(DependencyObject Obj, DependencyPropertyChangedEventArgs Args)
            {
            })
        );
        public String EmptyString
        {
            get { return (String)GetValue(EmptyStringProperty); }
            set { SetValue(EmptyStringProperty, value); }
        }
       
        /// <summary>
        /// The default CustomerRef is created once in the metadata and is shared by every instance
        /// that never sets Customer. Each change is pushed into the pickup before it is announced.
        /// </summary>
        public static readonly DependencyProperty CustomerProperty = DependencyProperty.Register("Customer", typeof(CustomerRef), typeof(AddressLink), new PropertyMetadata( new CustomerRef() 
            , delegate(DependencyObject Obj, DependencyPropertyChangedEventArgs Args)
            {
                AddressLink PickupForm = Obj as AddressLink;                
                PickupForm.Pickup.Customer = PickupForm.Customer;
                PickupForm.NotifyPropertyChanged("Customer");
            })
        );
        public CustomerRef Customer
        {
            get { return (CustomerRef)GetValue(CustomerProperty); }
            set { SetValue(CustomerProperty, value); }
        }
            
        /// <summary>
        /// Changing this only raises PropertyChanged. Within this file it is set only by a pickup
        /// selection that carries a non-null point.
        /// </summary>
        public static readonly DependencyProperty DeliveryPointProperty = DependencyProperty.Register("DeliveryPoint", typeof(DeliveryPointRef), typeof(AddressLink), new PropertyMetadata( new DeliveryPointRef()
            , delegate(DependencyObject Obj, DependencyPropertyChangedEventArgs Args)
            {
                AddressLink PickupForm = Obj as AddressLink;                
                PickupForm.NotifyPropertyChanged("DeliveryPoint");
            })
        );
        public DeliveryPointRef DeliveryPoint
        {
            get { return (DeliveryPointRef)GetValue(DeliveryPointProperty); }
            set { SetValue(DeliveryPointProperty, value); }
        }
        
        /// <summary>
        /// The callback runs only when the stored value changes, so assigning the same instance
        /// again raises nothing. Editor_TextChanged relies on this by passing through null.
        /// </summary>
        public static readonly DependencyProperty AddressInfoProperty = DependencyProperty.Register("AddressInfo", typeof(AddressInfo), typeof(AddressLink), new PropertyMetadata( new AddressInfo()
            , delegate(DependencyObject Obj, DependencyPropertyChangedEventArgs Args)
            {
                (Obj as AddressLink).AddressUpdated();
            })
        );
        /// <summary>
        /// The empty, view and editor visibilities all read AddressInfo, so they are re-announced
        /// along with it.
        /// </summary>
        private void AddressUpdated()
        {
            NotifyPropertyChanged("AddressInfo");

            NotifyPropertyChanged("EmptyTextVisibility");
            NotifyPropertyChanged("ViewTextVisibility");
        }
        public AddressInfo AddressInfo
        {
            get { return (AddressInfo)GetValue(AddressInfoProperty); }
            set { SetValue(AddressInfoProperty, value); }
        }

        private AddressInfo InitialAddressInfo = new AddressInfo();

        private Style _TextStyle;
        /// <summary>
        /// A plain property. Setting it applies the style straight to both text elements.
        /// </summary>
        public Style TextStyle
        {
            get { return _TextStyle; }
            set
            {
                _TextStyle = value;
                EmptyText.Style = value;
                ViewText.Style = value;
            }
        }

        private bool _IsEditing = false;
        /// <summary>
        /// The setter does no equality check: every assignment re-announces the visibilities and
        /// reapplies editor and popup state, even if the value is unchanged.
        /// </summary>
        public bool IsEditing
        {
            get { return _IsEditing; }
            set 
            {
                _IsEditing = value;

                NotifyPropertyChanged("EmptyTextVisibility");
                NotifyPropertyChanged("ViewTextVisibility");
                NotifyPropertyChanged("EditorVisibility");
                NotifyPropertyChanged("HighlightRectVisibility");

                if( value )
                {
                    // A snapshot of the address taken when editing starts. Escape, or a selection
                    // with a null address, restores this copy. A new copy is made each time, since
                    // a restore makes the previous one the live address; CopyFrom is used so that
                    // later in-place edits to Raw do not alter the snapshot.
                    InitialAddressInfo = new AddressInfo();
                    InitialAddressInfo.CopyFrom( AddressInfo );
                    
                    Editor.IsHitTestVisible = true;
                    Editor.IsReadOnly = false;
                    Editor.Opacity = 1.0;
                }
                else
                {
                    Editor.IsReadOnly = true;
                    Editor.IsHitTestVisible = false;
                    Editor.Opacity = 0.0;
                }

                if (value)
                {
                    // Refreshes the pickup's points from the editor text before it is measured and
                    // shown.
                    Pickup.UpdatePoints(Editor.Text);

                    Editor.Focus();
                    // Measuring with unbounded size fills DesiredSize before layout has run. The
                    // popup is then placed at the editor's bottom-left corner, in root-visual
                    // coordinates.
                    Editor.Measure(new Size(Double.MaxValue, Double.MaxValue));
                    Point Offset = Editor.TransformToVisual(Application.Current.RootVisual).Transform(new Point(0, 0));

                    PickupPopup.HorizontalOffset = Offset.X;
                    PickupPopup.VerticalOffset = Offset.Y + Editor.DesiredSize.Height;

                    // The pickup is at least as wide as this control.
                    Pickup.MinWidth = ActualWidth;
                    Pickup.Measure(new Size(Double.MaxValue, Double.MaxValue));

                    // For example, with a root width of 800, an offset X of 650 and a pickup width
                    // of 200, this gives 800 − 850 = −50. The offset moves to 600, so the right
                    // edge meets the root edge. A pickup wider than the root yields a negative
                    // offset.
                    Double OutOfBoundsX = Application.Current.RootVisual.RenderSize.Width - (PickupPopup.HorizontalOffset + Pickup.DesiredSize.Width);
                    if (OutOfBoundsX < 0.0)
                        PickupPopup.HorizontalOffset = PickupPopup.HorizontalOffset + OutOfBoundsX;

                    PickupPopup.IsOpen = true;
                }
                else
                {
                    PickupPopup.IsOpen = false;
                }
            }
        }

        /// <summary>
        /// The highlight shows only while hovered and not editing.
        /// </summary>
        public Visibility HighlightRectVisibility
        {
            get
            {
                if (MouseIn && !IsEditing)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// A null address counts as empty. Outside editing, with a non-null address, exactly one of
        /// the empty and view texts is visible. While editing, both are collapsed. The setter
        /// discards its value.
        /// </summary>
        public Visibility EmptyTextVisibility
        {
            get
            {
                if (AddressInfo == null)
                    return Visibility.Visible;

                if (AddressInfo.IsEmpty && !IsEditing)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
            set
            {

            }
        }

        public Visibility ViewTextVisibility
        {
            get
            {
                if (AddressInfo == null)
                    return Visibility.Collapsed;

                if (!AddressInfo.IsEmpty && !IsEditing)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
            set
            {

            }
        }

        /// <summary>
        /// Visible exactly while editing with a non-null address.
        /// </summary>
        public Visibility EditorVisibility
        {
            get
            {
                if (AddressInfo == null)
                    return Visibility.Collapsed;

                if (IsEditing )
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
            set
            {

            }
        }
        
        /// <summary>
        /// Each instance owns its pickup and popup. The pickup becomes the popup's child only in
        /// the Loaded handler.
        /// </summary>
        private AddressPickup Pickup = new AddressPickup();
        private System.Windows.Controls.Primitives.Popup PickupPopup = new Popup();
                
        /// <summary>
        /// Closed by HideViewPopupTimer and by a click on the view text.
        /// </summary>
        public System.Windows.Controls.Primitives.Popup ViewPopup = new Popup();

        /// <summary>
        /// The tick stops the timer before updating, so each Start yields at most one
        /// Pickup.Update.
        /// </summary>
        private TimerEx PickupTimer;

        public TimerEx HideViewPopupTimer;

        /// <summary>
        /// Set on each keystroke made while editing.
        /// </summary>
        public String LastInput;
                
        /// <summary>
        /// Tracks the pointer over LayoutRoot for HighlightRectVisibility.
        /// </summary>
        private bool MouseIn = false;

        public AddressLink()
        {
            PickupTimer = new TimerEx(100, delegate() 
            {
                PickupTimer.Stop();
                Pickup.Update(Editor.Text); 
            });

            HideViewPopupTimer = new TimerEx(100, delegate()
            {
                HideViewPopupTimer.Stop();

                ViewPopup.IsOpen = false;
            });

            // Named elements such as Editor exist only after this call.
            InitializeComponent();

            // Each control gets its own address instance, so in-place edits stay local.
            AddressInfo = new AddressInfo();

            // XAML bindings under LayoutRoot resolve against this control's own properties.
            LayoutRoot.DataContext = this;

            this.Loaded += delegate( Object Sender, RoutedEventArgs Args )
            {
                // In the designer the pickup is never attached or wired up.
                if (DesignerProperties.IsInDesignTool)
                    return;

                PickupPopup.Child = Pickup;                                
                Pickup.LostFocus += new RoutedEventHandler(Pickup_LostFocus);

                Pickup.AddressLink = this;

                CALTADEX.GUI.Desktop.SetDesktop(Pickup, this);

                // The pickup's point list is shown only when DeliveryPoint is data-bound on this
                // control. GetBindingExpression returns null if no binding is set.
                if (GetBindingExpression(DeliveryPointProperty) != null)
                    Pickup.PointsVisibility = Visibility.Visible;
                else
                    Pickup.PointsVisibility = Visibility.Collapsed;               
                
                Pickup.OnSelectionComplete += new AddressPickup.AddressPickupCompleteEventHandler(Pickup_OnSelectionComplete);
                Pickup.OnKeyPressed += new AddressPickup.AddressPickupKeyDownEventHandler(Pickup_OnKeyPressed);
            };
        }

        /// <summary>
        /// Up inside the pickup hands focus back to the editor.
        /// </summary>
        private void Pickup_OnKeyPressed(Key Key)
        {
            switch (Key)
            {
                case Key.Up:
                    Editor.Focus();
                    break;                    
            }
        }

        /// <summary>
        /// A null address restores the snapshot taken when editing began. A null point leaves
        /// DeliveryPoint unchanged. Setting IsEditing to false then closes the popup.
        /// </summary>
        private void Pickup_OnSelectionComplete(AddressInfo Address, DeliveryPointRef Point)
        {            
            if( Address != null )
                AddressInfo = Address;
            else
                AddressInfo = InitialAddressInfo;

            if (Point != null)
                DeliveryPoint = Point;

            IsEditing = false;                
        }

        /// <summary>
        /// Up refocuses the editor, Escape restores the snapshot and leaves editing, and Down and
        /// Right do nothing.
        /// </summary>
        private void PickupForm_OnKeyPressed(Key Key)
        {
            switch (Key)
            {
                case Key.Up:
                    Editor.Focus();
                    break;

                case Key.Down:
                    break;

                case Key.Escape:
                    AddressInfo = InitialAddressInfo;
                    IsEditing = false;
                    break;

                case Key.Right:
                    break;
            }
        }

        /// <summary>
        /// Focus moving between the editor and the pickup keeps editing on. Editing ends only when
        /// neither holds focus.
        /// </summary>
        private void Pickup_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!DependencyObjectHelper.IsFocused(Editor) && !DependencyObjectHelper.IsFocused(Pickup))
            {
                IsEditing = false;                                
            }                        
        }
        
        #region Base Class Events

        private void EmptyHyperlink_Click(object sender, RoutedEventArgs e)
        {

        }

        #endregion

        #region Editor

        /// <summary>
        /// Moving focus from the editor into the pickup, for example with Down, must not end
        /// editing.
        /// </summary>
        private void Editor_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!DependencyObjectHelper.IsFocused(Pickup))
            {
                IsEditing = false;
            }            
        }

        /// <summary>
        /// Text set while not editing is ignored. For example, ViewText_MouseLeftButtonDown fills
        /// the editor before turning editing on, so that fill neither changes the address nor
        /// starts the timer.
        /// </summary>
        private void Editor_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!IsEditing)
                return;

            LastInput = Editor.Text;

            // Raw is changed in place on the live instance, which is the snapshot itself if a
            // restore has just made it live.
            AddressInfo.Raw = Editor.Text;
            AddressInfo Old = AddressInfo;
            // Re-assigning the same instance would raise no callback. Going through null forces
            // two changes, null and then Old, so AddressUpdated re-announces AddressInfo and the
            // visibilities.
            AddressInfo = null;
            AddressInfo = Old;
                        
            PickupTimer.Start();
        }

        private void Editor_TextInput(object sender, TextCompositionEventArgs e)
        {
            if (!IsEditing)
                return;
        }
        
        /// <summary>
        /// Down moves focus into the pickup list. Escape restores the snapshot. Enter cancels any
        /// pending tick and updates the pickup at once from the current text.
        /// </summary>
        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Down:
                    e.Handled = true;                                    
                    
                    Pickup.SetFocus();
                    break;

                case Key.Escape:
                    AddressInfo = InitialAddressInfo;                    
                    e.Handled = true;                    
                    IsEditing = false;
                    break;

                case Key.Enter:
                    e.Handled = true;
                    PickupTimer.Stop();
                    Pickup.Update(Editor.Text);
                    break;
            }          
        }
        
        #endregion        
       
        #region ViewText

        private void ViewHyperlink_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ViewHyperlink_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void ViewHyperlink_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Hover changes only affect the highlight, so only that property is re-announced.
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

        /// <summary>
        /// Editing starts with whatever text the editor already holds. The timer is stopped so no
        /// earlier tick fires an update.
        /// </summary>
        private void EmptyText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            IsEditing = true;
            PickupTimer.Stop();
        }

        /// <summary>
        /// The view popup is closed at once, and any pending close is cancelled.
        /// </summary>
        private void ViewText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            HideViewPopupTimer.Stop();
            ViewPopup.IsOpen = false;

            // This is set before IsEditing turns on, so Editor_TextChanged ignores it. The
            // UpdatePoints call inside IsEditing then sees this text. Selecting it all makes the
            // first keystroke replace it.
            Editor.Text = AddressInfo.Raw;
            Editor.SelectionStart = 0;
            Editor.SelectionLength = Editor.Text.Length;

            IsEditing = true;
        }
    }
}
