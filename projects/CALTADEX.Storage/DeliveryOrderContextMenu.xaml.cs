/*
 * Offers a single action on a delivery order: cancelling it when its State is Enabled, or enabling
 * it again when its State is Disabled. Order and State must be set before the page loads, because
 * the Loaded handler reads State once to choose which button to show. Each button click calls
 * AcceptPage.Do, invokes ExecutionStarted, and sends SetDeliveryOrderState with the other state.
 * ExecutionCompleted then runs on the UI thread; if the request failed, it runs as the callback
 * passed to Desktop.ShowException. The two click handlers differ only in the state they send.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using CALTADEX.Data;
using CALTADEX.GUI;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Interactions;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Grids.CellTemplates;

namespace CALTADEX.Storage
{
    public partial class DeliveryOrderContextMenu : Page
    {
        public DeliveryOrderExRef Order;
        public DeliveryOrderState State;

        /// <summary>
        /// Optional hooks for the caller; when left null, they are skipped.
        /// </summary>
        public Action ExecutionStarted = null;
        public Action ExecutionCompleted = null;

        public DeliveryOrderContextMenu()
        {
            // Required to initialize variables
            InitializeComponent();

            this.Loaded += DeliveryOrderContextMenu_Loaded;

        }

        private void DeliveryOrderContextMenu_Loaded(object sender, RoutedEventArgs e)
        {
            // The page binds to itself, so the XAML can reach Order and State directly.
            this.DataContext = this;

            // Any State other than Enabled or Disabled leaves both buttons collapsed.
            this.CancelOrderButton.Visibility = State == DeliveryOrderState.Enabled ? Visibility.Visible : Visibility.Collapsed;
            this.EnableDeliveryOrderButton.Visibility = State == DeliveryOrderState.Disabled ? Visibility.Visible : Visibility.Collapsed;
        }


        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            
        }

       

        private void CancelOrderButton_Click(object sender, EventArgs e)
        {
            AcceptPage.Do(this);

            if (ExecutionStarted != null)
            {
                ExecutionStarted();
            }
            new SetDeliveryOrderState()
            {
                APIKey = StorageCache.Current.APIKey,
                Order = this.Order,
                State = DeliveryOrderState.Disabled
            }.Send((Response, Exception) =>
            {
                // Both outcomes are handled through the page's Dispatcher, so the error display
                // and ExecutionCompleted run on the UI thread.
                this.Dispatcher.BeginInvoke(() =>
                {
                    if (Exception != null)
                    {
                        // On failure, ExecutionCompleted is not called right away; it is handed to
                        // ShowException as the callback to run afterwards.
                        Desktop.ShowException(this, Exception, () =>
                        {
                            if (ExecutionCompleted != null)
                            {
                                ExecutionCompleted();
                            }
                        });

                    }
                    else
                    {
                        if (ExecutionCompleted != null)
                        {
                            ExecutionCompleted();
                        }
                    }
                });
            });
        }

        private void EnableDeliveryOrderButton_Click(object sender, EventArgs e)
        {
            AcceptPage.Do(this);

            if (ExecutionStarted != null)
            {
                ExecutionStarted();
            }
            // This follows the same sequence as the cancel handler, with the state set to Enabled.
            new SetDeliveryOrderState()
            {
                APIKey = StorageCache.Current.APIKey,
                Order = this.Order,
                State = DeliveryOrderState.Enabled
            }.Send((Response, Exception) =>
            {
                this.Dispatcher.BeginInvoke(() =>
                {
                    if (Exception != null)
                    {
                        Desktop.ShowException(this, Exception, () =>
                        {
                            if (ExecutionCompleted != null)
                            {
                                ExecutionCompleted();
                            }
                        });

                    }
                    else
                    {
                        if (ExecutionCompleted != null)
                        {
                            ExecutionCompleted();
                        }
                    }
                });
            });
        }
    }
}
