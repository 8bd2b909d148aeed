using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using System.Windows.Media;



namespace Infragistics.Prototypes.Model.Views.Controls
{
	[GeneratedCode( "Infragistics.Models.Data.Language", "1.0.0.0" )]
	public class ProgressBar : Control
	{
		public static readonly DataType DataTypeInstance;
		
		public static readonly DataProperty ForegroundProperty;
		public static readonly DataProperty BackgroundProperty;
		public static readonly DataProperty IsIndeterminateProperty;

		public static readonly DataProperty ValueProperty;

		private Color _foreground;
		private Color _background;
		private Boolean _isIndeterminate;

		private Double _value;



		[SuppressMessage( "Microsoft.Performance", "CA1803:AvoidCostlyCallsWherePossible" )]
		protected static void LoadDefault( DataObject obj )
		{
			((ProgressBar)obj).Value	 = 50.0D;
		}



		protected virtual Color GetDefaultBackground()
		{
			return Color.FromArgb( (Byte)255, (Byte)218, (Byte)218, (Byte)218 );
		}

		static ProgressBar()
		{
			DataTypeInstance = new DataType( "Infragistics.Prototypes.Model.Views.Controls", "ProgressBar", DataTypeKind.CompositeType, typeof( ProgressBar ), typeof( Control ), null, (t) => { return new ProgressBar(); }, LoadTypeMembers );

			ForegroundProperty	= (DataProperty)DataProperty.Create	( DataTypeInstance, "Foreground", ColorDataType.Instance, Color.FromArgb( (Byte)255, (Byte)133, (Byte)133, (Byte)133 ), DataPropertyFlags.None );
			BackgroundProperty	= (DataProperty)DataProperty.Create	( DataTypeInstance, "Background", ColorDataType.Instance, (ProgressBar obj)=>{ return GetDefaultBackgroundFor(obj); }, DataPropertyFlags.None );
			IsIndeterminateProperty = DataProperty.Create	( DataTypeInstance, "IsIndeterminate", typeof(Boolean), false, DataPropertyFlags.None );

			ValueProperty	= DataProperty.Create	( DataTypeInstance, "Value", typeof(Double), 0.0D, DataPropertyFlags.None );


			DataTypeInstance.SetMetadataCapacity( 1 );
			ControlDesignMetadata designMetadata = new ControlDesignMetadata
			{
				Width		= 150.0D,
				Height		= 12.0D,
				Index		= 16,
				Category	= ControlCategory.ListsPickers,
			};
			designMetadata.SearchTerms.Capacity = 3;
			designMetadata.SearchTerms.Add( "Indicator" );
			designMetadata.SearchTerms.Add( "Range" );
			designMetadata.SearchTerms.Add( "Bar" );
			designMetadata.ControlName	= "Progress";
			designMetadata.LoadDefault	= LoadDefault;
			DataTypeInstance.AddMetadata		( designMetadata );
			ForegroundProperty.SetMetadataCapacity( 1 );
			ForegroundProperty.AddMetadata( new PropertyDesignMetadata
			{
				Description = SR.ProgressColor,
			} );
			IsIndeterminateProperty.SetMetadataCapacity( 1 );
			IsIndeterminateProperty.AddMetadata( new PropertyDesignMetadata
			{
				Description = SR.ProgressType,
			} );
			ValueProperty.SetMetadataCapacity( 1 );
			ValueProperty.AddMetadata( new PropertyDesignMetadata
			{
				Description = SR.ProgressAmount,
			} );
			
		}

		public ProgressBar()
		{
			this.Initialize();
		}

		[SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity" )]
		private static void LoadTypeMembers( DataType type, DataCollection<DataMember> collection )
		{
			collection.Capacity = 4;
			collection.Add( ForegroundProperty );
			collection.Add( BackgroundProperty );
			collection.Add( IsIndeterminateProperty );
			collection.Add( ValueProperty );

		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues( IDataPropertyWriter writer )
		{
			
			writer.WriteObject( ForegroundProperty, _foreground );
			writer.WriteObject( BackgroundProperty, _background );
			writer.WriteBool( IsIndeterminateProperty, _isIndeterminate );

			writer.WriteDouble( ValueProperty, _value );


			base.WriteValues( writer );
		}

		protected override Object GetValue( DataProperty prop, Boolean createDefaultInstance )
		{
			switch ( prop.Name.Length )
			{
				case 5 :
					if ( prop == ValueProperty ) return Value;
					break;
				case 10 : 
					if ( prop == ForegroundProperty ) return Foreground;
					if ( prop == BackgroundProperty ) return Background;
					break;
				case 15 :
					if ( prop == IsIndeterminateProperty ) return IsIndeterminate;
					break;
			}

			return base.GetValue( prop, createDefaultInstance );
		}

		protected override void SetValue( DataProperty prop, Object value )
		{
			switch ( prop.Name.Length )
			{
				case 5 :
					if ( prop == ValueProperty ) { this.Value = (Double)value; return; }
					break;
				case 10 : 
					if ( prop == ForegroundProperty ) { this.Foreground = (Color)value; return; }
					if ( prop == BackgroundProperty ) { this.Background = (Color)value; return; }
					break;
				case 15 :
					if ( prop == IsIndeterminateProperty ) { this.IsIndeterminate = (Boolean)value; return; }
					break;
			}

			base.SetValue( prop, value );
		}





		


		private static Color GetDefaultBackgroundFor( ProgressBar obj )
		{
			return obj.GetDefaultBackground();
		}

		private void Initialize()
		{
			this.Foreground = Color.FromArgb( (Byte)255, (Byte)133, (Byte)133, (Byte)133 );
			this.Background = this.GetDefaultBackground();
		}

		[SuppressMessage( "Microsoft.MSInternal", "CA908:AvoidTypesThatRequireJitCompilationInPrecompiledAssemblies" )]
		public Color Foreground
		{
			get
			{
				
				return _foreground;
			}
			set
			{
				if ( _foreground != value )
				{
					DataObjectImpl.SetValue<Color>(this,  ForegroundProperty, value, null, ref _foreground );
				}
			}
		}

		[SuppressMessage( "Microsoft.MSInternal", "CA908:AvoidTypesThatRequireJitCompilationInPrecompiledAssemblies" )]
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

		[SuppressMessage( "Microsoft.MSInternal", "CA908:AvoidTypesThatRequireJitCompilationInPrecompiledAssemblies" )]
		public Boolean IsIndeterminate
		{
			get
			{
				
				return _isIndeterminate;
			}
			set
			{
				if ( _isIndeterminate != value )
				{
					DataObjectImpl.SetValue<Boolean>(this,  IsIndeterminateProperty, value, null, ref _isIndeterminate );
				}
			}
		}


		[SuppressMessage( "Microsoft.MSInternal", "CA908:AvoidTypesThatRequireJitCompilationInPrecompiledAssemblies" )]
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
	}
}
