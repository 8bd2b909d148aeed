using Infragistics.Models.Data;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model.Views.Design;
using System;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data.Serialization;
using System.Runtime.CompilerServices;
using Infragistics.Models.Data.Language;
using System.CodeDom.Compiler;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;


namespace Infragistics.Prototypes.IOS.Model
{
    /// <summary>
    /// Defines the <see cref="Header"/> control.
    /// </summary>
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class Header:  global::Infragistics.Prototypes.Model.Views.Controls.Text
    {
        /// <summary>
        /// The type instance.
        /// </summary>
        public readonly static DataType DataTypeInstance;
        
        /// <summary>
        /// A property identifier for the associated <see cref="Text"/> property of the object.
        /// </summary>
        public readonly static DataProperty TextProperty;
        
        /// <summary>
        /// A property identifier for the associated <see cref="Background"/> property of the object.
        /// </summary>
        public readonly static DataProperty BackgroundProperty;
        
        /// <summary>
        /// A property identifier for the associated <see cref="GradientType"/> property of the object.
        /// </summary>
        public readonly static DataProperty GradientTypeProperty;
        
        /// <summary>
        /// A property identifier for the associated <see cref="CornerRadius"/> property of the object.
        /// </summary>
        public readonly static DataProperty CornerRadiusProperty;
        

        /// <summary>
        /// Initializes metadata for the type
        /// </summary>
        static Header()
        {
            Header.DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "Header", DataTypeKind.Class, typeof(Header), typeof(global::Infragistics.Prototypes.Model.Views.Controls.Text),
				createInstance: delegate(DataType type)
                {
                    return new Header();
                },
				loadMembers: Header.LoadTypeMembers
			);
            Header.TextProperty = DataProperty.Create(Header.DataTypeInstance
                                            ,"Text"
                                            ,typeof(string)
                                            ,string.Empty
                                            );
            Header.BackgroundProperty = DataProperty.Create<Header, Color>(Header.DataTypeInstance
                                            ,"Background"
                                            , ColorDataType.Instance
                                            , delegate(Header obj)
                                            {
                                                return Header.GetDefaultBackgroundFor(obj);
                                            }
                                            );
            Header.GradientTypeProperty = DataProperty.Create(Header.DataTypeInstance
                                            ,"GradientType"
                                            , GradientTypeDataType.Instance
                                            , GradientType.Smooth
                                            );
            Header.CornerRadiusProperty = DataProperty.Create(Header.DataTypeInstance
                                            ,"CornerRadius"
                                            , CornerRadiusDataType.Instance
                                            , Header.CreateCornerRadiusPropertyDefaultValue()
                                            );
            #region Metadata
            DataObjectImpl.SetMetadataCapacity(Header.DataTypeInstance, 1);
			DataObjectImpl.AddMetadata(Header.DataTypeInstance, new ThemedControlDesignMetadata
			{
				Height = 45,
				MinHeight = 20,
				Width = 320,
				Index = 0,
				Category = ControlCategory.Content,
				SearchTerms =
					{
						"Section",
						"Title"
					},
				ControlName = SR.Header,
				ImageResource = "IOSHeaderImage",
				TextProperty = Header.TextProperty,
				LoadDefault = Header.LoadDefault,
				PropertyValues =
					{
						new ThemePropertyValue
						{
							Property = Header.BackgroundProperty,
							Value = "Background"
						},
						new ThemePropertyValue
						{
							Property = global::Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty,
							Value = "Foreground"
						}
					},
				HideEnableDisableAllIteractionsAction = true
			});
			DataObjectImpl.SetMetadataCapacity(Header.GradientTypeProperty, 1);
			DataObjectImpl.AddMetadata(Header.GradientTypeProperty, new PropertyDesignMetadata { Description = SR.Gradient });
			DataObjectImpl.SetMetadataCapacity(Header.CornerRadiusProperty, 1);
			DataObjectImpl.AddMetadata(Header.CornerRadiusProperty, new PropertyDesignMetadata { Description = SR.CornerRounding });
			#endregion //Metadata
        }
		
		/// <summary>
        /// Initializes a new instance of the <see cref="Header"/> class.
        /// </summary>
		public Header()
		{
			this.Initialize();
		}

		/// <summary>
        /// Called when the type members need to be loaded.
        /// </summary>
		/// <param name="type">The <see cref="DataType"/> being loaded.</param>
		/// <param name="collection">A collection for the members.</param>
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			// Take advantage of the fact we know exactly how many members there are in this instance
			collection.Capacity = 4;


