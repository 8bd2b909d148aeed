/*
 * Supplies four adorners for a connector: source, middle and target point markers plus a selection
 * adorner. Each kind comes from its own AdornerPool, whose factory method builds and configures
 * new instances. Activate takes one adorner from each pool in a fixed order, configures it for the
 * connector, records it in Adorners and the active list, and raises AdornerAdded. When an adorner
 * reports its disposal through NotifyAdornerDisposed, the provider routes it back to the matching
 * pool, drops it from both lists and raises AdornerRemoved. The nested placement classes compute
 * where each 12-unit point marker sits relative to the connector's geometry at the current scale.
 */
namespace Infragistics.Prototypes.Documents.Flows.Adorners
{
	using DataObject = Infragistics.Models.Data.DataObject;
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using Infragistics.Designers.Features;
	using Infragistics.Prototypes.Documents.Flows.Controls;
	using Infragistics.Prototypes.Documents.Adorners;
	using Infragistics.Prototypes.Documents.Flows.Services;
	using Infragistics.Prototypes.Documents.Flows.Tasks;
	using Infragistics.Designers;
	using Point = System.Windows.Point;
	using Rect = System.Windows.Rect;
	using Infragistics.Models.Data;
	#region Documentation Tags
	// <summary index="7" Group = "Flows">
	// Provides the point and selection adorners of a selected connector. </summary>
	#endregion Documentation Tags
	[UsesItemPolicy(typeof(Infragistics.Designers.SelectionPolicy))]
	public class ConnectorPointAdornerProvider : AdornerProvider, IReusableAdornerProvider
	{
		/// <summary>
		/// Returned through Services, where the pooled adorners can reach it through their
		/// provider.
		/// </summary>
		private readonly FlowDesignerServices _services;
		private readonly AdornerPool<ConnectorPointAdorner> _targetAdorners;
		private readonly AdornerPool<ConnectorPointAdorner> _sourceAdorners;
		private readonly AdornerPool<ConnectorPointAdorner> _middleAdorners;
		private readonly AdornerPool<ConnectorSelectionAdorner> _selectionAdorners;
		/// <summary>
		/// Mirrors Adorners: AddAddorner adds to both lists and NotifyAdornerDisposed removes from
		/// both.
		/// </summary>
		private readonly List<IReusableAdorner> _activeAdorners;

		#region Documentation Tags
		// <summary index="8" Group = "Flows">
		// Constructor. </summary>
		// <param name="services" index="0" >Flow designer services.</param>
		#endregion Documentation Tags
		public ConnectorPointAdornerProvider(FlowDesignerServices services)
		{
			this._services = services;
			this._activeAdorners = new List<IReusableAdorner>();
			// Each pool is given its own factory method, so a pool can only hand out adorners of
			// its own kind, built with the settings that factory applies.
			this._targetAdorners = new AdornerPool<ConnectorPointAdorner>(1, new Func<ConnectorPointAdorner>(CreateTargetConnector));
			this._sourceAdorners = new AdornerPool<ConnectorPointAdorner>(1, new Func<ConnectorPointAdorner>(CreateSourceConnector));
			this._middleAdorners = new AdornerPool<ConnectorPointAdorner>(1, new Func<ConnectorPointAdorner>(CreateMiddleConnector));

			this._selectionAdorners = new AdornerPool<ConnectorSelectionAdorner>(1, new Func<ConnectorSelectionAdorner>(CreateSelectionAdorner));
		}


		public DesignerServices Services
		{
			get { return this._services; }
		}


		public IList<IReusableAdorner> ActiveAdorners
		{
			get { return this._activeAdorners; }
		}

