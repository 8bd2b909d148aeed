/*
 * Code-behind for a notifications panel. An attached IsVisible property shows or hides the layout
 * root, and IsTitleVisible shows or hides the title bar. Hiding the panel also closes the popup on
 * a DesignerNotificationControlViewModel DataContext, and the show-me click toggles that popup.
 */
namespace Infragistics.Prototypes.Documents.Views.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Prototypes.Controls;

    public partial class DesignerNotificationsControl : UserControl
    {
        /// <summary>
        /// The change callback casts the target to this control, so the property must be set on a
        /// DesignerNotificationsControl. The default false doesn't run the callback, so the initial
        /// look comes from the XAML.
        /// </summary>
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.RegisterAttached(
            "IsVisible",
            typeof(bool),
            typeof(DesignerNotificationsControl),
            new PropertyMetadata(false, OnIsVisibleChanged));

        /// <summary>
        /// As with IsVisible, the default false runs no callback, so the title bar starts as the
        /// XAML defines it.
        /// </summary>
        public static readonly DependencyProperty IsTitleVisibleProperty = DependencyProperty.Register(
            "IsTitleVisible",
            typeof(bool),
            typeof(DesignerNotificationsControl),
            new PropertyMetadata(false, OnIsTitleVisibleChanged));

        public DesignerNotificationsControl()
        {
            InitializeComponent();
        }

        public bool IsTitleVisible 
        {
            get { return (bool)GetValue(IsTitleVisibleProperty); }
            set { SetValue(IsTitleVisibleProperty, value); }
        }

        public static bool GetIsVisible(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsVisibleProperty);
        }

        public static void SetIsVisible(DependencyObject obj, bool value)
        {
            obj.SetValue(IsVisibleProperty, value);
        }

        private static void OnIsTitleVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            var c = (DesignerNotificationsControl)sender;
            var isVisible = (bool)args.NewValue;
            c.TitleBar.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        private static void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            var c = (DesignerNotificationsControl)sender;
            var isVisible = (bool)args.NewValue;
            c.LayoutRoot.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;

            // Hiding also closes the popup so it isn't left open over a collapsed panel. A
            // DataContext of another type is left alone.
            if (!isVisible)
            {
                var contextData = c.DataContext as DesignerNotificationControlViewModel;
                if (contextData != null)
                {
                    contextData.PopUpVisible = false;
                }
            }
        }

        private void OnShowMeClick(object sender, RoutedEventArgs e)
        {
            var context = this.DataContext as DesignerNotificationControlViewModel;
            if (context != null)
            {
                // Flips the popup state. Nothing happens without a matching view model.
                context.PopUpVisible = !context.PopUpVisible;
            }
        }
    }
}
