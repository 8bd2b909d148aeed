/*
 * Shows or hides a notification area through a bool attached property and opens its notifications
 * panel on a click. Setting the property to false collapses the root element and closes the panel.
 * Setting it to true only reveals the root, and the panel stays closed until the click handler
 * opens it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Controls;
using Infragistics.Controls.Menus;

namespace Infragistics.Prototypes.Documents.Controls
{
    public partial class DesignerNotificationsControl : UserControl
    {
        #region Construction/Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="T:DesignerNotificationsControl"/> class.
        /// </summary>
        public DesignerNotificationsControl()
        {
            InitializeComponent();
        }

        #endregion


        #region Dependency properties registration

        /// <summary>
        /// Identifies the IsVisible attached property.
        /// </summary>
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.RegisterAttached("IsVisible", typeof(bool), typeof(DesignerNotificationsControl), new PropertyMetadata(false, OnIsVisibleChanged));

        #endregion  // Dependency properties registration

        #region Properties


        public static bool GetIsVisible(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsVisibleProperty);
        }

        public static void SetIsVisible(DependencyObject obj, bool value)
        {
            obj.SetValue(IsVisibleProperty, value);
        }


        #endregion  // Properties

        #region Methods

        private static void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            // The callback treats the element carrying the property as this control and reaches
            // into its named parts.
            var control = (DesignerNotificationsControl)sender;
            var isVisible = (bool)args.NewValue;
            control.LayoutRoot.Visibility = (isVisible) ? Visibility.Visible : Visibility.Collapsed;

            // Closing the panel on hide keeps it from reappearing open when the control is shown
            // again.
            if (!isVisible)
                control.NotificationsPanel.IsOpen = false;
        }

        private void OnShowMeClick(object sender, RoutedEventArgs e)
        {
            // In this code, only a change of IsVisible to false closes the panel again.
            this.NotificationsPanel.IsOpen = true;
        }

        #endregion
    }
}
