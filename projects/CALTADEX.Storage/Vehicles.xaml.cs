/*
 * Lists vehicles in a grid, with a state filter combo and a right-click menu that changes a
 * vehicle's planning state. MakeStates fills the combo with three FilterContainer entries. Each
 * entry's Filter action edits the State condition of the grid request. Changing the selection runs
 * that action and reloads the grid from the start. Right-clicking a cell opens a
 * VehicleContextMenu in a shared Popup at the cursor: the grid shows its waiting state while the
 * change is sent, and it reloads when the change finishes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Controls.Grids;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    /// <summary>
    /// Список транспортных средств (TFileStorage.ListVehicles)
    /// </summary>
    public partial class Vehicles : Page
    {
        /// <summary>
        /// Тэг для ComboEditorItem - для удобства пользователя и для перехода в Detail
        /// </summary>
        public class FilterContainer
        {
            /// <summary>
            /// Дополнительный фильтр
            /// </summary>
            public Action Filter = null;

            /// <summary>
            /// Отображаемое имя
            /// </summary>
            private string _Name;
            public string Name { get { return _Name; } set { _Name = value; } }

            /// <summary>
            /// Идентификатор
            /// </summary>
            public Object Tag = null;
        };

        private void MakeStates()
        {
            List<FilterContainer> fcs = new List<FilterContainer>();

            fcs.Add(new FilterContainer()
            {
                Tag = null,
                Name = Localization.Localize("VehicleState.AllStates"),
                Filter = () =>
                    {
                        // The all-states entry removes the State condition instead of adding one.
                        VehiclesGrid.Request.Filter.Remove("State");
                    }
            });

            fcs.Add(new FilterContainer()
            {
                Tag = VehicleState.AvailableForPlanning,
                Name = Localization.Localize("VehicleState.AvailableForPlanning"),
                Filter = () =>
                {
                    // The condition compares the state as an integer, so the enum value is cast to
                    // int.
                    VehiclesGrid.Request.Filter.Add("State", FilterOperand.Operators.Equals, (int)VehicleState.AvailableForPlanning);
                }
            });

            fcs.Add(new FilterContainer()
            {
                Tag = VehicleState.NotAvailableForPlanning,
                Name = Localization.Localize("VehicleState.NotAvailableForPlanning"),
                Filter = () =>
                {
                    VehiclesGrid.Request.Filter.Add("State", FilterOperand.Operators.Equals, (int)VehicleState.NotAvailableForPlanning);
                }
            });

            StateCombo.ItemsSource = fcs;
            // The combo starts on the first entry, the option without a State condition.
            StateCombo.SelectedItem = fcs[0];
        }

        public Vehicles()
        {
            InitializeComponent();
            MakeStates();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Функция запускается при навигации по страницам
        }

        /// <summary>
        /// One popup is shared by all right-clicks, and each opening replaces its Child with a new
        /// menu.
        /// </summary>
        Popup Popup = new Popup(); //Контекстное меню

        private void VehiclesGrid_MouseRightButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true; //чтобы не запускалась блокировка
        }

        private void VehiclesGrid_MouseRightButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true; 

            // Only a visual element can be walked up to its enclosing cell.
            if (!(e.OriginalSource is FrameworkElement))
                return;

            //где нажата ПКМ?
            CellControl c = (e.OriginalSource as FrameworkElement).FindParentOfType<CellControl>();
            if (c == null)
                return; //не попали по ячейке

            // The row data supplies the vehicle reference and current state that the menu needs.
            GetVehiclesResponse.VehicleData row = (GetVehiclesResponse.VehicleData)c.Cell.Row.Data;

            Point Pos = e.GetPosition(Application.Current.RootVisual); //Положение на экране из-за нестандартного способа выводы попапов (через GetPosition(null) не работает)

            Popup.VerticalOffset = Pos.Y;
            Popup.HorizontalOffset = Pos.X;
            VehicleContextMenu menu = new VehicleContextMenu()
            {
                Vehicle = (VehicleRef)row.GuidDataRef,
                State = row.State,
                ExecutionStarted = () =>
                    {
                        VehiclesGrid.Waiting = true;
                    },
                ExecutionCompleted = () =>
                    {
                        // Reloads from the first row so the changed state appears.
                        VehiclesGrid.UpdateFromBegin();
                    }
            };
            // Registers closing the popup for this menu; when a state is chosen, the menu passes
            // itself to AcceptPage.Do before it sends its request.
            AcceptPage.Set(menu, () => { Popup.IsOpen = false; });
            Popup.Child = menu;
            Popup.IsOpen = true;
        }

        private void StateCombo_SelectionChanged_1(object sender, EventArgs e)
        {
            (StateCombo.SelectedItem as FilterContainer).Filter();
            // The Filter action only edits the request, so the grid is reloaded from the first row
            // to apply it.
            VehiclesGrid.UpdateFromBegin();
        }
    }
}
