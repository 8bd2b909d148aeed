/*
 * Shows delivery routes in a grid and exposes the active row as the current selection. Setting
 * DeliveryRoutes reloads the grid through UpdateRoutes, which tries to keep a row active: the
 * planner's most recently added route if there is one, otherwise the row that was active,
 * otherwise the first row. When the active cell changes, change notifications for SelectedItems
 * and SelectedRoute are posted through the dispatcher, so bindings read the new selection.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CALTADEX.Data;
using System.Linq;
using CALTADEX.GUI;
using CALTADEX.Storage;
using CALTADEX.Router;
using System.ComponentModel;
using System.Windows.Controls.Primitives;

namespace CALTADEX.Storage
{
	public partial class DeliveryPlanningRoutes3 : UserControl, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		public void NotifyPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		public DeliveryPlanningRoutes3()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Null when no cell is active or when the active row's data is not a DeliveryRouteRef.
		/// </summary>
		public DeliveryRouteRef SelectedRoute
		{
			get
			{
				if (ContentGrid.ActiveCell == null)
					return null;
				return ContentGrid.ActiveCell.Row.Data as DeliveryRouteRef;
			}
			set { }
		}

		/// <summary>
		/// Holds at most one route, the active row's; unlike SelectedRoute, the cast here throws if
		/// that row holds another type.
		/// </summary>
		public List<DeliveryRouteRef> SelectedItems
		{
			get
			{
				var l = new List<DeliveryRouteRef>();
				if (ContentGrid.ActiveCell != null)
				{
					l.Add((DeliveryRouteRef)ContentGrid.ActiveCell.Row.Data);
				}
				return l;
			}
			set { }
		}

		public DeliveryPlanner DeliveryPlanner { get { return GetValue(DeliveryPlannerProperty) as DeliveryPlanner; } set { SetValue(DeliveryPlannerProperty, value); } }
		void UpdateDeliveryPlanner()
		{
		}
		public static readonly DependencyProperty DeliveryPlannerProperty =
			DependencyProperty.Register("DeliveryPlanner", typeof(DeliveryPlanner), typeof(DeliveryPlanningRoutes3),
			new PropertyMetadata(null, (Obj, Args) => { var session = (DeliveryPlanningRoutes3)Obj; session.UpdateDeliveryPlanner(); }));
		public List<DeliveryRouteRef> DeliveryRoutes { get { return (List<DeliveryRouteRef>)GetValue(DeliveryRoutesProperty); } set { SetValue(DeliveryRoutesProperty, value); } }
		public static readonly DependencyProperty DeliveryRoutesProperty =
			DependencyProperty.Register("DeliveryRoutes", typeof(List<DeliveryRouteRef>), typeof(DeliveryPlanningRoutes3),
			new PropertyMetadata(null, (Obj, Args) => { var session = (DeliveryPlanningRoutes3)Obj; session.UpdateRoutes(); }));

		void UpdateRoutes()
		{
			// Captured before the source is replaced, so the previous selection can be restored
			// afterwards.
			var ActiveItem = ContentGrid.ActiveItem;

			// A route the planner has just added takes precedence, so the new route becomes active
			// after the reload.
			if (this.DeliveryPlanner != null)
				if (this.DeliveryPlanner.LastAddedDeliveryRoute != null)
					ActiveItem = this.DeliveryPlanner.LastAddedDeliveryRoute;

			ContentGrid.ItemsSource = DeliveryRoutes;
			if (DeliveryRoutes == null)
				return;

			// Example: no earlier active item and three routes puts row 0 in front as active; an
			// empty list leaves nothing active.
			if (ActiveItem == null)
			{
				if (DeliveryRoutes.Count > 0)
					ContentGrid.ActiveItem = ContentGrid.Rows[0].Data;
			}
			else
			{
				// A previously active route that is absent from the new list is not reselected,
				// and the grid keeps whatever state the new source gave it.
				if (DeliveryRoutes.Contains((DeliveryRouteRef)ActiveItem))
					ContentGrid.ActiveItem = ActiveItem;
			}
		}

		private void ContentGrid_ActiveCellChanged(object sender, EventArgs e)
		{
			// Posting through the dispatcher raises the notifications after the grid has finished
			// updating its active cell.
			ContentGrid.Dispatcher.BeginInvoke(() =>
			{
				NotifyPropertyChanged("SelectedItems");
				NotifyPropertyChanged("SelectedRoute");
			});
		}
	}
}
