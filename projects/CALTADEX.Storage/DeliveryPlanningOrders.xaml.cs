/*
 * Shows a list of delivery orders in a grid and turns clicks on it into actions. Setting the
 * DeliveryOrders dependency property, directly or through a binding, calls UpdateOrders, which
 * hands the list to ContentGrid as its items source. A hyperlink click inside a cell walks up to
 * the enclosing grid cell and raises OnPrimaryAddressClick with that row's order. A double click
 * on a data row either opens the order in a form or, when the hosting page was opened to choose an
 * item, reports the order as the choice and accepts the page.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ComponentModel;
using CALTADEX.GUI;
using CALTADEX.Storage;
using CALTADEX.Data;

namespace CALTADEX.Storage
{
	public partial class DeliveryPlanningOrders : UserControl, INotifyPropertyChanged
	{
		public event EventHandler<PrimaryAddressClickEventArgs> OnPrimaryAddressClick;
		public event PropertyChangedEventHandler PropertyChanged;
		DeliveryOrderPresenter DeliveryOrderPresenter = new DeliveryOrderPresenter();
		object DeliveryOrdersMapKey = new object();
		public void NotifyPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		public DeliveryPlanningOrders()
		{
			InitializeComponent();
		}
		public List<CALTADEX.Data.DeliveryOrderExRef> DeliveryOrders { get { return (List<CALTADEX.Data.DeliveryOrderExRef>)GetValue(DeliveryOrdersProperty); } set { SetValue(DeliveryOrdersProperty, value); } }
		/// <summary>
		/// The callback runs only when the value changes, so assigning the same list instance again
		/// does not reach UpdateOrders and does not refresh the grid.
		/// </summary>
		public static readonly DependencyProperty DeliveryOrdersProperty =
			DependencyProperty.Register("DeliveryOrders", typeof(List<CALTADEX.Data.DeliveryOrderExRef>), typeof(DeliveryPlanningOrders),
			new PropertyMetadata(null, (Obj, Args) => { var session = (DeliveryPlanningOrders)Obj; session.UpdateOrders(Args.NewValue as List<CALTADEX.Data.DeliveryOrderExRef>); }));

		public void UpdateOrders(List<CALTADEX.Data.DeliveryOrderExRef> NewOrders)
		{
			ContentGrid.ItemsSource = NewOrders;
		}

		private void HyperlinkButton_Click(object sender, RoutedEventArgs e)
		{
			// With no subscriber there is nobody to notify, so the cell lookup is skipped.
			if (OnPrimaryAddressClick == null)
				return;

			// The sender is the hyperlink inside the cell template, so its order is reached
			// through the parent CellControl's row; the cast below throws if that row holds
			// another type.
			var cell = DependencyObjectHelper.FindParentOfType<Infragistics.Controls.Grids.CellControl>((DependencyObject)sender);
			if (cell == null)
				return;

			OnPrimaryAddressClick(this, new PrimaryAddressClickEventArgs() { Order = (CALTADEX.Data.DeliveryOrderExRef)cell.Cell.Row.Data });
		}

		public class PrimaryAddressClickEventArgs : EventArgs
		{
			public CALTADEX.Data.DeliveryOrderExRef Order;
		}

		private void ContentGrid_CellDoubleClicked_1(object sender, Infragistics.Controls.Grids.CellClickedEventArgs Args)
		{
			// Header, filter and other non-data rows carry no order, so only data rows go on.
			if (Args.Cell.Row.RowType != Infragistics.Controls.Grids.RowType.DataRow)
				return;
			var Ref = Args.Cell.Row.Data as CALTADEX.Data.DeliveryOrderExRef;
			if (Ref == null)
				return;

			// The work is queued on the dispatcher, so it runs after the double-click handling has
			// finished.
			this.Dispatcher.BeginInvoke(() =>
			{
				var page = DependencyObjectHelper.FindParentOfType<Page>(this);
				// A page with no OnChoose handler is only browsing, so the form gets a fresh
				// reference filled from the clicked order instead of the row's own object.
				if (DataList.GetOnChoose(page) == null)
				{
					var newRef = Ref.NewRef();
					newRef.CopyFrom(Ref);
					Forms.OpenForm(newRef, this, () => { });
				}
				else
				{
					// Otherwise the page was opened as a picker: the order is stored as the
					// choice, the choose handler runs, and only then is the page accepted.
					DataList.SetChoosedRef(page, Ref);
					DataList.DoChoose(page);
					CALTADEX.GUI.AcceptPage.Do(page);
				}
			});
		}
	}
}
