/*
 * Provides the pooled toolbar adorner for a connector, placed at the midpoint between the
 * connector's Start and End. Each adorner is created by CreatePooledAdorner and given one shared
 * static placement collection and stretch in both directions.
 */
using Infragistics.Designers.Tools;

namespace Infragistics.Prototypes.Documents.Flows.Adorners
{
	using System.Windows;
	using System.Windows.Controls;
	using Infragistics.Prototypes.Documents.Adorners;
	using Infragistics.Prototypes.Documents.Flows.Services;
	using Infragistics.Prototypes.Documents.Flows.Tasks;
	using Infragistics.Designers.Features;
	using Infragistics.Designers;
	using Infragistics.Prototypes.Documents.Flows.Controls;
	using Infragistics.Models.Data;
	using Infragistics.Prototypes.Model.Flows;
	using Point = System.Windows.Point;

	#region Documentation Tags
	// <summary index="6" Group = "Flows">
	// Provides the toolbar adorner shown at the middle of a selected connector. Adorner is floater, and pooled. </summary>
	#endregion Documentation Tags
	[UsesItemPolicy(typeof(Infragistics.Prototypes.Documents.Policies.SingleSelectionPolicy))]
	public class ConnectorToolbarAdornerProvider : ReusableAdornerProvider<ConnectorToolbarAdorner>
	{
		private static AdornerPlacementCollection GetPlacement()
		{
			var collection = new AdornerPlacementCollection();
			collection.Add(new ConnectorCenterPlacement());
			return collection;
		}

		#region Documentation Tags
		// <summary index="8" Group = "Flows">
		// Provides FloaterAdorner's defined placement. </summary>
		#endregion Documentation Tags
		static readonly AdornerPlacementCollection _Placement = GetPlacement();
		#region Documentation Tags
		// <summary index="7" Group = "Flows">
		// Constructor. </summary>
		// <param name="services" index="0" >DesignerServices.</param>
		#endregion Documentation Tags
		public ConnectorToolbarAdornerProvider(DesignerServices services)
			: base(services)
		{
		}

		#region Documentation Tags
		// <summary index="9" Group = "Flows">
		// Creates a new adorner. </summary>
		#endregion Documentation Tags
		#region Overrides
		protected override ConnectorToolbarAdorner CreatePooledAdorner()
		{
			// Both directions use Stretch, while the placement supplies no size terms, so size is
			// left to the stretch setting and the adorner's own layout.
			ConnectorToolbarAdorner adorner = new ConnectorToolbarAdorner(this);

			adorner.SetPlacements(_Placement);
			adorner.SetHorizontalStretch(AdornerStretch.Stretch);
			adorner.SetVerticalStretch(AdornerStretch.Stretch);

			return adorner;
		}

		#endregion Overrides



		#region ConnectorCenterPlacement class
		/// <summary>
		/// Unlike the point placements, this class ignores any attached Source or Target elements
		/// and the MiddleX and MiddleY offsets, and applies no centering offset. For example, Start
		/// (0, 0) and End (200, 100) at scale 1.5 give Left 150 and Top 75.
		/// </summary>
		private class ConnectorCenterPlacement : IAdornerPlacement
		{

			public double Factor
			{
				get { return 0; }
			}


			public double Offset
			{
				get { return 0; }
			}

			public AdornerPlacementValue[] GetPositionTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
			{
				var connector = adornedElement as FlowConnector;
				if (connector != null)
				{

					double x = (connector.Start.X + connector.End.X) / 2 * scale;
					double y = (connector.Start.Y + connector.End.Y) / 2 * scale;

					return new[] { new AdornerPlacementValue(AdornerPlacementDimension.Left, x), new AdornerPlacementValue(AdornerPlacementDimension.Top, y), };
				}
				return AdornerPlacementValue.Empty;
			}

			public AdornerPlacementValue[] GetSizeTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
			{
				// No width or height terms are produced for any element.
				return AdornerPlacementValue.Empty;
			}
		}
		#endregion ConnectorCenterPlacement
	}
}
