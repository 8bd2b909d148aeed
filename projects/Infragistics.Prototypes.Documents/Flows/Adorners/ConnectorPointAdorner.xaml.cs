using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using System.Windows.Controls;
namespace Infragistics.Prototypes.Documents.Flows.Adorners
{
	using DataObject = Infragistics.Models.Data.DataObject;
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using Infragistics.Prototypes.Documents.Adorners;
	using Infragistics.Prototypes.Documents.Flows.Services;
	using Infragistics.Prototypes.Documents.Flows.Tasks;
	using Infragistics.Models.Data;
	using Point = System.Windows.Point;
	using SelectionChangedEventArgs = Infragistics.Designers.Services.SelectionChangedEventArgs;
	using Infragistics.Prototypes.Model.Flows;
	using System.Linq;
	#region Documentation Tags
	// <summary index="4" Group = "Flows">
	// Adorner marking the source, middle or target point of a connector. </summary>
	#endregion Documentation Tags
	public partial class ConnectorPointAdorner : PlacementBasedUserControlAdorner
	{
		/// <summary>
		/// Fixed at construction because the provider keeps one pool per kind and returns each
		/// adorner to its pool by this value.
		/// </summary>
		private readonly ConnectorAdornerType _type;
		#region Documentation Tags
		// <summary index="5" Group = "Flows">
		// Constructor. </summary>
		// <param name="provider" index="0" >Adorner provider.</param>
		// <param name="isSource" index="1" >if true the adorner is used for the connector Source control. Otherwise, it is applied to the connector Target control.</param>
		// <param name="type" index="2" >A ConnectorAdornerType, which provides additional information about the part of the connector which the adorner is applied to.</param>
		#endregion Documentation Tags
		public ConnectorPointAdorner(IReusableAdornerProvider provider, bool isSource, ConnectorAdornerType type)
			: base(provider, false)
		{
			// The provider also passes true here for the middle handle, so only Type tells the
			// middle handle apart from the source handle.
			this.IsSource = isSource;
			this._type = type;

			this.InitializeComponent();
		}

		/// <summary>
		/// Gets if the adorner is placed on the connector Source end.
		/// </summary>
		public bool IsSource
		{
			get;
			private set;
		}
		public ConnectorAdornerType Type
		{
			get
			{
				return _type;
			}

		}
		#region Documentation Tags
		// <summary index="6" Group = "Flows">
		// Configures the adorner for a particular elements. Called each time the adorner is reused for other elements. </summary>
		// <param name="adornedModel" index="0" >The data model which the adorner is applied to.</param>
		// <param name="adornedVisual" index="1" >The visual element which the adorner is applied to.</param>
		#endregion Documentation Tags
		public override void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
		{
			// Configure runs each time a pooled adorner is reused. Unhook from the previous
			// connector before base replaces AdornedVisual, or that connector's updates would keep
			// moving this adorner. The adorned visual must be a FlowConnector.
			if (this.AdornedVisual != null)
			{
				((FlowConnector)this.AdornedVisual).ConnectorUpdated -= new EventHandler<EventArgs>(this.OnConnectorUpdated);
			}


			// Reconfigure adorner.
			base.Configure(adornedModel, adornedVisual);


			((FlowConnector)this.AdornedVisual).ConnectorUpdated += new EventHandler<EventArgs>(this.OnConnectorUpdated);

			// First listen to selection changes
			this.Services.SelectionServices.SelectionChanged += new EventHandler<SelectionChangedEventArgs>(this.OnSelectionChanged);

			// ... and then get initial value
			this._multipleSelection = this.Services.SelectionServices.Selection.Count > 1 || this.Services.SelectionServices.Selection.OfType<Step>().Any();
			// Hidden when more than one item is selected, or when any Step is selected, even a
			// single one.
			this.LayoutRoot.Visibility = this._multipleSelection ? Visibility.Collapsed : Visibility.Visible;
		}
		protected override void OnAdornerDisposed()
		{
			base.OnAdornerDisposed();
			if (this.AdornedVisual != null)
			{
				((FlowConnector)this.AdornedVisual).ConnectorUpdated -= new EventHandler<EventArgs>(this.OnConnectorUpdated);
			}

			this.Services.SelectionServices.SelectionChanged -= new EventHandler<SelectionChangedEventArgs>(this.OnSelectionChanged);

		}
		private bool _multipleSelection;
		private void OnSelectionChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
		{
			bool newValue = this.Services.SelectionServices.Selection.Count > 1 || this.Services.SelectionServices.Selection.OfType<Step>().Any();
			// Visibility is reset only when the state actually changes.
			if (newValue == this._multipleSelection)
				return;

			this._multipleSelection = newValue;
			this.LayoutRoot.Visibility = this._multipleSelection ? Visibility.Collapsed : Visibility.Visible;
		}

		/// <summary>
		/// Raised when the connector's geometry changes. Recomputing the placement keeps the handle
		/// on its point.
		/// </summary>
		private void OnConnectorUpdated(object sender, EventArgs args)
		{
			// Update the position of the connector point adorner
			this.UpdateRelativeProperties(this.AdornedModel, this.AdornedVisual);
		}

		/// <summary>
		/// Source, Middle and Target map to the three drag handles the provider creates.
		/// </summary>
		public enum ConnectorAdornerType
		{
			Source = 0,
			Middle = 1,
			Target = 2,
		}
	}
}
