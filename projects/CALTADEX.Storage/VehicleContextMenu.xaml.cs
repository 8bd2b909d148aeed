using System;
using System.Windows;
using System.Windows.Controls;
using CALTADEX.GUI;
using CALTADEX.Data;

namespace CALTADEX.Storage
{
    /// <summary>
    /// Меню из одного пункта, задающее состояние борта
    /// </summary>
    public partial class VehicleContextMenu : Page
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public VehicleContextMenu()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(VehicleContextMenu_Loaded);
        }

        void VehicleContextMenu_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = this;

            // Only the item that switches away from the current state is shown. A state other than
            // these two hides both items.
            AvailableButton.Visibility = (State == VehicleState.NotAvailableForPlanning) ? Visibility.Visible : Visibility.Collapsed;
            NotAvailableButton.Visibility = (State == VehicleState.AvailableForPlanning) ? Visibility.Visible : Visibility.Collapsed;
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Функция запускается при навигации по страницам
        }

        /// <summary>
        /// Vehicle and State must be set before the page loads; State decides which menu item is
        /// visible.
        /// </summary>
        public VehicleRef Vehicle; //Текущий борт
        public VehicleState State; //Текущее состояние
        public Action ExecutionStarted = null; //Вызываемый при запуске операции, вызывающей обновление
        public Action ExecutionCompleted = null; //Вызываемый после завершения операции, вызывающей обновление

        void SetVehicleState(VehicleState state)
        {
            // The page is closed before the request goes out, so the popup is gone even while the
            // request is still running.
            AcceptPage.Do(this);
            if (ExecutionStarted != null)
                ExecutionStarted();

            //Запрос
            new SetVehicleState()
            {
                APIKey = StorageCache.Current.APIKey,
                Vehicle = Vehicle,
                State = state
            }.Send((Response, Exception) => //Отправляем запрос. Когда придёт ответ, запустим этот код
            {
                // The response arrives on a thread that is not the UI thread. Both callbacks are
                // optional, and ExecutionCompleted runs on success and, after the error is shown,
                // on failure.
                Dispatcher.BeginInvoke(() => //Войдём в поток, организующий интерфейс, т.к. он запустился по завершению запроса неизвестно в каком потоке 
                {
                    if (Exception != null)
                        Desktop.ShowException(this, Exception, () => { if (ExecutionCompleted != null) ExecutionCompleted(); });
                    else
                        if (ExecutionCompleted != null)
                            ExecutionCompleted();
                });
            });
        }

        private void NotAvailableButton_Click_1(object sender, EventArgs e)
        {
            SetVehicleState(VehicleState.NotAvailableForPlanning);
        }

        private void AvailableButton_Click_1(object sender, EventArgs e)
        {
            SetVehicleState(VehicleState.AvailableForPlanning);
        }
    }
}
