using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using System.Windows.Media;



namespace Infragistics.Prototypes.Model.Views.Controls
{
	[GeneratedCode( "Infragistics.Models.Data.Language", "1.0.0.0" )]
	public class Slider : Control
	{
		public static readonly DataType DataTypeInstance;
		
		
		public static readonly DataProperty BackgroundProperty;
		public static readonly DataProperty MaxValueProperty;
		public static readonly DataProperty MinValueProperty;
		public static readonly DataProperty ValueProperty;
		public static readonly DataProperty TrackBackgroundProperty;
		public static readonly DataProperty ThumbBackgroundProperty;

		private Color _background;
		private Double _maxValue;
		private Double _minValue;
		private Double _value;
		private Color _trackBackground;
		private Color _thumbBackground;






		protected virtual Color GetDefaultTrackBackground()
		{
			return Color.FromArgb( (Byte)255, (Byte)215, (Byte)215, (Byte)215 );
		}
		protected virtual Color GetDefaultThumbBackground()
		{
			return Color.FromArgb( (Byte)255, (Byte)133, (Byte)133, (Byte)133 );
		}

		static Slider()
		{
			DataTypeInstance = new DataType( "Infragistics.Prototypes.Model.Views.Controls", "Slider", DataTypeKind.CompositeType, typeof( Slider ), typeof( Control ), null, (t) => { return new Slider(); }, LoadTypeMembers );

			BackgroundProperty	= DataProperty.Create	( DataTypeInstance, "Background"		, ColorDataType.Instance	, Colors.Transparent	, DataPropertyFlags.None );
			MaxValueProperty	= DataProperty.Create	( DataTypeInstance, "MaxValue"			, typeof(Double)			, 100.0D				, DataPropertyFlags.None );
			MinValueProperty	= DataProperty.Create	( DataTypeInstance, "MinValue"			, typeof(Double)			, 0.0D					, DataPropertyFlags.None );
			ValueProperty		= DataProperty.Create	( DataTypeInstance, "Value"				, typeof(Double)			, 50.0D					, DataPropertyFlags.None );
			TrackBackgroundProperty	= (DataProperty)DataProperty.Create( DataTypeInstance, "TrackBackground"	, ColorDataType.Instance, (Slider obj) => { return GetDefaultTrackBackgroundFor(obj); }	, DataPropertyFlags.None );
			ThumbBackgroundProperty	= (DataProperty)DataProperty.Create( DataTypeInstance, "ThumbBackground"	, ColorDataType.Instance, (Slider obj) => { return GetDefaultThumbBackgroundFor(obj); }	, DataPropertyFlags.None );



			DataTypeInstance.SetMetadataCapacity( 1 );
			ControlDesignMetadata designMetadata = new ControlDesignMetadata
			{
				Width		= 100.0D,
				Height		= double.NaN,
				Index		= 15,
				Category	= ControlCategory.ListsPickers,
				ResizeDirection = ResizeDirections.Both,
			};
			designMetadata.SearchTerms.Capacity = 2;
			designMetadata.SearchTerms.Add( "Range" );
			designMetadata.SearchTerms.Add( "Bar" );
			DataTypeInstance.AddMetadata( designMetadata );
			ValueProperty.SetMetadataCapacity( 1 );
			ValueProperty.AddMetadata( new PropertyDesignMetadata
			{
				Description = SR.ThumbPosition,
			} );
			TrackBackgroundProperty.SetMetadataCapacity( 1 );
			TrackBackgroundProperty.AddMetadata( new PropertyDesignMetadata
			{
				Description = SR.TrackBackground,
			} );
			ThumbBackgroundProperty.SetMetadataCapacity( 1 );
			ThumbBackgroundProperty.AddMetadata( new PropertyDesignMetadata
			{
				Description = SR.ThumbBackground,
			} );
			
		}

