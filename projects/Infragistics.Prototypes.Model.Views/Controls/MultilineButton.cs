#pragma warning disable 108

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls {
[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
public class MultilineButton : Control {

	//------ IMPLEMENT DATA TYPE ------------

	/// <summary>
	/// Singleton Type definition instance for this class. This field holds metadata common to all instances of this class.
	/// </summary>
	/// <value>
	/// The data type include metadata property that describes:
	/// <list type="">
	/// <item> <description>The namespace and name of this type being defined such that an equal instance of this type can be reconstructed at runtime.</description> </item>
	/// <item> <description>The kind of data type being defined (see DataTypeKind)</description> </item>
	/// <item> <description>An function that can construct a default instance of this type that can be customized at runtime.</description> </item>
	/// <item> <description>Member information for all properties and methods publically exposed on instances of this type.</description> </item>
	/// </list>
	/// </value>
	#region DataType
	/// <summary>
	/// Singleton Type definition instance for this class.
	/// </summary>
	public static readonly DataType DataTypeInstance = new DataType(@"Infragistics.Prototypes.Model.Views.Controls", @"MultilineButton", DataTypeKind.CompositeType, typeof(MultilineButton), typeof(Control), 
		null, 
		(DataType t) => { return new MultilineButton(); }, LoadTypeMembers, null);
	#endregion // DataType

	#region LoadDefault

	private static void LoadDefault(DataObject obj)
	{
        MultilineButton target = (MultilineButton)obj;
        target.Title = "Multiline Button";
        target.TitleFontStyle = FontStyle.Bold;

        target.Hint = "Second line of text";
	}
	#endregion // LoadDefault

	#region Type Members
    /// <summary>
    /// The DataProperty instance definition for the Title property that defines metadata for the property such as the types and name of the property.
    /// </summary>
    public static readonly DataProperty TitleProperty = DataProperty.Create(DataTypeInstance, @"Title", typeof(string), string.Empty);

    /// <summary>
    /// The DataProperty instance definition for the TitleForeground property that defines metadata for the property such as the types and name of the property.
    /// </summary>
    public static readonly DataProperty TitleForegroundProperty = DataProperty.Create(DataTypeInstance, @"TitleForeground", ColorDataType.Instance, System.Windows.Media.Color.FromArgb(255,40,40,40));

    /// <summary>
    /// The DataProperty instance definition for the TitleFontSize property that defines metadata for the property such as the types and name of the property.
    /// </summary>
    public static readonly DataProperty TitleFontSizeProperty = DataProperty.Create(DataTypeInstance, @"TitleFontSize", typeof(double),15d);

    /// <summary>
    /// The DataProperty instance definition for the TitleFontFamily property that defines metadata for the property such as the types and name of the property.
    /// </summary>
    public static readonly DataProperty TitleFontFamilyProperty = DataProperty.Create(DataTypeInstance, @"TitleFontFamily", typeof(string),"Open Sans");

    /// <summary>
    /// The DataProperty instance definition for the TitleFontStyle property that defines metadata for the property such as the types and name of the property.
    /// </summary>
    public static readonly DataProperty TitleFontStyleProperty = DataProperty.Create(DataTypeInstance, @"TitleFontStyle", FontStyleDataType.Instance, FontStyle.Normal);

    /// <summary>
    /// The DataProperty instance definition for the Hint property that defines metadata for the property such as the types and name of the property.
    /// </summary>
    public static readonly DataProperty HintProperty = DataProperty.Create(DataTypeInstance, @"Hint", typeof(string), string.Empty);

    /// <summary>
    /// The DataProperty instance definition for the HintForeground property that defines metadata for the property such as the types and name of the property.
    /// </summary>
    public static readonly DataProperty HintForegroundProperty = DataProperty.Create(DataTypeInstance, @"HintForeground", ColorDataType.Instance, System.Windows.Media.Color.FromArgb(255, 40, 40, 40));

    /// <summary>
    /// The DataProperty instance definition for the HintFontSize property that defines metadata for the property such as the types and name of the property.
    /// </summary>
    public static readonly DataProperty HintFontSizeProperty = DataProperty.Create(DataTypeInstance, @"HintFontSize", typeof(double),11d);

    /// <summary>
    /// The DataProperty instance definition for the HintFontFamily property that defines metadata for the property such as the types and name of the property.
    /// </summary>
    public static readonly DataProperty HintFontFamilyProperty = DataProperty.Create(DataTypeInstance, @"HintFontFamily", typeof(string),"Open Sans");

    /// <summary>
    /// The DataProperty instance definition for the HintFontStyle property that defines metadata for the property such as the types and name of the property.
    /// </summary>
    public static readonly DataProperty HintFontStyleProperty = DataProperty.Create(DataTypeInstance, @"HintFontStyle", FontStyleDataType.Instance, FontStyle.Normal);

    /// <summary>
    /// The DataProperty instance definition for the Background property that defines metadata for the property such as the types and name of the property.
    /// </summary>
    public static readonly DataProperty BackgroundProperty = DataProperty.Create(DataTypeInstance, @"Background", ColorDataType.Instance, System.Windows.Media.Color.FromArgb(255, 249, 249, 249));

    /// <summary>
    /// The DataProperty instance definition for the BorderColor property that defines metadata for the property such as the types and name of the property.
    /// </summary>
    public static readonly DataProperty BorderColorProperty = DataProperty.Create(DataTypeInstance, @"BorderColor", ColorDataType.Instance, System.Windows.Media.Color.FromArgb(255,185,185,185));

    /// <summary>
    /// The DataProperty instance definition for the CornerRadius property that defines metadata for the property such as the types and name of the property.
    /// </summary>
    public static readonly DataProperty CornerRadiusProperty = DataProperty.Create(DataTypeInstance, @"CornerRadius", CornerRadiusDataType.Instance, CreateCornerRadiusPropertyDefaultValue());

    /// <summary>
    /// The DataProperty instance definition for the BorderThickness property that defines metadata for the property such as the types and name of the property.
    /// </summary>
    public static readonly DataProperty BorderThicknessProperty = DataProperty.Create(DataTypeInstance, @"BorderThickness", ThicknessDataType.Instance, CreateBorderThicknessPropertyDefaultValue());

	#region LoadTypeMembers

	private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
	{
        collection.Capacity = 14;
		collection.Add(TitleProperty);
		collection.Add(TitleForegroundProperty);
		collection.Add(TitleFontSizeProperty);
		collection.Add(TitleFontFamilyProperty);
		collection.Add(TitleFontStyleProperty);
		collection.Add(HintProperty);
		collection.Add(HintForegroundProperty);
		collection.Add(HintFontSizeProperty);
		collection.Add(HintFontFamilyProperty);
		collection.Add(HintFontStyleProperty);
		collection.Add(BackgroundProperty);
		collection.Add(BorderColorProperty);
        collection.Add(CornerRadiusProperty);
		collection.Add(BorderThicknessProperty);
	}
	#endregion // LoadTypeMembers

	#endregion // Type Members

	#region AddMetadata 
	/// <summary>
	/// Statically constructs the data type instance and initializes it with metadata.
	/// </summary>
	static MultilineButton()
	{
		// Set default metadata
		DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
		ControlDesignMetadata control = new ControlDesignMetadata();
		{
			control.Width = 165;
			control.Height = 70;
			control.Category = ControlCategory.CommonContent;
			control.LoadDefault = LoadDefault;
            control.Index = 17;
			DataCollection<string> searchTerms = control.SearchTerms;
			searchTerms.Capacity = 2;
			searchTerms.Add(@"Button");
			searchTerms.Add(@"Command");
		}
		control.ControlName = SR.MultilineButtonControlName;

        control.TextProperty = MultilineButton.TitleProperty;
		
		DataObjectImpl.AddMetadata(DataTypeInstance, control);
	
		// Metadata definitions for members
		DataObjectImpl.SetMetadataCapacity(TitleForegroundProperty, 1);
		PropertyDesignMetadata TitleForeground = new PropertyDesignMetadata();
		{
			TitleForeground.Description = SR.TitleForeground;
		}
		DataObjectImpl.AddMetadata(TitleForegroundProperty, TitleForeground);

		DataObjectImpl.SetMetadataCapacity(TitleFontSizeProperty, 1);
		PropertyDesignMetadata TitleFontSize = new PropertyDesignMetadata();
		{
			TitleFontSize.Description = SR.TitleSize;
		}
        DataObjectImpl.AddMetadata(TitleFontSizeProperty, TitleFontSize);

        DataObjectImpl.SetMetadataCapacity(TitleFontFamilyProperty, 1);
        PropertyDesignMetadata TitleFontFamily = new PropertyDesignMetadata();
        {
            TitleFontFamily.Description = SR.TitleFont;
        }
        DataObjectImpl.AddMetadata(TitleFontFamilyProperty, TitleFontFamily);

        DataObjectImpl.SetMetadataCapacity(TitleFontStyleProperty, 1);
        PropertyDesignMetadata TitleFontStyle = new PropertyDesignMetadata();
        {
            TitleFontStyle.Description = SR.TitleFormatting;
        }
        DataObjectImpl.AddMetadata(TitleFontStyleProperty, TitleFontStyle);

        DataObjectImpl.SetMetadataCapacity(HintForegroundProperty, 1);
		PropertyDesignMetadata HintForeground = new PropertyDesignMetadata();
		{
			HintForeground.Description = SR.HintForeground;
		}
		DataObjectImpl.AddMetadata(HintForegroundProperty, HintForeground);

		DataObjectImpl.SetMetadataCapacity(HintFontSizeProperty, 1);
		PropertyDesignMetadata HintFontSize = new PropertyDesignMetadata();
		{
			HintFontSize.Description = SR.HintSize;
		}
        DataObjectImpl.AddMetadata(HintFontSizeProperty, HintFontSize);

        DataObjectImpl.SetMetadataCapacity(HintFontFamilyProperty, 1);
        PropertyDesignMetadata HintFontFamily = new PropertyDesignMetadata();
        {
            HintFontFamily.Description = SR.HintFont;
        }
        DataObjectImpl.AddMetadata(HintFontFamilyProperty, HintFontFamily);

        DataObjectImpl.SetMetadataCapacity(HintFontStyleProperty, 1);
        PropertyDesignMetadata HintFontStyle = new PropertyDesignMetadata();
        {
            HintFontStyle.Description = SR.HintFormatting;
        }
        DataObjectImpl.AddMetadata(HintFontStyleProperty, HintFontStyle);

        DataObjectImpl.SetMetadataCapacity(CornerRadiusProperty, 1);
        PropertyDesignMetadata CornerRadiusMeta = new PropertyDesignMetadata();
        {
            CornerRadiusMeta.Description = SR.CornerRounding;
        }
        DataObjectImpl.AddMetadata(CornerRadiusProperty, CornerRadiusMeta);

        DataObjectImpl.SetMetadataCapacity(BorderThicknessProperty, 1);
        PropertyDesignMetadata BorderThicknessMeta = new PropertyDesignMetadata();
        {
            BorderThicknessMeta.Description = SR.BorderThickness;
        }
        DataObjectImpl.AddMetadata(BorderThicknessProperty, BorderThicknessMeta);
	}
	#endregion // AddMetadata 

	#region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="MultilineButton"/> class.
    /// </summary>
	public MultilineButton() 
	{	
		this.Initialize();
	}
	#endregion // Constructor

	#region Members

	private string _title;
	private System.Windows.Media.Color _titleForeground;
	private double _titleFontSize;
	private string _titleFontFamily;
	private FontStyle _titleFontStyle;
	private string _hint;
	private System.Windows.Media.Color _hintForeground;
	private double _hintFontSize;
	private string _hintFontFamily;
	private FontStyle _hintFontStyle;
	private System.Windows.Media.Color _background;
	private System.Windows.Media.Color _borderColor;
	private CornerRadius _cornerRadius;
	private Thickness _borderThickness;

	#endregion // Members

	#region Properties
    /// <summary>
    /// Gets or sets the Title. 
    /// </summary>
    public string Title
    {
        get
        {
            return this._title;
        }
        set
        {
            if (_title != value)
            {
                DataObjectImpl.ValidateStringValue(value, @"Title");
                DataObjectImpl.SetValue(this, TitleProperty, value, null, ref _title);
            }
        }
    }

	/// <summary>
	/// Gets or sets the TitleForeground. 
	/// </summary>
	public System.Windows.Media.Color TitleForeground
	{
		get
		{
			return this._titleForeground;
		}
		set
		{
            if (_titleForeground != value)
            {
				DataObjectImpl.SetValue(this, TitleForegroundProperty, value, null, ref _titleForeground);
			}
		}
	} 

	/// <summary>
	/// Gets or sets the TitleFontSize. 
	/// </summary>
	public double TitleFontSize
	{
		get
		{
			return this._titleFontSize;
		}
		set
		{
			if (_titleFontSize != value)
			{				
			    DataObjectImpl.SetValue(this, TitleFontSizeProperty, value, null, ref _titleFontSize);
			}
		}
	}
    
    /// <summary>
    /// Gets or sets the TitleFontFamily. 
    /// </summary>
    public string TitleFontFamily
    {
        get
        {
            return this._titleFontFamily;
        }
        set
        {
            if (_titleFontFamily != value)
            {
                DataObjectImpl.ValidateStringValue(value, "TitleFontFamily");
                DataObjectImpl.SetValue(this, TitleFontFamilyProperty, value, null, ref _titleFontFamily);
            }
        }
    }

    /// <summary>
    /// Gets or sets the TitleFontStyle. 
    /// </summary>
    public FontStyle TitleFontStyle
    {
        get
        {
            return this._titleFontStyle;
        }
        set
        {
            if (_titleFontStyle != value)
            {
                DataObjectImpl.SetValue(this, TitleFontStyleProperty, value, null, ref _titleFontStyle);
            }
        }
    }

	/// <summary>
	/// Gets or sets the Hint. 
	/// </summary>
	public string Hint
	{
		get
		{
			return this._hint;
		}
		set
		{
			if (_hint != value)
			{
				DataObjectImpl.ValidateStringValue(value, @"Hint");
				DataObjectImpl.SetValue(this, HintProperty, value, null, ref _hint);
			}
		}
	}

	/// <summary>
	/// Gets or sets the HintForeground. 
	/// </summary>
    public System.Windows.Media.Color HintForeground
	{
		get
		{
			return this._hintForeground;
		}
		set
		{
            if (_hintForeground != value)
            {
				DataObjectImpl.SetValue(this, HintForegroundProperty, value, null, ref _hintForeground);
			}
		}
	} 

	/// <summary>
	/// Gets or sets the HintFontSize. 
	/// </summary>
	public double HintFontSize
	{
		get
		{
			return this._hintFontSize;
		}
		set
		{
			if (_hintFontSize != value)
			{				
			    DataObjectImpl.SetValue(this, HintFontSizeProperty, value, null, ref _hintFontSize);
			}
		}
	}
    
    /// <summary>
    /// Gets or sets the HintFontFamily. 
    /// </summary>
    public string HintFontFamily
    {
        get
        {
            return this._hintFontFamily;
        }
        set
        {
            if (_hintFontFamily != value)
            {
                DataObjectImpl.ValidateStringValue(value, "HintFontFamily");
                DataObjectImpl.SetValue(this, HintFontFamilyProperty, value, null, ref _hintFontFamily);
            }
        }
    }

    /// <summary>
    /// Gets or sets the HintFontStyle. 
    /// </summary>
    public FontStyle HintFontStyle
    {
        get
        {
            return this._hintFontStyle;
        }
        set
        {
            if (_hintFontStyle != value)
            {
                DataObjectImpl.SetValue(this, HintFontStyleProperty, value, null, ref _hintFontStyle);
            }
        }
    }

	/// <summary>
	/// Gets or sets the Background. 
	/// </summary>
	public System.Windows.Media.Color Background
	{
		get
		{
			return this._background;
		}
		set
		{
            if (_background != value)
            {
				DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref _background);
			}
		}
	} 

	/// <summary>
	/// Gets or sets the BorderColor. 
	/// </summary>
	public System.Windows.Media.Color BorderColor
	{
		get
		{
			return this._borderColor;
		}
		set
		{
            if (_borderColor != value)
            {
				DataObjectImpl.SetValue(this, BorderColorProperty, value, null, ref _borderColor);
			}
		}
	} 

	/// <summary>
    /// Gets or sets the CornerRadius. 
	/// </summary>
	public CornerRadius CornerRadius
	{
		get
		{
            return this._cornerRadius;
		}
		set
		{
            if (_cornerRadius != value)
			{
                DataObjectImpl.SetValue(this, CornerRadiusProperty, value, null, ref _cornerRadius);
			}
		}
	}

    /// <summary>
    /// Gets or sets the BorderThickness. 
    /// </summary>
	public Thickness BorderThickness
	{
		get
		{
            return this._borderThickness;
		}
		set
		{
            if (_borderThickness != value)
			{
                DataObjectImpl.SetValue(this, BorderThicknessProperty, value, null, ref _borderThickness);
			}
		}
	}

	#endregion // Properties
	
	#region Methods

	#region GetDataType

	/// <summary>
	/// Returns the DataType describing this type
	/// </summary>
	/// <returns>A DataType object.</returns>
	public override DataType GetDataType()
	{
		return DataTypeInstance;
	}
	#endregion // GetDataType

	#region WriteValues

	/// <summary>
	/// Writes the property values of this object using the specified writer.
	/// </summary>
	/// <param name="writer">The writer to which to write this object's property values.</param>
	/// <remarks>
	/// <para class="body">
	/// The data property values must all be written before the base class property values are
	/// written to guarantee that all properties can be set when reading the data.
	/// </para>
	/// </remarks>
	protected override void WriteValues(IDataPropertyWriter writer)
	{
		writer.WriteString(TitleProperty, this._title);
		writer.WriteObject(TitleForegroundProperty, this._titleForeground);
		writer.WriteDouble(TitleFontSizeProperty, this._titleFontSize);
        writer.WriteString(TitleFontFamilyProperty, this._titleFontFamily);
        writer.WriteEnum(TitleFontStyleProperty, this._titleFontStyle, FontStyleDataType.Instance.Flags);
        writer.WriteString(HintProperty, this._hint);
		writer.WriteObject(HintForegroundProperty, this._hintForeground);
		writer.WriteDouble(HintFontSizeProperty, this._hintFontSize);
        writer.WriteString(HintFontFamilyProperty, this._hintFontFamily);
        writer.WriteEnum(HintFontStyleProperty, this._hintFontStyle, FontStyleDataType.Instance.Flags);
        writer.WriteObject(BackgroundProperty, this._background);
		writer.WriteObject(BorderColorProperty, this._borderColor);
        writer.WriteObject(CornerRadiusProperty, this._cornerRadius);
        writer.WriteObject(BorderThicknessProperty, this._borderThickness);
		
		base.WriteValues(writer);
	}
	#endregion // WriteValues

	#region GetValue

	/// <summary>
	/// Returns the value of the specified property.
	/// </summary>
	/// <param name="prop">The data property to get.</param>
	/// <param name="createDefaultInstance">True to create a default value if a default constructor is available for non-value data type values.</param>
	/// <returns>The property value. If no value exists, and a default instance is available, one will be returned of the expected type.</returns>
	protected override object GetValue(DataProperty prop, bool createDefaultInstance)
	{
		switch (prop.Name.Length)
		{
			case 4:
				if (prop == HintProperty) { return this.Hint; }
				break;
			case 5:
				if (prop == TitleProperty) { return this.Title; }
                break;
            case 10:
				if (prop == BackgroundProperty) { return this.Background; }
				break;
			case 11:
				if (prop == BorderColorProperty) { return this.BorderColor; }
				break;
			case 12:
				if (prop == HintFontSizeProperty) { return this.HintFontSize; }
                if (prop == CornerRadiusProperty) { return this.CornerRadius; }
				break;
			case 13:
				if (prop == TitleFontSizeProperty) { return this.TitleFontSize; }
				if (prop == HintFontStyleProperty) { return this.HintFontStyle; }
				break;
			case 14:
				if (prop == TitleFontStyleProperty) { return this.TitleFontStyle; }
				if (prop == HintForegroundProperty) { return this.HintForeground; }
				if (prop == HintFontFamilyProperty) { return this.HintFontFamily; }
				break;
			case 15:
				if (prop == TitleForegroundProperty) { return this.TitleForeground; }
                if (prop == TitleFontFamilyProperty) { return this.TitleFontFamily; }
                if (prop == BorderThicknessProperty) { return this.BorderThickness; }
				break;
		}

		return base.GetValue(prop, createDefaultInstance);
	}

	#endregion // GetValue
	 
	#region SetValue
	/// <summary>
	/// Sets the value of the specified property.
	/// </summary>
	/// <param name="prop">The data property whose value is to be set.</param>
    /// <param name="value">The value to set. This value will be null if ValueExists is false and CanResetAsNull is true.</param>
	protected override void SetValue(DataProperty prop, object value)
	{
		switch (prop.Name.Length)
		{
			case 4:
				if (prop == HintProperty) { this.Hint = (string)value; return; }
                break;
			case 5:
				if (prop == TitleProperty) { this.Title = (string)value; return; }
                break;
            case 10:                                               
				if (prop == BackgroundProperty) { this.Background = (System.Windows.Media.Color)value; return; }
				break;
			case 11:
				if (prop == BorderColorProperty) { this.BorderColor = (System.Windows.Media.Color)value; return; }
				break;
			case 12:
				if (prop == HintFontSizeProperty) { this.HintFontSize = (double)value; return; }
				if (prop == CornerRadiusProperty) { this.CornerRadius = (System.Windows.CornerRadius)value; return; }
				break;
			case 13:
				if (prop == TitleFontSizeProperty) { this.TitleFontSize = (double)value; return; }
				if (prop == HintFontStyleProperty) { this.HintFontStyle = (FontStyle)value; return; }
				break;
			case 14:
				if (prop == TitleFontStyleProperty) { this.TitleFontStyle = (FontStyle)value; return; }
				if (prop == HintForegroundProperty) { this.HintForeground = (System.Windows.Media.Color)value; return; }
				if (prop == HintFontFamilyProperty) { this.HintFontFamily = (string)value; return; }
				break;
			case 15:
				if (prop == TitleForegroundProperty) { this.TitleForeground = (System.Windows.Media.Color)value; return; }
                if (prop == TitleFontFamilyProperty) { this.TitleFontFamily = (string)value; return; }
                if (prop == BorderThicknessProperty) { this.BorderThickness = (System.Windows.Thickness)value; return; }
                break;
		}

		base.SetValue(prop, value);
	}
	#endregion // SetValue

    #region Initialize
    /// <summary>
	/// Initializes this instance when constructed.
	/// </summary>
	private void Initialize()
	{
        var radius = new CornerRadius(0);
        var borderVal = new Thickness(1);

		this.Title = string.Empty;
		this.TitleForeground = System.Windows.Media.Color.FromArgb(255, 40, 40, 40);
		this.TitleFontSize = 15;
		this.TitleFontFamily = "Open Sans";
		this.Hint = string.Empty;
		this.HintForeground = System.Windows.Media.Color.FromArgb(255, 40, 40, 40);
		this.HintFontSize = 11;
		this.HintFontFamily = "Open Sans";
        this.Background = System.Windows.Media.Color.FromArgb(255, 249, 249, 249);
		this.BorderColor = System.Windows.Media.Color.FromArgb(255, 185, 185, 185);
        this.CornerRadius = radius;
        this.BorderThickness = borderVal;
	}

    #endregion // Initialize

    #region CreateCornerRadiusPropertyDefaultValue
    /// <summary>
	/// Creates the default value of the 'CornerRadius' property.
	/// </summary>
	/// <returns>A new created default value.</returns>
    private static CornerRadius CreateCornerRadiusPropertyDefaultValue() 
	{
        var newCornerRadius = new CornerRadius(0);
        return newCornerRadius;
    }
    #endregion // CreateCornerRadiusPropertyDefaultValue

    #region CreateBorderThicknessPropertyDefaultValue
    /// <summary>
	/// Creates the default value of the 'BorderThickness' property.
	/// </summary>
	/// <returns>A new created default value.</returns>
    private static Thickness CreateBorderThicknessPropertyDefaultValue() 
	{
        var newBorderThickness = new Thickness(1);
        return newBorderThickness;
    }
    #endregion // CreateBorderThicknessPropertyDefaultValue

    #endregion // Methods

}

}

#pragma warning restore 108
