/*
 * Holds the layer identity type and the event data for a rendered view. LayerIdentifier overrides
 * neither Equals nor ==, so LayerManager's lookups, which compare identifiers with ==, match by
 * reference. The static instances, and any identifier a layer returns, must therefore be the same
 * object wherever they are used. Two identifiers with the same Name are still different layers.
 */
using System;
using System.Windows;

namespace Infragistics.Designers.Layers
{
	public sealed class LayerIdentifier
	{
		#region Static

		private const string DefaultLayerName = "Unnamed Layer";

		public static readonly LayerIdentifier ModelViewLayer = new LayerIdentifier("Model View Layer");
		public static readonly LayerIdentifier AdornerLayer = new LayerIdentifier("Adorners Layer");
		public static readonly LayerIdentifier ContextWindowLayer = new LayerIdentifier("ContextWindow Layer");
		public static readonly LayerIdentifier GeneralDrawLayer = new LayerIdentifier("GeneralDraw Layer");
		
		#endregion //Static

		#region Construction
		/// <summary>
		/// An identifier created without a name gets this text, but it is still distinct from every
		/// other identifier.
		/// </summary>
		public LayerIdentifier()
		{
			this.Name = DefaultLayerName;
		}

		public LayerIdentifier(string name)
		{
			this.Name = name;
		}
		#endregion //Construction

		#region Properties

		public string Name
		{
			get;
			private set;
		}
		#endregion //Properties

		#region Methods
		public override string ToString()
		{
			return this.Name;
		}

		#endregion //Methods
	}

	public class RenderedViewEventArgs : EventArgs
	{
		private readonly UIElement _uiElement;
		private readonly Infragistics.Models.Data.DataObject _obj;

		public RenderedViewEventArgs(UIElement uiElement, Infragistics.Models.Data.DataObject obj)
		{
			this._uiElement = uiElement;
			this._obj = obj;
		}

		#region Properties

		public UIElement UIElement
		{
			get
			{
				return this._uiElement;
			}
		}

		public Infragistics.Models.Data.DataObject DataObject
		{
			get
			{
				return this._obj;
			}
		}
		#endregion //Properties
	}
}