		/// <summary>
		/// Adorners is cleared first, then source, middle, target and selection adorners are added
		/// in that order. Each one is configured with the same model and visual before it is added,
		/// so AdornerAdded subscribers always receive an adorner that is already configured.
		/// </summary>
		public override void Activate(DataObject model, FrameworkElement visual)
		{
			Adorners.Clear();

			ConnectorPointAdorner source = _sourceAdorners.GetAdorner();
			source.Configure(model, visual);
			AddAddorner(source);

			ConnectorPointAdorner middle = _middleAdorners.GetAdorner();
			middle.Configure(model, visual);
			AddAddorner(middle);

			ConnectorPointAdorner target = _targetAdorners.GetAdorner();
			target.Configure(model, visual);
			AddAddorner(target);


			var selection = _selectionAdorners.GetAdorner();
			selection.Configure(model, visual);
			AddAddorner(selection);
		}

		/// <summary>
		/// Returns a disposed adorner to the pool it came from, then removes it from the active
		/// list and raises AdornerRemoved.
		/// </summary>
		public void NotifyAdornerDisposed(IReusableAdorner adorner)
		{
			Adorners.Remove(adorner);

			ConnectorPointAdorner connectorAdorner = adorner as ConnectorPointAdorner;
			if (connectorAdorner != null)
			{
				// Type is tested before IsSource because the middle adorner is created with
				// isSource set to true. If these two tests were swapped, middle adorners would be
				// returned to the source pool.
				if (connectorAdorner.Type == ConnectorPointAdorner.ConnectorAdornerType.Middle)
				{
					_middleAdorners.AddToPool(connectorAdorner);
				}
				else if (connectorAdorner.IsSource)
				{
					_sourceAdorners.AddToPool(connectorAdorner);
				}
				else
				{
					_targetAdorners.AddToPool(connectorAdorner);
				}
			}
			else
			{
				// Every adorner that is not a ConnectorPointAdorner is treated as a selection
				// adorner, and any other type throws InvalidCastException here.
				ConnectorSelectionAdorner selectionAdorner = (ConnectorSelectionAdorner)adorner;

				_selectionAdorners.AddToPool(selectionAdorner);
			}
			_activeAdorners.Remove(adorner);

			if (this.AdornerRemoved != null)
			{
				this.AdornerRemoved(this, new AdornerProviderEventArgs(adorner));
			}
		}

		/// <summary>
		/// Registers the adorner in both Adorners and _activeAdorners, then raises AdornerAdded
		/// when it has subscribers.
		/// </summary>
		private void AddAddorner(IReusableAdorner adorner)
		{
			this.Adorners.Add(adorner);
			this._activeAdorners.Add(adorner);

			if (this.AdornerAdded != null)
			{
				this.AdornerAdded(this, new AdornerProviderEventArgs(adorner));
			}
		}

		/// <summary>
		/// Builds the source marker: it is placed centered on the connector's Start, drawn at the
		/// tools z-index, not stretched, and dragged through DragConnectorTask.
		/// </summary>
		private ConnectorPointAdorner CreateSourceConnector()
		{
			var adorner = new ConnectorPointAdorner(this, true, ConnectorPointAdorner.ConnectorAdornerType.Source);
			var placement = new AdornerPlacementCollection();
			placement.Add(new ConnectorSourceCenterPlacement());
			adorner.SetZIndex(AdornerIndex.Tools);
			adorner.SetPlacements(placement);
			adorner.SetHorizontalStretch(AdornerStretch.None);
			adorner.SetVerticalStretch(AdornerStretch.None);
			adorner.AddTask<DragConnectorTask>();

			return adorner;
		}

		/// <summary>
		/// Marked as a source (isSource true), but told apart from the true source marker by its
		/// Middle type. It uses DragConnectorMiddleTask rather than DragConnectorTask.
		/// </summary>
		private ConnectorPointAdorner CreateMiddleConnector()
		{
			var adorner = new ConnectorPointAdorner(this, true, ConnectorPointAdorner.ConnectorAdornerType.Middle);
			var placement = new AdornerPlacementCollection();
			placement.Add(new ConnectorMiddleCenterPlacement());
			adorner.SetZIndex(AdornerIndex.Tools);
			adorner.SetPlacements(placement);
			adorner.SetHorizontalStretch(AdornerStretch.None);
			adorner.SetVerticalStretch(AdornerStretch.None);
			adorner.AddTask<DragConnectorMiddleTask>();


			return adorner;
		}

