#region Using Directives

using System.ComponentModel;
using System.Diagnostics;

#endregion // Using Directives

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Identifies a class or a namespace as containing bindable attributes and other code.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage( AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface )]
    public abstract class WidgetAttributeBase : Attribute
    {
        #region Constructor
        /// <summary>
        /// An internal constructor means only types in this assembly can derive from the base. Code
        /// elsewhere cannot add new kinds of widget attribute under it.
        /// </summary>
        internal WidgetAttributeBase() 
        {
        }
        #endregion // Constructor
    }

    /// <summary>
    /// Identifies a class or a namespace as containing bindable attributes and other widget code.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	[AttributeUsage( AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface )]
    public class WidgetAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a class or a namespace as containing bindable attributes and other widget code.
        /// </summary>
        public WidgetAttribute()
        {
            // Null marks "no name given". Readers of Name must treat null as the parameterless
            // form, not as an empty string.
            this.Name = null;
        }

        /// <summary>
        /// Identifies a class or a namespace as containing bindable attributes and other widget code.
        /// </summary>
        /// <param name="name">The name of the widget with which this class is associated. Name should match the value passed into <see cref="Widget.GetWidgetInfo(string)"/>.</param>
        public WidgetAttribute( string name ) 
        {
            // The name is stored unchecked. Its only link to the widget lookup is the documented
            // rule that it must match the string passed to GetWidgetInfo, and nothing here
            // enforces that.
            this.Name = name;
        }

        #endregion Constructors

        #region Name

        /// <summary>
        /// The name of the widget with which this class is associated. Name should match the value passed into <see cref="Widget.GetWidgetInfo(string)"/>.
        /// </summary>
        public string Name { get; private set; }

        #endregion Name
    }

    #region JAVAWidgetAttribute

    /// <summary>
    /// Identifies a class or a namespace as containing bindable attributes and other widget code.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class JAVAWidgetAttribute : WidgetAttribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a class or a namespace as containing bindable attributes and other widget code.
        /// </summary>
        public JAVAWidgetAttribute()
        {
        }

        /// <summary>
        /// Identifies a class or a namespace as containing bindable attributes and other widget code.
        /// </summary>
        /// <param name="name">The name of the widget with which this class is associated. Name should match the value passed into <see cref="Widget.GetWidgetInfo(string)"/>.</param>
        public JAVAWidgetAttribute(string name) : base(name)
        {
        }

        #endregion Constructors
    }

    #endregion JAVAWidgetAttribute

    #region JSWidgetAttribute

    /// <summary>
    /// Identifies a class or a namespace as containing bindable attributes and other widget code.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class JSWidgetAttribute : WidgetAttribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a class or a namespace as containing bindable attributes and other widget code.
        /// </summary>
        public JSWidgetAttribute()
        {
        }

        /// <summary>
        /// Identifies a class or a namespace as containing bindable attributes and other widget code.
        /// </summary>
        /// <param name="name">The name of the widget with which this class is associated. Name should match the value passed into <see cref="Widget.GetWidgetInfo(string)"/>.</param>
        public JSWidgetAttribute(string name) : base(name)
        {
        }

        #endregion // Constructors
    }

    #endregion // JSWidgetAttribute

    #region OBJCWidgetAttribute

    /// <summary>
    /// Identifies a class or a namespace as containing bindable attributes and other widget code.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OBJCWidgetAttribute : WidgetAttribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a class or a namespace as containing bindable attributes and other widget code.
        /// </summary>
        public OBJCWidgetAttribute()
        {
        }

        /// <summary>
        /// Identifies a class or a namespace as containing bindable attributes and other widget code.
        /// </summary>
        /// <param name="name">The name of the widget with which this class is associated. Name should match the value passed into <see cref="Widget.GetWidgetInfo(string)"/>.</param>
        public OBJCWidgetAttribute(string name)
            : base(name)
        {
        }

        #endregion Constructors
    }

    #endregion OBJCWidgetAttribute

    #region WFWidgetAttribute

    /// <summary>
    /// Identifies a class or a namespace as containing bindable attributes and other widget code.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class WFWidgetAttribute : WidgetAttribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a class or a namespace as containing bindable attributes and other widget code.
        /// </summary>
        public WFWidgetAttribute()
        {
        }

        /// <summary>
        /// Identifies a class or a namespace as containing bindable attributes and other widget code.
        /// </summary>
        /// <param name="name">The name of the widget with which this class is associated. Name should match the value passed into <see cref="Widget.GetWidgetInfo(string)"/>.</param>
        public WFWidgetAttribute(string name)
            : base(name)
        {
        }

        #endregion Constructors
    }

    #endregion WFWidgetAttribute

    /// <summary>
    /// Identifies a class as containing the definitions of the Infragistics widgets and the initialization code for the widgets.
    /// Any type with this attribute should be maintained by hand.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage( AttributeTargets.Class ) ]
    public class MainWidgetAttribute : WidgetAttributeBase
    {
        #region Constructors

        /// <summary>
        /// Identifies a class as containing the definitions of the Infragistics widgets and the initialization code for the widgets.
        /// </summary>
        public MainWidgetAttribute()
        {
            // Name has a public setter here, unlike WidgetAttribute, so a named argument can still
            // supply it in the parameterless form.
            this.Name = null;
        }

        /// <summary>
        /// Identifies a class as containing the definitions of the Infragistics widgets and the initialization code for the widgets.
        /// </summary>
        /// <param name="name">The name of the widget associated with this main widget class. Name should match the value passed into <see cref="Widget.GetWidgetInfo(string)"/>.</param>
        public MainWidgetAttribute( string name ) 
        {
            // The value is stored unchecked; null and empty strings pass through to readers.
            this.Name = name;
        }

        #endregion Constructors

        #region Name

        /// <summary>
        /// The name of the widget associated with this main widget class. Name should match the value passed into <see cref="Widget.GetWidgetInfo(string)"/>.
        /// </summary>
        public string Name { get; set; }

        #endregion Name
    }

    #region JAVAMainWidgetAttribute

    /// <summary>
    /// Identifies a class as containing the definitions of the Infragistics widgets and the initialization code for the widgets.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage( AttributeTargets.Class )]
    public class JAVAMainWidgetAttribute : MainWidgetAttribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a class as containing the definitions of the Infragistics widgets and the initialization code for the widgets.
        /// </summary>
        public JAVAMainWidgetAttribute()
        {
        }

        /// <summary>
        /// Identifies a class as containing the definitions of the Infragistics widgets and the initialization code for the widgets.
        /// </summary>
        /// <param name="name">The name of the widget associated with this main widget class. Name should match the value passed into <see cref="Widget.GetWidgetInfo(string)"/>.</param>
        public JAVAMainWidgetAttribute(string name) : base(name) 
        {
        }

        #endregion Constructors
    }

    #endregion JAVAMainWidgetAttribute

    #region OBJCMainWidgetAttribute

    /// <summary>
    /// Identifies a class as containing the definitions of the Infragistics widgets and the initialization code for the widgets.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Class)]
    public class OBJCMainWidgetAttribute : MainWidgetAttribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a class as containing the definitions of the Infragistics widgets and the initialization code for the widgets.
        /// </summary>
        public OBJCMainWidgetAttribute()
        {
        }

        /// <summary>
        /// Identifies a class as containing the definitions of the Infragistics widgets and the initialization code for the widgets.
        /// </summary>
        /// <param name="name">The name of the widget associated with this main widget class. Name should match the value passed into <see cref="Widget.GetWidgetInfo(string)"/>.</param>
        public OBJCMainWidgetAttribute(string name)
            : base(name)
        {
        }

        #endregion Constructors
    }

    #endregion OBJCMainWidgetAttribute

    #region JSMainWidgetAttribute

    /// <summary>
    /// Identifies a class as containing the definitions of the Infragistics widgets and the initialization code for the widgets.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage( AttributeTargets.Class )]
    public class JSMainWidgetAttribute : MainWidgetAttribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a class as containing the definitions of the Infragistics widgets and the initialization code for the widgets.
        /// </summary>
        public JSMainWidgetAttribute()
        {
        }

        /// <summary>
        /// Identifies a class as containing the definitions of the Infragistics widgets and the initialization code for the widgets.
        /// </summary>
        /// <param name="name">The name of the widget associated with this main widget class. Name should match the value passed into <see cref="Widget.GetWidgetInfo(string)"/>.</param>
        public JSMainWidgetAttribute(string name) : base(name) 
        {
        }

        #endregion Constructors
    }

    #endregion JSMainWidgetAttribute

    /// <summary>
    /// Identifies a member as a field or internal element that does not need to be wrapped in a widget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	[AttributeUsage( AttributeTargets.All )]
    public class SuppressWidgetMemberAttribute : WidgetAttributeBase
    {
        #region Constructors

        /// <summary>
        /// Identifies a determine as a field or internal elementt that does not need to be wrapped in a widget.
        /// </summary>
        public SuppressWidgetMemberAttribute()
        {
        }

        #endregion Constructors
    }

    #region JAVASuppressWidgetMemberAttribute

    /// <summary>
    /// Identifies a member as a field or internal element that does not need to be wrapped in a widget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage( AttributeTargets.All )]
    public class JAVASuppressWidgetMemberAttribute : SuppressWidgetMemberAttribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a determine as a field or internal elementt that does not need to be wrapped in a widget.
        /// </summary>
        public JAVASuppressWidgetMemberAttribute() : base()
        {
        }

        #endregion Constructors
    }

    #endregion JAVASuppressWidgetMemberAttribute

    #region WFSuppressWidgetMemberAttribute

    /// <summary>
    /// Identifies a member as a field or internal element that does not need to be wrapped in a widget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class WFSuppressWidgetMemberAttribute : SuppressWidgetMemberAttribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a member as a field or internal element that does not need to be wrapped in a widget.
        /// </summary>
        public WFSuppressWidgetMemberAttribute()
            : base()
        {
        }

        #endregion Constructors
    }

    #endregion WFSuppressWidgetMemberAttribute

    #region OBJCSuppressWidgetMemberAttribute

    /// <summary>
    /// Identifies a member as a field or internal element that does not need to be wrapped in a widget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class OBJCSuppressWidgetMemberAttribute : SuppressWidgetMemberAttribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a determine as a field or internal elementt that does not need to be wrapped in a widget.
        /// </summary>
        public OBJCSuppressWidgetMemberAttribute()
            : base()
        {
        }

        #endregion Constructors
    }

    #endregion OBJCSuppressWidgetMemberAttribute

    #region JSSuppressWidgetMemberAttribute

    /// <summary>
    /// Identifies a member as a field or internal element that does not need to be wrapped in a widget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage( AttributeTargets.All )]
    public class JSSuppressWidgetMemberAttribute : SuppressWidgetMemberAttribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a determine as a field or internal elementt that does not need to be wrapped in a widget.
        /// </summary>
        public JSSuppressWidgetMemberAttribute() : base()
        {
        }

        #endregion Constructors
    }

    #endregion JSSuppressWidgetMemberAttribute

    /// <summary>
    /// Identifies a member as a field or internal element that does not need to be wrapped in a widget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	[AttributeUsage( AttributeTargets.All )]
    public class SuppressWidgetMemberCopyAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a determine as a field or internal elementt that does not need to be wrapped in a widget.
        /// </summary>
        public SuppressWidgetMemberCopyAttribute()
        {
        }

        #endregion Constructors
    }

    /// <summary>
    /// Identifies a member as a field or internal element that does not need to be wrapped in a widget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class JAVASuppressWidgetMemberCopyAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a determine as a field or internal elementt that does not need to be wrapped in a widget.
        /// </summary>
        public JAVASuppressWidgetMemberCopyAttribute()
        {
        }

        #endregion Constructors
    }

    #region OBJCSuppressWidgetMemberCopyAttribute

    /// <summary>
    /// Identifies a member as a field or internal element that does not need to be wrapped in a widget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class OBJCSuppressWidgetMemberCopyAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a determine as a field or internal elementt that does not need to be wrapped in a widget.
        /// </summary>
        public OBJCSuppressWidgetMemberCopyAttribute()
        {
        }

        #endregion Constructors
    }

    #endregion OBJCSuppressWidgetMemberCopyAttribute

    #region JSSuppressWidgetMemberCopyAttribute

    /// <summary>
    /// Identifies a member as a field or internal element that does not need to be wrapped in a widget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class JSSuppressWidgetMemberCopyAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a determine as a field or internal elementt that does not need to be wrapped in a widget.
        /// </summary>
        public JSSuppressWidgetMemberCopyAttribute()
        {
        }

        #endregion // Constructors
    }

    #endregion // JSSuppressWidgetMemberCopyAttribute

    /// <summary>
    /// Represents a default value to use when *wrapping* code to a XamWidget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage( AttributeTargets.Property )]
    public class WidgetDefaultStringAttribute : Attribute
    {
        #region Properties

        /// <summary>
        /// Gets the value of the property as a string.
        /// </summary>
        public string Value { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value"></param>
        public WidgetDefaultStringAttribute( string value )
        {
            // The string is kept verbatim. Any parsing into the property's real type is left to
            // the code that reads the attribute.
            this.Value = value;
        }

        #endregion Constructors
    }

    #region JAVAWidgetDefaultStringAttribute

    /// <summary>
    /// Represents a default value to use when *wrapping* code to a widget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Property)]
    public class JAVAWidgetDefaultStringAttribute : WidgetDefaultStringAttribute
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value"></param>
        public JAVAWidgetDefaultStringAttribute(string value)
            : base(value) 
        {
        }

        #endregion Constructors
    }

    #endregion JAVAWidgetDefaultStringAttribute

    #region OBJCWidgetDefaultStringAttribute

    /// <summary>
    /// Represents a default value to use when *wrapping* code to a widget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Property)]
    public class OBJCWidgetDefaultStringAttribute : WidgetDefaultStringAttribute
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value"></param>
        public OBJCWidgetDefaultStringAttribute(string value)
            : base(value)
        {
        }

        #endregion Constructors
    }

    #endregion OBJCWidgetDefaultStringAttribute

    #region JSWidgetDefaultStringAttribute

    /// <summary>
    /// Represents a default value to use when *wrapping* code to a JQuery widget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage( AttributeTargets.Property )]
    public class JSWidgetDefaultStringAttribute : WidgetDefaultStringAttribute
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value"></param>
        public JSWidgetDefaultStringAttribute( string value ) : base( value ) { }

        #endregion Constructors
    }

    #endregion JSWidgetDefaultStringAttribute

    /// <summary>
    /// Represents a default value to use when *wrapping* code to a XamWidget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage( AttributeTargets.Property )]
    public class WidgetDefaultNumberAttribute : Attribute
    {
        #region Properties

        /// <summary>
        /// Gets the value of the attribute as a number.
        /// </summary>
        public double Value { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value"></param>
        public WidgetDefaultNumberAttribute( double value )
        {
            // A double can hold any attribute-legal numeric constant, so integer defaults widen
            // here. Large long values lose precision once past 2^53.
            this.Value = value;
        }

        #endregion Constructors
    }

    #region JAVAWidgetDefaultNumberAttribute

    /// <summary>
    /// Represents a default value to use when *wrapping* code to a widget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Property)]
    public class JAVAWidgetDefaultNumberAttribute : WidgetDefaultNumberAttribute
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value"></param>
        public JAVAWidgetDefaultNumberAttribute(double value)
            : base(value)
        {
        }

        #endregion Constructors
    }

    #endregion JAVAWidgetDefaultNumberAttribute

    #region OBJCWidgetDefaultNumberAttribute

    /// <summary>
    /// Represents a default value to use when *wrapping* code to a widget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Property)]
    public class OBJCWidgetDefaultNumberAttribute : WidgetDefaultNumberAttribute
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value"></param>
        public OBJCWidgetDefaultNumberAttribute(double value)
            : base(value)
        {
        }

        #endregion Constructors
    }

    #endregion OBJCWidgetDefaultNumberAttribute

    #region JSWidgetDefaultNumberAttribute

    /// <summary>
    /// Represents a default value to use when *wrapping* code to a JQuery widget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage( AttributeTargets.Property )]
    public class JSWidgetDefaultNumberAttribute : WidgetDefaultNumberAttribute
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value"></param>
        public JSWidgetDefaultNumberAttribute( double value ) : base( value )
        {
            // This assigns the same value the base constructor has already stored, so Value ends
            // up equal to the argument either way.
            this.Value = value;
        }

        #endregion Constructors
    }

    #endregion JSWidgetDefaultNumberAttribute

    /// <summary>
    /// Represents a default value to use when *wrapping* code to a XamWidget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage( AttributeTargets.Property )]
    public class WidgetDefaultBooleanAttribute : Attribute
    {
        #region Properties

        /// <summary>
        /// Gets the value of the attribute as a boolean.
        /// </summary>
        public bool Value { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value"></param>
        public WidgetDefaultBooleanAttribute( bool value )
        {
            // Only true or false can be given, and omitting the attribute is the only way to
            // express "no default".
            this.Value = value;
        }

        #endregion Constructors
    }

    #region JAVAWidgetDefaultBooleanAttribute

    /// <summary>
    /// Represents a default value to use when *wrapping* code to a widget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Property)]
    public class JAVAWidgetDefaultBooleanAttribute : WidgetDefaultBooleanAttribute
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value"></param>
        public JAVAWidgetDefaultBooleanAttribute( bool value ) : base( value )
        {
        }

        #endregion Constructors
    }

    #endregion JAVAWidgetDefaultBooleanAttribute

    #region OBJCWidgetDefaultBooleanAttribute

    /// <summary>
    /// Represents a default value to use when *wrapping* code to a widget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Property)]
    public class OBJCWidgetDefaultBooleanAttribute : WidgetDefaultBooleanAttribute
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value"></param>
        public OBJCWidgetDefaultBooleanAttribute(bool value)
            : base(value)
        {
        }

        #endregion Constructors
    }

    #endregion OBJCWidgetDefaultBooleanAttribute

    #region JSWidgetDefaultBooleanAttribute

    /// <summary>
    /// Represents a default value to use when *wrapping* code to a widget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Property)]
    public class JSWidgetDefaultBooleanAttribute : WidgetDefaultBooleanAttribute
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value"></param>
        public JSWidgetDefaultBooleanAttribute(bool value)
            : base(value)
        {
        }

        #endregion Constructors
    }

    #endregion JSWidgetDefaultBooleanAttribute

	/// <summary>
	/// Indicates to some of the code generation from javascript to another language that an enum should be represented as
	/// a CONSTANT, STRING enum instead of an NUMB/INTG
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[AttributeUsage(AttributeTargets.Property)]
	public class MvcEnumSetStringEnumAttribute : Attribute
	{
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public MvcEnumSetStringEnumAttribute() : base() { }

		#endregion Constructors
	}

    #region JAVADontHideAttribute

    /// <summary>
    /// Indicates that when a member overrides a base class member, the modifer on the member being overridden should be preserved
    /// and the inherited modifer should NOT be used.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage( AttributeTargets.Class )]
    public class JAVADontHideAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public JAVADontHideAttribute()
        {
        }

        #endregion Constructors
    }

	#endregion JAVADontHideAttribute

    /// <summary>
    /// Indicates that when a member overrides a base class member, the modifer on the member being overridden should be preserved
    /// and the inherited modifer should NOT be used.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	[AttributeUsage( AttributeTargets.All )]
    public class DontHideAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public DontHideAttribute()
        {
        }

        #endregion Constructors
    }

	/// <summary>
	/// Indicates that the method, parameter, or property should be hidden using the 'new' modifier
	/// </summary>
	[AttributeUsage( AttributeTargets.Class )]
    public class HideAttribute : Attribute { }

    /// <summary>
    /// Identifies a member as a member that should be hidden for XamGrid, but still be present for Xam.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	[AttributeUsage( AttributeTargets.All )]
    public class XamSuppressWidgetMemberAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a determine as a field or internal elementt that does not need to be wrapped in a widget.
        /// </summary>
        public XamSuppressWidgetMemberAttribute()
        {
        }

        #endregion Constructors
    }

    /// <summary>
    /// Identifies a member as a member that should be hidden for Xam, but still be present for XamGrid.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class XamiOSSuppressWidgetMemberAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a determine as a field or internal elementt that does not need to be wrapped in a widget.
        /// </summary>
        public XamiOSSuppressWidgetMemberAttribute()
        {
        }

        #endregion Constructors
    }

    /// <summary>
    /// Identifies a member as a member that should NOT be included in the wrapping for Android.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class XamAndroidSuppressWidgetMemberAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a determine as a field or internal elementt that does not need to be wrapped in a widget.
        /// </summary>
        public XamAndroidSuppressWidgetMemberAttribute()
        {
        }

        #endregion Constructors
    }

    /// <summary>
    /// Identifies a member as a member that should be hidden for XAMWP, but still be present for XAMWS.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage( AttributeTargets.All )]
    public class XamWPSuppressWidgetMemberAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a determine as a field or internal elementt that does not need to be wrapped in a widget.
        /// </summary>
        public XamWPSuppressWidgetMemberAttribute()
        {
        }

        #endregion Constructors
    }

    /// <summary>
    /// Identifies a member that is of numeric type (Int16, Int64, etc.) that should be treated like a double in Objective-C.
    /// This is useful for properties where the value set can be both negative and positive 32,63 bit values or even double values in the future.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class XamiOSTreatAsDoubleAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a determine as a field or internal elementt that does not need to be wrapped in a widget.
        /// </summary>
        public XamiOSTreatAsDoubleAttribute()
        {
        }

        #endregion Constructors
    }

    /// <summary>
    /// Attribute used to inject an un-obfuscated wrapper class into a particular assembly for types with
    /// the attribute that are not being fully wrapped into the particular assembly.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class XamWrapperSuppressWidgetMemberAttribute : Attribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public XamWrapperSuppressWidgetMemberAttribute()
        {
        }
    }

	/// <summary>
	/// Identifies a member that is of numeric type (Int16, Int64, etc.) that should be treated like a float (System.Single) in Objective-C.
	/// This is useful for properties where we do not want to make the change for all properties of the same type, but are okay with changing it for specific properties.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class XamiOSTreatAsFloatAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a determine as a field or internal elementt that does not need to be wrapped in a widget.
        /// </summary>
        public XamiOSTreatAsFloatAttribute()
        {
        }

        #endregion Constructors
    }

    /// <summary>
    /// This attribute is limited to properties and enums, unlike most of its neighbours, which
    /// allow All targets.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Enum)]
    public class XamiOSEnumNameAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a determine as a field or internal elementt that does not need to be wrapped in a widget.
        /// </summary>
        public XamiOSEnumNameAttribute(string value)
        {
            // The string is stored unchecked, and null is allowed.
            this.Value = value;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// A public setter lets the value also be supplied or overridden through a named argument
        /// in the attribute usage.
        /// </summary>
        public string Value { get; set; }

        #endregion // Properties
    }

    /// <summary>
    /// Identifies a class that is to be wrapped into xamGrid that should have its member names changed during wrapping.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	[AttributeUsage( AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event )]
    public class WidgetMemberNameAttribute : Attribute
    {
        /// <summary>
        /// Identifies a class that is to be wrapped into xamGrid that should have its member names changed during wrapping.
        /// </summary>
        public WidgetMemberNameAttribute( string name )
        {
            // Name is stored as given. AttributeUsage here omits Class even though the summary
            // speaks of a class, so only methods, properties, fields and events can carry it.
            this.Name = name;
        }

        /// <summary>
        /// The name to change the member to
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// Identifies a class that is to be wrapped into Windows Forms that should have its member names changed during wrapping.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class WFWidgetMemberNameAttribute : WidgetMemberNameAttribute
    {
        /// <summary>
        /// Identifies a class that is to be wrapped into Windows Forms that should have its member names changed during wrapping.
        /// </summary>
        public WFWidgetMemberNameAttribute( string name )
            : base(name)
        {
        }
    }

    /// <summary>
    /// Identifies a class as containing code that overrides an existing Infragistics control to inherit from a specific other class or to change the localization names.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface, AllowMultiple = true)]
    public class WidgetNamespaceAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a class as containing code that overrides an existing Infragistics control to inherit from a specific other class or to change the localization names.
        /// </summary>
        ///  <param name="namespace">The namespace associated with this class.</param>
        public WidgetNamespaceAttribute(string @namespace)
        {
            
        }

        /// <summary>
        /// Identifies a class as containing code that overrides an existing Infragistics control to inherit from a specific other class or to change the localization name.
        /// </summary>
        ///  /// <param name="sourceNamespace">The namespace used for the localization resources previously for this class.</param>
        /// <param name="namespace">The namespace associated with this class.</param>
        public WidgetNamespaceAttribute(string @namespace, string sourceNamespace)
        {
            
        }

        #endregion Constructors
    }

    /// <summary>
    /// Identifies a class as containing code that overrides an existing Infragistics control to inherit from a specific other class or to change the localization names.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class WFWidgetNamespaceAttribute : WidgetNamespaceAttribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a class as containing code that overrides an existing Infragistics control to inherit from a specific other class or to change the localization names.
        /// </summary>
        ///  <param name="namespace">The namespace associated with this class.</param>
        public WFWidgetNamespaceAttribute(string @namespace)
            : base(@namespace)
        {
            
        }

        /// <summary>
        /// Identifies a class as containing code that overrides an existing Infragistics control to inherit from a specific other class or to change the localization name.
        /// </summary>
        ///  /// <param name="sourceNamespace">The namespace used for the localization resources previously for this class.</param>
        /// <param name="namespace">The namespace associated with this class.</param>
        public WFWidgetNamespaceAttribute(string @namespace, string sourceNamespace)
            : base(@namespace, sourceNamespace)
        {
            
        }

        #endregion Constructors
    }

    /// <summary>
    /// Identifies that a Mac Automation Test Class is to be created for this Implementation Class
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class WidgetDependencyPropertyAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Identifies that a Mac Automation Test Class is to be created for this Implementation Class
        /// </summary>
        public WidgetDependencyPropertyAttribute()
            : this(true)
        {
        }

        /// <summary>
        /// Identifies that a Mac Automation Test Class is to be created for this Implementation Class
        /// </summary>
        ///  <param name="isDependencyProperty">Flags that the attributes properties are dependency properties if true</param>
        public WidgetDependencyPropertyAttribute(bool isDependencyProperty)
        {
            
        }

        #endregion Constructors
    }

    /// <summary>
    /// Identifies that a Type, Method or Property should have a non-default Description generated.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Event, AllowMultiple = false, Inherited = true)]
    public class WfWidgetDescriptionAttribute : WidgetAttributeBase
    {
        #region Constructors

        /// <summary>
        /// Identifies a Type, Method or Property that should generate a Description Attribute during code generation
        /// </summary>
        public WfWidgetDescriptionAttribute(bool generateDescription)
        {
            
        }


        #endregion Constructors

       
    }

    /// <summary>
    /// Identifies that a Font Property should have the following additional Fonts Generated.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class WidgetFontPropertyAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Identifies that a Font Property should have the following additional Fonts Generated.
        /// </summary>
        public WidgetFontPropertyAttribute(string propertyPrefix, string simpleCommentDescription)
        {
            
        }


        #endregion Constructors
    }
 

    /// <summary>
    /// Identifies that a Widget Class should have WF Widget Event Managers generated for it
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false), Conditional("WINDOWS_FORMS")]
    public class WFWidgetEventManagerAttribute : WidgetAttributeBase
    {
        #region Constructors

        /// <summary>
        /// Identifies that Design Element Class should have a Mac-Automation Test Class created for it.
        /// </summary>
        public WFWidgetEventManagerAttribute(string enumPrefix, bool canAccessInternals, bool includeMouseElementEvents, bool includeGestureEvents)
        {
            
        }

        #endregion Constructors
    }

    /// <summary>
    /// Identifies that a Design Element Class should have a Mac-Automation Test Class created for it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Event, AllowMultiple = true), Conditional("WINDOWS_FORMS")]
    public class WFWidgetEventManagerGroupAttribute : WidgetAttributeBase
    {
        #region Constructors

        /// <summary>
        /// Identifies that Design Element Class should have a Mac-Automation Test Class created for it.
        /// </summary>
        public WFWidgetEventManagerGroupAttribute(string eventGroupName)
        {

        }

        #endregion Constructors
    }

    /// <summary>
    /// Identifies that a Design Element Class should have a Mac-Automation Test Class created for it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Event, AllowMultiple = true), Conditional("WINDOWS_FORMS")]
    public class WFWidgetCategoryAttribute : WidgetAttributeBase
    {
        #region Constructors

        /// <summary>
        /// Identifies that Design Element Class should have a Mac-Automation Test Class created for it.
        /// </summary>
        public WFWidgetCategoryAttribute(string category)
        {
            
        }

        #endregion Constructors
    }


    /// <summary>
    /// Identifies a member as a field or internal element that does not need to be wrapped in a widget.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Conditional("WINDOWS_FORMS")]
	[AttributeUsage( AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event, AllowMultiple = true )]
    public class WFWidgetDesignTimeHiddenAttribute : WidgetAttributeBase
    {
        #region Constructors

        /// <summary>
        /// Identifies a determine as a field or internal element that does not need to be wrapped in a widget.
        /// </summary>
        public WFWidgetDesignTimeHiddenAttribute()
        {
        }

        #endregion Constructors
    }

    /// <summary>
    /// Indicates to the Tools.CodeGeneration library which enum values contain Widgets Names.  This helps maintain WF Infragistics Features
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Class), Conditional("WINDOWS_FORMS")]
    public class WfWidgetPropertyChangeIdAttribute : WidgetAttributeBase
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventsClassName">Optional parameter to specify the class to place the corresponding event argument in.
        /// Defaults to HtmlDomEvent.Constants.EVENT_PROPERTY_CHANGE_ARGS
        /// </param>
        public WfWidgetPropertyChangeIdAttribute(string enumName, string internalEnumFullName = null)
        {
            
        }

        #endregion Constructors
    }

    /// <summary>
    /// Limited to methods and parameters. Without a name argument, Name stays null.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public class ObjCUseCArrayAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a determine as a field or internal elementt that does not need to be wrapped in a widget.
        /// </summary>
        public ObjCUseCArrayAttribute(string name)
        {
            // The argument is stored unchecked.
            this.Name = name;
        }

        /// <summary>
        /// Identifies a determine as a field or internal elementt that does not need to be wrapped in a widget.
        /// </summary>
        public ObjCUseCArrayAttribute()
        {
            // Null stands for "no name given" in the parameterless form.
            this.Name = null;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The public setter allows a named-argument assignment alongside either constructor.
        /// </summary>
        public string Name { get; set; }

        #endregion // Properties
    }

    /// <summary>
    /// Charange method to cs prop
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public class ConvertToInstanceInvocationAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Identifies a determine as a field or internal elementt that does not need to be wrapped in a widget.
        /// </summary>
        public ConvertToInstanceInvocationAttribute(string name, int instanceIndex)
        {
            // The index is stored as given. No range check is made, so a negative value is
            // accepted.
            this.Index = instanceIndex;
            // The name is stored unchecked, and null is allowed.
            this.Name = name;
        }

        /// <summary>
        /// Identifies a determine as a field or internal elementt that does not need to be wrapped in a widget.
        /// </summary>
        public ConvertToInstanceInvocationAttribute(string name)
        {
            // With no index supplied, the first position, 0, is used. For example,
            // [ConvertToInstanceInvocation("X")] is the same as ("X", 0).
            this.Index = 0;
            // The name is stored unchecked here as in the other constructor.
            this.Name = name;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Defaults to 0 in the single-argument form.
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// Set by both constructors; the public setter also allows a named-argument assignment.
        /// </summary>
        public string Name { get; set; }

        #endregion // Properties
    }

    /// <summary>
    /// This attribute to be used on enum values to specify the localized string setting to obtain the
    ///  corresponding application string from.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class TranslatedTypePrefixAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Constructs a instance with the specified prefix and type.
        /// </summary>
        /// <param name="prefix">The prefix.</param>
        /// <param name="typeNamespace">The type namespace.</param>
        public TranslatedTypePrefixAttribute(string prefix, string typeNamespace)
        {
            // AllowMultiple is true on the assembly target, so several prefix and namespace pairs
            // can coexist. Readers must not assume a single instance.
            this.Prefix = prefix;
            // Stored unchecked; a null namespace is allowed.
            this.TypeNamespace = typeNamespace;
        }

        /// <summary>
        /// Constructs an instance with the specified prefix.
        /// </summary>
        /// <param name="prefix">The setting prefix to use when resolving the string.</param>
        public TranslatedTypePrefixAttribute(string prefix)
        {
            // TypeNamespace is left null in this form. Readers must treat null as "no namespace
            // given".
            this.Prefix = prefix;
        }

        #endregion //Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the prefix to use when resolving the translated string.
        /// </summary>
        public string Prefix { get; set; }

        /// <summary>
        /// Gets or sets the type namespace to use when resolving the translated string.
        /// </summary>
        public string TypeNamespace { get; set; }

        #endregion // Properties
    }

    /// <summary>
    /// This attribute specifies an alias name for a type that is known to the target and source
    /// languages.  This attribute is used when the type (ie UIElementCollection) does not have access to an appropriate
    /// constructor with a virutal argument to specify an array-count and is needed to generate an array type declaration.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class ArrayTypeNameAliasAttribute : Attribute
    {
        #region Constructors
        /// <summary>
        /// constructs a new instance of the <see cref="ArrayTypeNameAliasAttribute"/> class
        /// </summary>
        /// <param name="typeName">Name of the type</param>
        /// <param name="alias">The alias of the type to use where needed</param>
        public ArrayTypeNameAliasAttribute(string typeName, string alias)
        {
            // Both values are stored unchecked. Since AllowMultiple is true, duplicate type names
            // across instances are not prevented here.
            this.TypeName = typeName;
            // Note that the XML docs on TypeName and Alias below are swapped relative to these
            // assignments; the code stores typeName in TypeName and alias in Alias.
            this.Alias = alias;
        }
        #endregion //Constructors

        #region Properties

        /// <summary>
        /// Property to get/set the alias of the type
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// Property to get/set the name of the type
        /// </summary>
        public string Alias { get; set; }
        #endregion //Properties
    }

    /// <summary>
    /// Identifies a class as containing the definitions of the Infragistics widgets and the initialization code for the widgets.
    /// Any type with this attribute should be maintained by hand.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage( AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Method )]
    public class UseSimpleObjCMethodNamingAttribute : Attribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UseSimpleObjCMethodNamingAttribute() { }
    }

    /// <summary>
    /// Identifies a class as containing the definitions of the Infragistics widgets and the initialization code for the widgets.
    /// Any type with this attribute should be maintained by hand.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage( AttributeTargets.Assembly | AttributeTargets.Class )]
    public class EncapsulatePrivateFieldsAttribute : Attribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EncapsulatePrivateFieldsAttribute() { }
    }

    /// <summary>
    /// Identifies an interface that needs to have its methods moved to a partial class with a set module and another interface should be created to use as the base interface.
    /// Any type with this attribute should be maintained by hand.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class WidgetModuleAttribute : WidgetAttributeBase
    {
        #region Constructors


        /// <summary>
        /// Identifies an interface that needs to have its methods moved to a partial class with a set module and another interface should be created to use as the base interface.
        /// </summary>
        /// <param name="name">The name of the module.</param>
        public WidgetModuleAttribute(string name)
        {
            // Because AllowMultiple is true, a member can carry several module names, each in its
            // own instance.
            this.Name = name;
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the name
        /// </summary>
        public string Name
        {
            // A plain auto-property holding the constructor argument.
            get;
            // The public setter allows reassignment through a named argument.
            set;
        }

        #endregion // Properties
    }

    #region JAVAWidgetModuleAttribute

    /// <summary>
    /// Identifies an interface that needs to have its methods moved to a partial class with a set module and another interface should be created to use as the base interface.
    /// Any type with this attribute should be maintained by hand.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class JAVAWidgetModuleAttribute : WidgetModuleAttribute
    {
        #region Constructors


        /// <summary>
        /// Identifies an interface that needs to have its methods moved to a partial class with a set module and another interface should be created to use as the base interface.
        /// </summary>
        /// <param name="name">The name of the module.</param>
        public JAVAWidgetModuleAttribute(string name)
            : base(name)
        {
        }

        #endregion // Constructors
    }

    #endregion JAVAWidgetModuleAttribute

    #region JSWidgetModuleAttribute

    /// <summary>
    /// Identifies an interface that needs to have its methods moved to a partial class with a set module and another interface should be created to use as the base interface.
    /// Any type with this attribute should be maintained by hand.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage( AttributeTargets.All, AllowMultiple = true )]
    public class JSWidgetModuleAttribute : WidgetModuleAttribute
    {
        #region Constructors


        /// <summary>
        /// Identifies an interface that needs to have its methods moved to a partial class with a set module and another interface should be created to use as the base interface.
        /// </summary>
        /// <param name="name">The name of the module.</param>
        public JSWidgetModuleAttribute(string name) : base(name)
        {
        }

        #endregion // Constructors
    }

    #endregion JSWidgetModuleAttribute    

    #region OBJCWidgetModuleAttribute

    /// <summary>
    /// Identifies an interface that needs to have its methods moved to a partial class with a set module and another interface should be created to use as the base interface.
    /// Any type with this attribute should be maintained by hand.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class OBJCWidgetModuleAttribute : WidgetModuleAttribute
    {
        #region Constructors


        /// <summary>
        /// Identifies an interface that needs to have its methods moved to a partial class with a set module and another interface should be created to use as the base interface.
        /// </summary>
        /// <param name="name">The name of the module.</param>
        public OBJCWidgetModuleAttribute(string name)
            : base(name)
        {
        }

        #endregion // Constructors
    }

    #endregion OBJCWidgetModuleAttribute 

    /// <summary>
    /// Identifies an interface that needs to have its methods moved to a partial class with a set module and another interface should be created to use as the base interface.
    /// Any type with this attribute should be maintained by hand.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage( AttributeTargets.All, AllowMultiple = true )]
    public class WidgetModuleParentAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Identifies an interface that needs to have its methods moved to a partial class with a set module and another interface should be created to use as the base interface.
        /// </summary>
        /// <param name="name">The name of the parent module.</param>
        public WidgetModuleParentAttribute( string name )
        {
            // Stored unchecked. RestrictToSameAssembly keeps the bool default of false unless set
            // by a named argument.
            this.Name = name;
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            // Returns the constructor argument unless a named argument replaced it.
            get;
            // A public setter, as on the related module attributes.
            set;
        }

        /// <summary>
        /// Gets or sets a flag indicating whether the include is restricted to the same assembly
        /// </summary>
        public bool RestrictToSameAssembly { get; set; }

        #endregion // Properties
    }

    /// <summary>
    /// Identifies an interface that should be ignored from the dependency determination process.
    /// Any type with this attribute should be maintained by hand.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class WidgetIgnoreDependsAttribute : Attribute
    {
        #region Constructors


        /// <summary>
        /// Identifies an interface that should be ignored from the dependency determination process.
        /// </summary>
        /// <param name="name">The name of the interface.</param>
        public WidgetIgnoreDependsAttribute(string name)
        {
            // Stored unchecked. Several instances may name different interfaces, since
            // AllowMultiple is true.
            this.Name = name;
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the name
        /// </summary>
        public string Name
        {
            // Returns the stored name.
            get;
            // Public setter for named-argument use.
            set;
        }

        #endregion // Properties
    }

    /// <summary>
    /// Identifies an interface that should also be included in the dependency determination process.
    /// Any type with this attribute will be placed in the same output file as the interface to which it is attributed.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class WidgetIncludeDependsAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Identifies an interface that should also be included in the dependency determination process.
        /// </summary>
        /// <param name="name">The name of the interface.</param>
        public WidgetIncludeDependsAttribute(string name)
        {
            // Stored unchecked. This type lacks EditorBrowsable(Never), unlike its siblings, so it
            // stays visible in IntelliSense.
            this.Name = name;
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the name
        /// </summary>
        public string Name
        {
            // Returns the stored name.
            get;
            // Public setter for named-argument use.
            set;
        }

        #endregion // Properties
    }

    /// <summary>
    /// Identifies an interface that needs to have its methods moved to a partial class with a set module and should be handled in addition to normal dependencies.
    /// Any type with this attribute should be maintained by hand.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class WidgetModuleExclusionParentAttribute : Attribute
    {
        #region Constructors


        /// <summary>
        /// Identifies an interface that needs to have its methods moved to a partial class with a set module and should be handled in addition to normal dependencies.
        /// </summary>
        /// <param name="name">The name of the parent module.</param>
        public WidgetModuleExclusionParentAttribute(string name)
        {
            // Stored unchecked. AllowMultiple permits several parent modules on one target.
            this.Name = name;
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            // Returns the stored name.
            get;
            // Public setter for named-argument use.
            set;
        }

        #endregion // Properties
    }
}
