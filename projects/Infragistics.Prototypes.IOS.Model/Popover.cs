/*
 * Defines the base iOS popover model, a control that wraps a single Container holding its child
 * controls and adds background, arrow position, arrow placement and gradient settings. The static
 * constructor registers the data type, five data properties and design metadata, and the member
 * loader lists the five properties. Each instance builds its own clipping Container in Initialize.
 * The public Add, Remove, Contains, Clear and Count members and the explicit IContainer
 * implementation all forward to that Content, so callers treat the popover itself as the
 * container. Value access and serialization go through the CLR setters via GetValue, SetValue and
 * WriteValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// A popover is a temporary view that appears above all other content on the screen. It is shown when the user taps an element and dismissed when
	/// the user taps elsewhere on the screen.
	/// </summary>
	public class Popover : Control, IContainer
	{
		#region Fields
		public static readonly DataType DataTypeInstance;
		public static readonly DataProperty BackgroundProperty;
		public static readonly DataProperty ArrowPositionProperty;
		public static readonly DataProperty ArrowPlacementProperty;
		public static readonly DataProperty ContentProperty;
		public static readonly DataProperty GradientTypeProperty;

		/// <summary>
		/// Backing fields for the five data properties; each setter writes its field only through
		/// DataObjectImpl, after an inequality check.
		/// </summary>
		private Color _background;
		private double _arrowPosition;
		private PopoverArrowPlacement _arrowPlacement;
		private Container _content;
		private GradientType _gradientType;
		#endregion // Fields

		#region Contructors
		static Popover()
		{
			DataTypeInstance = new DataType( "Infragistics.Prototypes.IOS.Model", "Popover", DataTypeKind.Object, typeof( Popover ), typeof( Control ), null, t => new Popover(), LoadTypeMembers, null );
			// The Background default is computed per object: the lambda calls the virtual
			// GetDefaultBackground on the given Popover, so a subclass override changes the
			// default for its own instances.
			BackgroundProperty = DataProperty.Create<Popover, Color>( DataTypeInstance, "Background", ColorDataType.Instance, obj => GetDefaultBackgroundFor( obj ), DataPropertyFlags.None );
			ArrowPositionProperty = DataProperty.Create( DataTypeInstance, "ArrowPosition", typeof( double ), 50d, DataPropertyFlags.None );
			ArrowPlacementProperty = DataProperty.Create( DataTypeInstance, "ArrowPlacement", PopoverArrowPlacementDataType.Instance, PopoverArrowPlacement.Top, DataPropertyFlags.None );
			// This default Container is created once, when the type is registered, not per
			// instance; Initialize gives every Popover its own separate Container with the same
			// ClipToContainer setting.
			ContentProperty = DataProperty.Create( DataTypeInstance, "Content", typeof( Container ), CreateContentPropertyDefaultValue(), DataPropertyFlags.None );
			GradientTypeProperty = DataProperty.Create( DataTypeInstance, "GradientType", GradientTypeDataType.Instance, GradientType.Smooth, DataPropertyFlags.None );

			DataObjectImpl.SetMetadataCapacity( DataTypeInstance, 1 );
			ControlDesignMetadata metadata = new ControlDesignMetadata();
			// The design size starts at 322 by 300, can be resized in all directions, and cannot
			// shrink below 70 by 50.
			metadata.Width = 322d;
			metadata.Height = 300d;
			metadata.MinWidth = 70;
			metadata.MinHeight = 50;
			metadata.Category = ControlCategory.Base;
			metadata.ResizeDirection = ResizeDirections.All;
			metadata.Index = 4;
			DataCollection<string> searchTerms = metadata.SearchTerms;
			searchTerms.Capacity = 3;
			searchTerms.Add( "View" );
			searchTerms.Add( "Container" );
			searchTerms.Add( "Menu" );
			metadata.ControlName = SR.Popover;
			metadata.ImageResource = "IOSPopoverImage";
			DataObjectImpl.AddMetadata( DataTypeInstance, metadata );

			// Only ArrowPosition, ArrowPlacement and GradientType get property metadata;
			// Background and Content get none here.
			DataObjectImpl.SetMetadataCapacity( ArrowPositionProperty, 1 );
			PropertyDesignMetadata arrowPositionMetadata = new PropertyDesignMetadata();
			arrowPositionMetadata.Description = SR.ArrowPosition;
			DataObjectImpl.AddMetadata( ArrowPositionProperty, arrowPositionMetadata );

			DataObjectImpl.SetMetadataCapacity( ArrowPlacementProperty, 1 );
			PropertyDesignMetadata arrowPlacementMetadata = new PropertyDesignMetadata();
			// ArrowPlacement uses a callback instead of a fixed Description, so the text can
			// depend on the value being set; see GetSetDescription.
			arrowPlacementMetadata.SetDescription = GetSetDescription;
			DataObjectImpl.AddMetadata( ArrowPlacementProperty, arrowPlacementMetadata );

			DataObjectImpl.SetMetadataCapacity( GradientTypeProperty, 1 );
			PropertyDesignMetadata gradientTypeMetadata = new PropertyDesignMetadata();
			gradientTypeMetadata.Description = SR.Gradient;
			DataObjectImpl.AddMetadata( GradientTypeProperty, gradientTypeMetadata );
		}

		public Popover()
		{
			Initialize();
		}
		#endregion // Constructors

		#region Properties

		#region Public Properties

		#region ArrowPosition
		public double ArrowPosition
		{
			get
			{
				return _arrowPosition;
			}
			set
			{
				if ( _arrowPosition != value )
				{
					DataObjectImpl.SetValue( this, ArrowPositionProperty, value, null, ref _arrowPosition );
				}
			}
		}
		#endregion // ArrowPosition

		#region Background
		public Color Background
		{
			get
			{
				return _background;
			}
			set
			{
				if ( _background != value )
				{
					DataObjectImpl.SetValue( this, BackgroundProperty, value, null, ref _background );
				}
			}
		}
		#endregion // Background

		#region Content
		public Container Content
		{
			get
			{
				return _content;
			}
			set
			{
				if ( _content != value )
				{
					// The setter accepts null, after which Count, Clear, Add, Remove, Contains and
					// the IContainer members throw NullReferenceException when they dereference
					// Content.
					DataObjectImpl.SetDataObjectValue( this, ContentProperty, value, null, ref _content );
				}
			}
		}
		#endregion // Content

		#region Count
        public int Count
        {
            get
            {
                return Content.Count;
            }
        }
		#endregion // Count

		#region GradientType
		public GradientType GradientType
		{
			get
			{
				return _gradientType;
			}
			set
			{
				if ( _gradientType != value )
				{
					DataObjectImpl.SetValue( this, GradientTypeProperty, value, null, ref _gradientType );
				}
			}
		}
		#endregion // GradientType

		#region ArrowPlacement
		public PopoverArrowPlacement ArrowPlacement
		{
			get
			{
				return _arrowPlacement;
			}
			set
			{
				if ( _arrowPlacement != value )
				{
					DataObjectImpl.SetValue( this, ArrowPlacementProperty, value, null, ref _arrowPlacement );
				}
			}
		}
		#endregion // ArrowPlacement

		#endregion // Public Properties

		#endregion // Properties

		#region Methods

		#region Public Methods

		#region Clear
		/// <summary>
		/// Removes all items from the container.
		/// </summary>
		public void Clear()
		{
			// Empties Content.Children directly, while the Content instance itself stays in place.
			Content.Children.Clear();
		}
		#endregion // Clear

		#region Contains
		/// <summary>
		/// Determines if the container contains a control.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns>True if the container contains the control, otherwise false.</returns>
		public bool Contains( Control control )
		{
			return Content.Contains( control );
		}
		#endregion // Contains

		#region Add
		/// <summary>
		/// Adds a control in the container.
		/// </summary>
		/// <param name="control">The control to add.</param>
		public void Add( Control control )
		{
			Content.Add( control );
		}
		#endregion // Add

		#region Remove
		/// <summary>
		/// Removes a control from the container.
		/// </summary>
		/// <param name="control">The control to remove.</param>
		/// <returns>true if the control is successfully removed; otherwise, false. This method also returns false if the control is not found in the container.</returns>
		public bool Remove( Control control )
		{
			return Content.Remove( control );
		}
		#endregion // Remove

		#region GetDataType
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion // GetDataType

		/// <summary>
		/// These explicit IContainer members present the popover as the owner while Content
		/// supplies the actual child list, so index-based calls act on Content.Children.
		/// </summary>
		Control IContainer.Owner { get { return this; } }
		/// <summary>
		/// Offsets come from the Viewbox helpers evaluated for this popover, not for Content.
		/// </summary>
		double IContainer.OffsetX { get { return Viewbox.GetHorizontalOffset( this ); } }
		double IContainer.OffsetY { get { return Viewbox.GetVerticalOffset( this ); } }
		/// <summary>
		/// Always reports clipping, consistent with the ClipToContainer flag set on each Content
		/// that Initialize creates.
		/// </summary>
		bool IContainer.ClipsChildren { get { return true; } }
		Control IContainer.ControlAt( int index ) { return Content.Children[index]; }

		#region IContainer.Control
		Control IContainer.Control
		{
			get
			{
				return Content;
			}
		}
		#endregion // IContainer.Control

		#region IContainer.Children
		IDataCollection IContainer.Children
		{
			get { return Content.Children; }
		}
		#endregion // IContainer.Children

		#region IContainer.Insert
		/// <summary>
		/// Insert, RemoveAt and IndexOf are handed on through Content's own IContainer
		/// implementation.
		/// </summary>
		void IContainer.Insert( int index, Control control )
		{
			( (IContainer)Content ).Insert( index, control );
		}
		#endregion // IContainer.Insert

		#region IContainer.RemoveAt
		void IContainer.RemoveAt( int index )
		{
			( (IContainer)Content ).RemoveAt( index );
		}
		#endregion // IContainer.RemoveAt

		#region IContainer.IndexOf
		int IContainer.IndexOf( Control control )
		{
			return ( (IContainer)Content ).IndexOf( control );
		}
		#endregion // IContainer.IndexOf

		#endregion // Public Methods

		#region Protected Methods

		#region GetDefaultBackground
		/// <summary>
		/// Gets the default value for <see cref="Background"/>
		/// </summary>
		protected virtual Color GetDefaultBackground()
		{
			// Opaque colour (alpha 255), used both as the registered Background default through
			// GetDefaultBackgroundFor and by Initialize.
			return Color.FromArgb( 255, 0x08, 0x15, 0x30 );
		}
		#endregion // GetDefaultBackground

		#region WriteValues
		protected override void WriteValues( IDataPropertyWriter writer )
		{
			// Writes all five fields before base.WriteValues, in the same order LoadTypeMembers
			// lists them. GradientType goes through WriteEnum with the flags of its data type,
			// while Background and ArrowPlacement use WriteObject.
			writer.WriteObject( BackgroundProperty, _background );
			writer.WriteDouble( ArrowPositionProperty, _arrowPosition );
			writer.WriteObject( ArrowPlacementProperty, _arrowPlacement );
			writer.WriteDataObject( ContentProperty, _content );
			writer.WriteEnum( GradientTypeProperty, _gradientType, GradientTypeDataType.Instance.Flags );
			base.WriteValues( writer );
		}
		#endregion // WriteValues

		#region GetValue
		protected override object GetValue( DataProperty prop, bool createDefaultInstance )
		{
			// Each branch returns the value of the property's getter; properties not owned here
			// fall through to Control.
			if ( prop == ContentProperty )
				return Content;

			if ( prop == BackgroundProperty )
				return Background;

			if ( prop == GradientTypeProperty )
				return this.GradientType;

			if ( prop == ArrowPositionProperty )
				return ArrowPosition;

			if ( prop == ArrowPlacementProperty )
				return ArrowPlacement;

			return base.GetValue( prop, createDefaultInstance );
		}
		#endregion // GetValue

		#region SetValue
		protected override void SetValue( DataProperty prop, object value )
		{
			if ( prop == ContentProperty )
			{
				// The casts are unboxing or reference conversions: a value of the wrong type
				// throws InvalidCastException, null throws for the value-type properties, and a
				// null Content is stored.
				Content = (Container)value;
				return;
			}

			if ( prop == BackgroundProperty )
			{
				Background = (Color)value;
				return;
			}

			if ( prop == GradientTypeProperty )
			{
				this.GradientType = (GradientType)value;
				return;
			}

			if ( prop == ArrowPositionProperty )
			{
				ArrowPosition = (double)value;
				return;
			}

			if ( prop == ArrowPlacementProperty )
			{
				ArrowPlacement = (PopoverArrowPlacement)value;
				return;
			}

			base.SetValue( prop, value );
		}
		#endregion // SetValue

		#endregion // Protected Methods

		#region Private Methods

		#region GetSetDescription
		private static string GetSetDescription( DataProperty property, object value )
		{
			// Returns null for any other property, for a value that is neither a
			// PopoverArrowPlacement nor an int, and for a placement other than Bottom or Top.
			if ( property == ArrowPlacementProperty )
			{
				if ( value is PopoverArrowPlacement || value is int )
				{
					// Both accepted forms go through the same cast before the switch; for example,
					// a value holding PopoverArrowPlacement.Top returns
					// SR.SetPopoverArrowPlacementTop.
					PopoverArrowPlacement placement = (PopoverArrowPlacement)value;

					switch ( placement )
					{
						case PopoverArrowPlacement.Bottom:
							return SR.SetPopoverArrowPlacementBottom;
						case PopoverArrowPlacement.Top:
							return SR.SetPopoverArrowPlacementTop;
					}
				}
			}

			return null;
		}
		#endregion // GetSetDescription

		#region LoadTypeMembers
		private static void LoadTypeMembers( DataType type, DataCollection<DataMember> collection )
		{
			// Capacity 5 matches the five properties added, which go in the same order WriteValues
			// writes them.
			collection.Capacity = 5;
			collection.Add( BackgroundProperty );
			collection.Add( ArrowPositionProperty );
			collection.Add( ArrowPlacementProperty );
			collection.Add( ContentProperty );
			collection.Add( GradientTypeProperty );
		}
		#endregion // LoadTypeMembers

		#region GetDefaultBackgroundFor
		private static Color GetDefaultBackgroundFor( Popover obj )
		{
			// Called by the Background default lambda with the object being defaulted; the virtual
			// call lets subclasses supply their own default.
			return obj.GetDefaultBackground();
		}
		#endregion // GetDefaultBackgroundFor

		#region Initialize
		private void Initialize()
		{
			// Each Popover gets a fresh Container with ClipToContainer set, separate from the
			// registered default instance.
			Container content = new Container();
			content.ClipToContainer = true;

			// GetDefaultBackground is virtual and runs here from the base constructor, so a
			// subclass override executes before the subclass constructor body and must not depend
			// on state that body sets.
			Background = GetDefaultBackground();
			// These values match the registered defaults of 50, Top and Smooth.
			ArrowPosition = 50d;
			ArrowPlacement = PopoverArrowPlacement.Top;
			Content = content;
			this.GradientType = GradientType.Smooth;
		}
		#endregion // Initialize

		#region CreateContentPropertyDefaultValue
		private static Container CreateContentPropertyDefaultValue()
		{
			// Built once in the static constructor as the registered Content default.
			return new Container { ClipToContainer = true };
		}
		#endregion // CreateContentPropertyDefaultValue

		#endregion // Private Methods

		#endregion // Methods
	}
}
