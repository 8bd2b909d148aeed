/*
 * Shows a StackPanel named "EmptyText" inside a visual only while the manager is active and the
 * container's Count is zero, and collapses it otherwise. Activate subscribes to the container's
 * child collection changes and stores the visual, and each change re-runs UpdateEmptyMessage. If
 * the panel is not yet in the visual tree, the update waits for the visual's Loaded event and
 * retries. Deactivate collapses the panel before dropping the visual and unsubscribing, so the
 * order of steps there matters.
 */
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    /// <summary>
    /// This automatically manages showing the empty message when the container has no children
    /// </summary>
    public class EmptyContainerInvitationManager
    {
        // Properties
        private UIElement _emptyMessage;
        private FrameworkElement _visual;
        private IContainer _container;
        private bool _active;

        /// <summary>
        /// Activates the manager
        /// </summary>
        /// <param name="container"></param>
        /// <param name="visual"></param>
        public void Activate(IContainer container, UIElement visual)
        {
            _container = container;
            _active = true;

            container.Children.CollectionChanged += ChildrenCollectionChanged;

            // Cleared so the panel is looked up again in the new visual instead of reusing one
            // found during an earlier activation.
            _emptyMessage = null;
            _visual = visual as FrameworkElement;

            UpdateEmptyMessage();
        }

        /// <summary>
        /// Deactivates the manager
        /// </summary>
        public void Deactivate()
        {
            _active = false;
            // Must run before _visual is cleared, because UpdateEmptyMessage returns early when
            // _visual is null and the panel would stay visible.
            UpdateEmptyMessage();
            _visual = null;

            if (_container != null)
            {
                _container.Children.CollectionChanged -= ChildrenCollectionChanged;
            }
        }

        private void UpdateEmptyMessage()
        {
            if (_visual == null)
                return;

            if (_emptyMessage == null)
            {
                _emptyMessage = _visual.FindVisualChildByType<StackPanel>(child => child.Name == "EmptyText");
            }

            if (_emptyMessage == null)
            {
                // The panel can't be found before the visual is loaded, so the update is retried
                // from the Loaded handler.
                _visual.Loaded += VisualLoaded;
            }
            else
            {
                _emptyMessage.Visibility = _active && _container.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void VisualLoaded(object sender, RoutedEventArgs e)
        {
            this.UpdateEmptyMessage();
            var element = sender as FrameworkElement;
            // Detached after it runs so later loads of the same visual don't trigger it again.
            if (element != null) element.Loaded -= VisualLoaded;
        }

        private void ChildrenCollectionChanged(object sender, DataCollectionChangedEventArgs e)
        {
            UpdateEmptyMessage();
        }
    }
}
