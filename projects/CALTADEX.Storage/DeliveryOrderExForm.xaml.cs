/*
 * Edits a DeliveryOrderExRef held as the page's DataContext. The Order property reads it back
 * through a cast, so DataContext must be set to that type before Order is used. When loaded, a new
 * order with no tasks gets one loading task and one unloading task, and the invoice lines list is
 * bound. Tasks are added through DeliveryTaskTypePopup and removed through RemoveTask. Both change
 * Order.PrimaryTasks, raise a PrimaryTasks change on the order, and rebind DeliveryTasks so the
 * list redraws.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using CALTADEX.Data;
using CALTADEX.GUI;
using System.ComponentModel;

namespace CALTADEX.Storage
{
    [Form(typeof(DeliveryOrderExRef))]
    public partial class DeliveryOrderExForm : Page, INotifyPropertyChanged, IDeliveryTaskList
    {
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public DeliveryOrderExRef Order { get { return (DeliveryOrderExRef)this.DataContext; } }

        public void RemoveTask(DeliveryTask Task)
        {
            Order.PrimaryTasks.Remove(Task);
            Order.NotifyPropertyChanged("PrimaryTasks");

            // Assigning the same list again would not count as a change, so ItemsSource is cleared
            // first to make the list rebuild its items.
            DeliveryTasks.ItemsSource = null;
            DeliveryTasks.ItemsSource = Order.PrimaryTasks;
        }

        DeliveryTaskTypePopup DeliveryTaskTypePopup = new DeliveryTaskTypePopup();

        public DeliveryOrderExForm()
        {
            // Required to initialize variables
            InitializeComponent();

            // The cache paths are registered in the constructor, before Loaded runs and reads
            // Order.
            StorageCache.AddPath(this, "PrimaryTasks.Type");

            StorageCache.AddPath(this, "PrimaryTasks.Customer");
            StorageCache.AddPath(this, "PrimaryTasks.DeliveryPoint");

            this.Loaded += DeliveryOrderExForm_Loaded;
        }

        private void DeliveryOrderExForm_Loaded(object sender, RoutedEventArgs e)
        {
            // Default tasks are added only for a new order whose task list is empty, so an
            // existing order, or a new one that already has tasks, is left as it is.
            if (Order.IsNew)
            {
                if (Order.PrimaryTasks.Count == 0)
                {
                    DeliveryTask LoadingTask = new DeliveryTask();
                    LoadingTask.Id = Guid.NewGuid();
                    LoadingTask.Type.CopyFrom(DeliveryTaskType.GetLoadingTaskType());
                    Order.PrimaryTasks.Add(LoadingTask);

                    DeliveryTask UnloadingTask = new DeliveryTask();
                    UnloadingTask.Id = Guid.NewGuid();
                    UnloadingTask.Type.CopyFrom(DeliveryTaskType.GetUnloadingTaskType());
                    Order.PrimaryTasks.Add(UnloadingTask);

                    // The list was bound (and shown) before these were added; the list raises no change.
                    DeliveryTasks.Items.Refresh();
                }
            }

            // This is bound in Loaded rather than in the constructor, because it needs Order,
            // which comes from DataContext.
            InvoiceLinesTP.ItemsSource = Order.InvoiceLines;

        }


        protected override void OnNavigatedTo(NavigationEventArgs e)
        {

        }




        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion


        private void AddTaskButton_Click(object sender, EventArgs e)
        {
            // The popup is anchored to the button and calls back with the chosen task type. Each
            // new task gets a fresh Guid and is appended to the end of PrimaryTasks.
            this.DeliveryTaskTypePopup.Show(this.AddTaskButton, (TaskType) =>
            {
                DeliveryTask Task = new DeliveryTask();
                Task.Id = Guid.NewGuid();
                Task.Type.CopyFrom(TaskType);
                Order.PrimaryTasks.Add(Task);
                Order.NotifyPropertyChanged("PrimaryTasks");

                DeliveryTasks.ItemsSource = null;
                DeliveryTasks.ItemsSource = Order.PrimaryTasks;
            });
        }
    }
}