		/// <summary>
		/// Same as the source marker except that isSource is false, Type is Target and placement
		/// follows the connector's End.
		/// </summary>
		private ConnectorPointAdorner CreateTargetConnector()
		{
			var adorner = new ConnectorPointAdorner(this, false, ConnectorPointAdorner.ConnectorAdornerType.Target);
			var placement = new AdornerPlacementCollection();
			placement.Add(new ConnectorTargetCenterPlacement());
			adorner.SetZIndex(AdornerIndex.Tools);
			adorner.SetPlacements(placement);
			adorner.SetHorizontalStretch(AdornerStretch.None);
			adorner.SetVerticalStretch(AdornerStretch.None);
			adorner.AddTask<DragConnectorTask>();

			return adorner;
		}

		/// <summary>
		/// Only a z-index is set here, at the selection level, so no placement or stretch settings
		/// are applied to this adorner.
		/// </summary>
		private ConnectorSelectionAdorner CreateSelectionAdorner()
		{
			var adorner = new ConnectorSelectionAdorner(this);
			adorner.SetZIndex(AdornerIndex.Selection);


			return adorner;
		}


		#region Documentation Tags
		// <summary index="9" Group = "Flows">
		// Raised when an adorner is added. </summary>
		#endregion Documentation Tags
		public event EventHandler<AdornerProviderEventArgs> AdornerAdded;

		#region Documentation Tags
		// <summary index="10" Group = "Flows">
		// Raised when an adorner is removed. </summary>
		#endregion Documentation Tags
		public event EventHandler<AdornerProviderEventArgs> AdornerRemoved;

		/// <summary>
		/// Centers a marker on the connector's End. The End coordinates are scaled and then 6 is
		/// subtracted, which is half of the 12 used in GetSizeTerms. For example, End (100, 50) at
		/// scale 2 gives Left 194 and Top 94.
		/// </summary>
		private class ConnectorTargetCenterPlacement : IAdornerPlacement
		{

			#region Documentation Tags
			// <summary index="11" Group = "Flows">
			// Gets the top adorner position factor. </summary>
			#endregion Documentation Tags
			public double Factor
			{
				// Factor and Offset are 0 in all three placement classes, so position comes only
				// from GetPositionTerms.
				get { return 0; }
			}

			#region Documentation Tags
			// <summary index="12" Group = "Flows">
			// Gets the top adorner position offset. </summary>
			#endregion Documentation Tags
			public double Offset
			{
				get { return 0; }
			}


			public AdornerPlacementValue[] GetPositionTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
			{
				var connector = adornedElement as FlowConnector;
				if (connector != null)
				{
					double x, y;
					x = connector.End.X * scale - 6;
					y = connector.End.Y * scale - 6;

					return new[] { new AdornerPlacementValue(AdornerPlacementDimension.Left, x), new AdornerPlacementValue(AdornerPlacementDimension.Top, y), };
				}
				// An adorned element that is not a FlowConnector gets no position terms.
				return AdornerPlacementValue.Empty;
			}

			#region Documentation Tags
			// <summary index="3" Group = "Flows">
			// Implements GetSizeTerms. </summary>
			#endregion Documentation Tags
			public AdornerPlacementValue[] GetSizeTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
			{
				// Width and height are 12 divided by scale, so size times scale stays 12. At scale
				// 2, for example, each side is 6.
				return new[] { new AdornerPlacementValue(AdornerPlacementDimension.Width, 12 / scale), new AdornerPlacementValue(AdornerPlacementDimension.Height, 12 / scale), };
			}
		}

