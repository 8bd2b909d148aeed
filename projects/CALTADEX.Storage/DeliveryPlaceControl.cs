/*
 * A templated control that shows a delivery place either as an address alone or as a delivery
 * point with its address. It switches between the visual states "OnlyAddress" and
 * "PointAndAddress" depending on whether DeliveryPoint is empty. Each dependency property callback
 * raises PropertyChanged, so the template, whose LayoutRoot takes the control as DataContext, can
 * bind to these properties. Setting a non-empty DeliveryPoint copies its ADR into AddressInfo, and
 * that change runs the AddressInfo callback in turn.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Editors;
using CALTADEX.Data;
using System.ComponentModel;

namespace CALTADEX.Storage
{
    public class DeliveryPlaceControl : Control, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region DependencyProperty methods

        /// <summary>
        /// The default CustomerRef is created once, at registration, and serves as the default for
        /// every instance.
        /// </summary>
        public static readonly DependencyProperty CustomerProperty = DependencyProperty.Register("Customer",
            typeof(CustomerRef), typeof(DeliveryPlaceControl),
            new PropertyMetadata(new CustomerRef(),
                new PropertyChangedCallback(delegate(DependencyObject Obj, DependencyPropertyChangedEventArgs Args)
                {
                    // The callback is registered only for DeliveryPlaceControl, so the cast always
                    // gives a control.
                    DeliveryPlaceControl obj = Obj as DeliveryPlaceControl;
                    obj.NotifyPropertyChanged("Customer");
                })
            ));

        public CustomerRef Customer
        {
            get { return (CustomerRef)GetValue(CustomerProperty); }
            set { SetValue(CustomerProperty, value); }
        }

        public static readonly DependencyProperty DeliveryPointProperty = DependencyProperty.Register("DeliveryPoint",
            typeof(DeliveryPointRef), typeof(DeliveryPlaceControl),
            new PropertyMetadata(new DeliveryPointRef(),
                new PropertyChangedCallback(delegate(DependencyObject Obj, DependencyPropertyChangedEventArgs Args)
                {
                    DeliveryPlaceControl obj = Obj as DeliveryPlaceControl;
                    // The state is updated before the notification. An empty point leaves
                    // AddressInfo at its previous value.
                    obj.UpdateState();
                    obj.NotifyPropertyChanged("DeliveryPoint");
                    // Assigning AddressInfo here runs its callback, so UpdateState runs a second
                    // time and AddressInfo is notified.
                    if (!obj.DeliveryPoint.IsEmpty)
                        obj.AddressInfo = obj.DeliveryPoint.ADR;
                })
            ));

        public DeliveryPointRef DeliveryPoint
        {
            get { return (DeliveryPointRef)GetValue(DeliveryPointProperty); }
            set { SetValue(DeliveryPointProperty, value); }
        }

        public static readonly DependencyProperty AddressInfoProperty = DependencyProperty.Register("AddressInfo",
            typeof(AddressInfo), typeof(DeliveryPlaceControl),
            new PropertyMetadata(new AddressInfo(),
                new PropertyChangedCallback(delegate(DependencyObject Obj, DependencyPropertyChangedEventArgs Args)
                {
                    DeliveryPlaceControl obj = Obj as DeliveryPlaceControl;
                    obj.UpdateState();
                    obj.NotifyPropertyChanged("AddressInfo");
                })
            ));


        public AddressInfo AddressInfo
        {
            get { return (AddressInfo)GetValue(AddressInfoProperty); }
            set { SetValue(AddressInfoProperty, value); }
        }

        public static readonly DependencyProperty EmptyStringProperty = DependencyProperty.Register("EmptyString",
            typeof(string), typeof(DeliveryPlaceControl),
            new PropertyMetadata(null,
                new PropertyChangedCallback(delegate(DependencyObject Obj, DependencyPropertyChangedEventArgs Args)
                {
                    DeliveryPlaceControl obj = Obj as DeliveryPlaceControl;
                    obj.NotifyPropertyChanged("EmptyString");
                })
            ));


        public string EmptyString
        {
            get { return (string)GetValue(EmptyStringProperty); }
            set { SetValue(EmptyStringProperty, value); }
        }

        #endregion

        public bool IsEmpty
        {
            // True only when both the point and the address are empty.
            get { return DeliveryPoint.IsEmpty && AddressInfo.IsEmpty; }
        }


        private void UpdateState()
        {
            // Before a template is applied, GoToState finds no states and changes nothing, which
            // is why OnApplyTemplate calls this again.
            if (DeliveryPoint.IsEmpty)
                VisualStateManager.GoToState(this, "OnlyAddress", false);
            else
                VisualStateManager.GoToState(this, "PointAndAddress", false);
        }


        public DeliveryPlaceControl()
        {
            // Points the control at the default style registered for this type.
            DefaultStyleKey = typeof(DeliveryPlaceControl);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ((FrameworkElement)GetTemplateChild("LayoutRoot")).DataContext = this;
            UpdateState();
        }
    }
}