		public Slider()
		{
			this.Initialize();
		}
		private static void LoadTypeMembers( DataType type, DataCollection<DataMember> collection )
		{
			collection.Capacity = 6;
			collection.Add( BackgroundProperty );
			collection.Add( MaxValueProperty );
			collection.Add( MinValueProperty );
			collection.Add( ValueProperty );
			collection.Add( TrackBackgroundProperty );
			collection.Add( ThumbBackgroundProperty );

		}
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		protected override void WriteValues( IDataPropertyWriter writer )
		{
			writer.WriteObject( BackgroundProperty, _background );
			writer.WriteDouble( MaxValueProperty, _maxValue );
			writer.WriteDouble( MinValueProperty, _minValue );
			writer.WriteDouble( ValueProperty, _value );
			writer.WriteObject( TrackBackgroundProperty, _trackBackground );
			writer.WriteObject( ThumbBackgroundProperty, _thumbBackground );

			base.WriteValues( writer );
		}
		protected override Object GetValue( DataProperty prop, Boolean createDefaultInstance )
		{
			switch( prop.Name.Length )
			{
				case 5:
					if( prop == ValueProperty ) return this.Value;
					break;
				case 8:
					if( prop == MaxValueProperty ) return this.MaxValue;
					if( prop == MinValueProperty ) return this.MinValue;
					break;
				case 10:
					if( prop == BackgroundProperty ) return this.Background;
					break;
				case 15:
					if( prop == TrackBackgroundProperty ) return this.TrackBackground;
					if( prop == ThumbBackgroundProperty ) return this.ThumbBackground;
					break;
			}
			return base.GetValue( prop, createDefaultInstance );
		}
		protected override void SetValue( DataProperty prop, Object value )
		{
			switch( prop.Name.Length )
			{
				case 5:
					if( prop == ValueProperty ) { this.Value = (Double)value; return; }
					break;
				case 8:
					if( prop == MaxValueProperty ) { this.MaxValue = (Double)value; return; }
					if( prop == MinValueProperty ) { this.MinValue = (Double)value; return; }
					break;
				case 10:
					if( prop == BackgroundProperty ) { this.Background = (Color)value; return; }
					break;
				case 15:
					if( prop == TrackBackgroundProperty ) { this.TrackBackground = (Color)value; return; }
					if( prop == ThumbBackgroundProperty ) { this.ThumbBackground = (Color)value; return; }
					break;
			}
			base.SetValue( prop, value );
		}

		private static Color GetDefaultTrackBackgroundFor( Slider obj )
		{
			return obj.GetDefaultTrackBackground();
		}
		private static Color GetDefaultThumbBackgroundFor( Slider obj )
		{
			return obj.GetDefaultThumbBackground();
		}

		private void Initialize()
		{
			this.Background = Colors.Transparent;
			this.MaxValue = 100.0D;
			this.MinValue = 0.0D;
			this.Value = 50.0D;
			this.TrackBackground = this.GetDefaultTrackBackground();
			this.ThumbBackground = this.GetDefaultThumbBackground();
		}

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
					DataObjectImpl.SetValue<Color>(this,  BackgroundProperty, value, null, ref _background );
				}
			}
		}
		public Double MaxValue
		{
			get
			{
				return _maxValue;
			}
			set
			{
				if ( _maxValue != value )
				{
					DataObjectImpl.SetValue<Double>(this,  MaxValueProperty, value, null, ref _maxValue );
				}
			}
		}
		public Double MinValue
		{
			get
			{
				return _minValue;
			}
			set
			{
				if ( _minValue != value )
				{
					DataObjectImpl.SetValue<Double>(this,  MinValueProperty, value, null, ref _minValue );
				}
			}
		}
		public Double Value
		{
			get
			{
				return _value;
			}
			set
			{
				if ( _value != value )
				{
					DataObjectImpl.SetValue<Double>(this,  ValueProperty, value, null, ref _value );
				}
			}
		}
		public Color TrackBackground
		{
			get
			{
				return _trackBackground;
			}
			set
			{
				if ( _trackBackground != value )
				{
					DataObjectImpl.SetValue<Color>(this,  TrackBackgroundProperty, value, null, ref _trackBackground );
				}
			}
		}
		public Color ThumbBackground
		{
			get
			{
				return _thumbBackground;
			}
			set
			{
				if ( _thumbBackground != value )
				{
					DataObjectImpl.SetValue<Color>(this,  ThumbBackgroundProperty, value, null, ref _thumbBackground );
				}
			}
		}
	}
}
