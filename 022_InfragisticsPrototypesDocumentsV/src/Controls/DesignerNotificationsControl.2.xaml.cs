/*
 * Shows or hides its layout root and title bar from two boolean dependency properties, and works
 * with a DesignerNotificationControlViewModel found in DataContext. Hiding the control also closes
 * that view model's pop-up, and the "show me" click toggles the pop-up. Although IsVisible is
 * registered as attached, its change callback casts the target to this control, so it takes effect
 * only when set on the control itself.
 */
using Infragistics.Prototypes.Documents.Views.Services;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Documents.Views.Controls
{
    public partial class DesignerNotificationsControl : UserControl
    {
        /// <summary>
        /// The default of false does not invoke the callback, so until IsVisible is first set,
        /// LayoutRoot keeps the visibility given in XAML.
        /// </summary>
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.RegisterAttached(
            "IsVisible",
            typeof(bool),
            typeof(DesignerNotificationsControl),
            new PropertyMetadata(false, OnIsVisibleChanged));


        /// <summary>
        /// As with IsVisible, the callback runs only on a real change, so the title bar starts with
        /// its XAML visibility.
        /// </summary>
        public static readonly DependencyProperty IsTitleVisibleProperty = DependencyProperty.Register(
            "IsTitleVisible",
            typeof(bool),
            typeof(DesignerNotificationsControl),
            new PropertyMetadata(false, OnIsTitleVisibleChanged));

        public DesignerNotificationsControl()
        {
            this.InitializeComponent();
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

        static void OnIsTitleVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            DesignerNotificationsControl obj = (DesignerNotificationsControl)sender;
            bool newValue = (bool)args.NewValue;
            obj.TitleBar.Visibility = newValue ? Visibility.Visible : Visibility.Collapsed;
        }

        static void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            DesignerNotificationsControl obj = (DesignerNotificationsControl)sender;
            bool newValue = (bool)args.NewValue;
            obj.LayoutRoot.Visibility = newValue ? Visibility.Visible : Visibility.Collapsed;
            
            // Hide the popup when the notifications control is hidden.
            if (!newValue)
            {
                // When DataContext is null or of another type, the as-cast yields null and the
                // pop-up state is left alone.
                DesignerNotificationControlViewModel viewModel = obj.DataContext as DesignerNotificationControlViewModel;

                if (viewModel != null)
                    viewModel.PopUpVisible = false;
            }
        }

        /// <summary>
        /// Flips PopUpVisible. The view model then raises ShowHideLinkTitle, so the link text
        /// alternates between "Show Me" and "Hide".
        /// </summary>
        private void OnShowMeClick(object sender, RoutedEventArgs e)
        {
            DesignerNotificationControlViewModel viewModel = this.DataContext as DesignerNotificationControlViewModel;
            if (viewModel != null)
                viewModel.PopUpVisible = !viewModel.PopUpVisible;
        }
    }
}