			// NOTE: Order of these member definitions is important and is related to the serialization ordinal value.
			collection.Add(Header.TextProperty);// Index: 0
			collection.Add(Header.BackgroundProperty);// Index: 1
			collection.Add(Header.GradientTypeProperty);// Index: 2
			collection.Add(Header.CornerRadiusProperty);// Index: 3

		}

        /// <summary> 
		/// When overridden in a derived class, returns the <see cref="DataType"/> which the object is an instance of.
        /// </summary>
        /// <returns>Returns the <see cref="DataType"/> which the object is an instance of</returns>
        public override DataType GetDataType()
        {
            return Header.DataTypeInstance;
        }

		/// <summary>
		/// Writes the current set values for the object.
		/// </summary>
		/// <param name="writer">An <see cref="IDataPropertyWriter"/> which to use for the operation.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
            writer.WriteString(Header.TextProperty, this._text);
            writer.WriteObject(Header.BackgroundProperty, this._background);
            writer.WriteEnum(Header.GradientTypeProperty, this._gradientType, GradientTypeDataType.Instance.Flags);
            writer.WriteObject(Header.CornerRadiusProperty, this._cornerRadius);


			base.WriteValues( writer );
		}

        /// <summary>
        /// When overridden in a derived class, gets the value of a member of this instance which is associated with a given <see cref="DataProperty" />.
        /// </summary>
        /// <param name="prop">The <see cref="DataProperty" /> which is associated with the property whose value to retrieve.</param>
        /// <param name="createDefaultInstance">Indicates whether a default instance should be created if one has not already been associated with the object.</param>
        /// <returns>The value which is associated with the object-<see cref="DataProperty" /> pairing.</returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
       		switch ( prop.Name.Length )
            {
                case 4:
                    if ((object)prop == (object)Header.TextProperty)
                    {
                        return this.Text;
                    }
                break;
                case 10:
                    if ((object)prop == (object)Header.BackgroundProperty)
                    {
                        return this.Background;
                    }
                break;
                case 12:
                    if ((object)prop == (object)Header.GradientTypeProperty)
                    {
                        return this.GradientType;
                    }
                    if ((object)prop == (object)Header.CornerRadiusProperty)
                    {
                        return this.CornerRadius;
                    }
                break;
            }
			return base.GetValue( prop, createDefaultInstance );
		}

        /// <summary>
        /// When overridden in a derived class, sets the value of a member of this instance which is associated with a given <see cref="DataProperty" />.
        /// </summary>
        /// <param name="prop">The <see cref="DataProperty" /> which is associated with the property whose value to set.</param>
        /// <param name="value">The value which to set on the <see cref="DataObject" /> associated with the <see cref="DataProperty" />.</param>
		protected override void SetValue(DataProperty prop, object value)
        {
       		switch ( prop.Name.Length )
            {
                case 4:
                    if ((object)prop == (object)Header.TextProperty)
                    {
                        this.Text = (string)value;
                        return;
                    }
                break;
                case 10:
                    if ((object)prop == (object)Header.BackgroundProperty)
                    {
                        this.Background = (Color)value;
                        return;
                    }
                break;
                case 12:
                    if ((object)prop == (object)Header.GradientTypeProperty)
                    {
                        this.GradientType = (GradientType)value;
                        return;
                    }
                    if ((object)prop == (object)Header.CornerRadiusProperty)
                    {
                        this.CornerRadius = (CornerRadius)value;
                        return;
                    }
                break;
            }
			base.SetValue( prop, value );
		}

        private static Color GetDefaultBackgroundFor(Header obj)
        {
            return obj.GetDefaultBackground();
        }		

		/// <summary>
		/// Called to initialize the associated members.
		/// </summary>
		private void Initialize()
		{
			var initCornerRadius = new System.Windows.CornerRadius(0.0);
            Text = string.Empty;
            Background = this.GetDefaultBackground();
            this.GradientType = GradientType.Smooth;
            CornerRadius = initCornerRadius;
		}

        private static CornerRadius CreateCornerRadiusPropertyDefaultValue()
        {
            var result = new System.Windows.CornerRadius(0);
            return result;
        }
		#region Properties
        #region Text
        
        private string _text;
         
        /// <summary>
        /// Gets or sets the value of the associated <see cref="Text"/> property.
        /// </summary>
        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                if (this._text != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Text");
                    DataObjectImpl.SetValue(this, Header.TextProperty, value, null, ref this._text);
                }
            }
        }
        #endregion //Text

        #region Background
        
        private Color _background;
         
        /// <summary>
        /// Gets or sets the value of the associated <see cref="Background"/> property.
        /// </summary>
        public Color Background
        {
            get
            {
                return this._background;
            }
            set
            {
                if (this._background != value)
                {
                    DataObjectImpl.SetValue(this, Header.BackgroundProperty, value, null, ref this._background);
                }
            }
        }
        #endregion //Background

        #region GradientType
        
        private GradientType _gradientType;
         
        /// <summary>
        /// Gets or sets the value of the associated <see cref="GradientType"/> property.
        /// </summary>
        public GradientType GradientType
        {
            get
            {
                return this._gradientType;
            }
            set
            {
                if (this._gradientType != value)
                {
                    DataObjectImpl.SetValue(this, Header.GradientTypeProperty, value, null, ref this._gradientType);
                }
            }
        }
        #endregion //GradientType

        #region CornerRadius
        
        private CornerRadius _cornerRadius;
         
        /// <summary>
        /// Gets or sets the value of the associated <see cref="CornerRadius"/> property.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get
            {
                return this._cornerRadius;
            }
            set
            {
                if (this._cornerRadius != value)
                {
                    DataObjectImpl.SetValue(this, Header.CornerRadiusProperty, value, null, ref this._cornerRadius);
                }
            }
        }
        #endregion //CornerRadius

        #endregion //Properties
    }
}