		/// <summary>
		/// Same arithmetic as ConnectorTargetCenterPlacement but applied to the connector's Start.
		/// </summary>
		private class ConnectorSourceCenterPlacement : IAdornerPlacement
		{

			#region Documentation Tags
			// <summary index="11" Group = "Flows">
			// Gets the top adorner position factor. </summary>
			#endregion Documentation Tags
			public double Factor
			{
				get { return 0; }
			}

			#region Documentation Tags
			// <summary index="12" Group = "Flows">
			// Gets the top adorner position offset. </summary>
			#endregion Documentation Tags
			public double Offset
			{
				get { return 0; }
			}


			public AdornerPlacementValue[] GetPositionTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
			{
				var connector = adornedElement as FlowConnector;
				if (connector != null)
				{
					double x, y;
					x = connector.Start.X * scale - 6;
					y = connector.Start.Y * scale - 6;

					return new[] { new AdornerPlacementValue(AdornerPlacementDimension.Left, x), new AdornerPlacementValue(AdornerPlacementDimension.Top, y), };
				}
				return AdornerPlacementValue.Empty;
			}

			#region Documentation Tags
			// <summary index="3" Group = "Flows">
			// Implements GetSizeTerms. </summary>
			#endregion Documentation Tags
			public AdornerPlacementValue[] GetSizeTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
			{
				return new[] { new AdornerPlacementValue(AdornerPlacementDimension.Width, 12 / scale), new AdornerPlacementValue(AdornerPlacementDimension.Height, 12 / scale), };
			}
		}
		/// <summary>
		/// Places the middle marker at the midpoint between the two endpoints, shifted by MiddleX
		/// and MiddleY. Each endpoint is the center of the attached Source or Target element when
		/// there is one, and otherwise the connector's Start or End.
		/// </summary>
		private class ConnectorMiddleCenterPlacement : IAdornerPlacement
		{

			#region Documentation Tags
			// <summary index="11" Group = "Flows">
			// Gets the top adorner position factor. </summary>
			#endregion Documentation Tags
			public double Factor
			{
				get { return 0; }
			}

			#region Documentation Tags
			// <summary index="12" Group = "Flows">
			// Gets the top adorner position offset. </summary>
			#endregion Documentation Tags
			public double Offset
			{
				get { return 0; }
			}


			public AdornerPlacementValue[] GetPositionTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
			{
				var connector = adornedElement as FlowConnector;
				if (connector != null)
				{
					Point initial;
					if (!connector.Source.IsEmpty)
					{
						initial = connector.Source.GetCenterPosition();
					}
					else
					{
						initial = connector.Start;
					}

					Point final;
					if (!connector.Target.IsEmpty)
					{
						final = connector.Target.GetCenterPosition();
					}
					else
					{
						final = connector.End;
					}
					// Example: initial (0, 0) and final (100, 40) give a midpoint of (50, 20).
					// With MiddleX 10, MiddleY -5 and scale 1, the marker's Left is 54 and its Top
					// is 9.
					double x = (initial.X + final.X) / 2;
					double y = (initial.Y + final.Y) / 2;


					double xx = (x + connector.MiddleX) * scale - 6;
					double yy = (y + connector.MiddleY) * scale - 6;

					return new[] { new AdornerPlacementValue(AdornerPlacementDimension.Left, xx), new AdornerPlacementValue(AdornerPlacementDimension.Top, yy), };
				}
				return AdornerPlacementValue.Empty;
			}

			#region Documentation Tags
			// <summary index="3" Group = "Flows">
			// Implements GetSizeTerms. </summary>
			#endregion Documentation Tags
			public AdornerPlacementValue[] GetSizeTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
			{
				return new[] { new AdornerPlacementValue(AdornerPlacementDimension.Width, 12 / scale), new AdornerPlacementValue(AdornerPlacementDimension.Height, 12 / scale), };
			}
		}
	}
}
