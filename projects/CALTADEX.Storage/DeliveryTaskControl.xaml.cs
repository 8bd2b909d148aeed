/*
 * Shows one delivery task as a card whose header is the localized task type name, set at Loaded.
 * Its tool strip stays invisible and unclickable until the mouse is over the card. Its remove
 * button asks the nearest ancestor implementing IDeliveryTaskList to remove the DeliveryTask bound
 * as DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CALTADEX.Storage;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    public partial class DeliveryTaskControl : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public DeliveryTaskControl()
        {
            InitializeComponent();
            // Opacity and hit testing are switched together so the hidden tools cannot be clicked.
            Tools.Opacity = 0;
            Tools.IsHitTestVisible = false;
            Loaded += DeliveryTaskControl_Loaded;
        }

        private void DeliveryTaskControl_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext must already be a DeliveryTask when the control loads.
            TaskGroup.HeaderText = Localization.TryLocalize(((DeliveryTask)DataContext).Ref.Type.Name);
        }

        private void LayoutRoot_MouseEnter(object sender, MouseEventArgs e)
        {
            Tools.Opacity = 1;
            Tools.IsHitTestVisible = true;
        }

        private void LayoutRoot_MouseLeave(object sender, MouseEventArgs e)
        {
            Tools.Opacity = 0;
            Tools.IsHitTestVisible = false;
        }

        private void RemoveTaskButton_Click(object sender, EventArgs e)
        {
            var Control = DependencyObjectHelper.FindParentOfType<IDeliveryTaskList>(this);
            // With no task list among the ancestors, the click does nothing.
            if (Control == null) return;

            Control.RemoveTask(DataContext as DeliveryTask);
        }
    }
}
