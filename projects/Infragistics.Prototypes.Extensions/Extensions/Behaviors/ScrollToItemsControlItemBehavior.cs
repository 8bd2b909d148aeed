/*
 * Scrolls a ScrollViewer so that the container generated for a chosen data item comes into view.
 * Assigning Target runs OnTargetChanged. It treats the viewer's direct Content as an ItemsControl,
 * asks that control's ItemContainerGenerator for the item's container, and scrolls to it.
 */
namespace Infragistics.Prototypes.Extensions.Behaviors
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interactivity;

    public class ScrollToItemsControlItemBehavior : Behavior<ScrollViewer>
    {
        public static readonly DependencyProperty TargetProperty = DependencyProperty.Register(
            "Target",
            typeof(object),
            typeof(ScrollToItemsControlItemBehavior),
            new PropertyMetadata(OnTargetChanged));

        public object Target
        {
            get { return this.GetValue(TargetProperty); }
            set { this.SetValue(TargetProperty, value); }
        }

        private static void OnTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = (ScrollToItemsControlItemBehavior)d;
            var scroll = item.AssociatedObject;
            // Nothing happens before the behavior is attached or when Target is set to null. The
            // callback is not replayed on attach, so a Target set before attachment is ignored
            // until it changes again.
            if (scroll != null && e.NewValue != null)
            {
                var control = scroll.Content as ItemsControl;
                if (control != null)
                {
                    // ContainerFromItem returns null for an item with no generated container, and
                    // in that case the view is left where it is.
                    var container = control.ItemContainerGenerator.ContainerFromItem(e.NewValue) as FrameworkElement;
                    if (container != null)
                    {
                        scroll.ScrollIntoView(container);
                    }
                }
            }
        }
    }
}
