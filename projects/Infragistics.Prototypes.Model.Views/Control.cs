namespace Infragistics.Prototypes.Model.Views {
    using System;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.UX.Logging;
    using System.CodeDom.Compiler;
    using Infragistics.Prototypes.Model.Views.Platforms;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Model.Views.Design;
    using Type = System.Type;

    /// <summary>
    /// Class that represents a control.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract class Control : ViewElement, ICustomBounds
    {
    #region Property Declarations

    private string _style;
    private double _opacity;
    private bool _isVisible;
    private bool _isEnabled;
    private string _tooltip;

    #endregion

    #region Type Members

    /// <summary>
    /// Data Type
    /// </summary>
    public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "Control", DataTypeKind.CompositeType, typeof(Control), typeof(ViewElement), null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);
    
    /// <summary>
    /// Style Property
    /// </summary>
    public static readonly DataProperty StyleProperty = DataProperty.Create(DataTypeInstance, "Style", typeof(string), string.Empty);
    
    /// <summary>
    /// Opacity Property
    /// </summary>
    public static readonly DataProperty OpacityProperty = DataProperty.Create(DataTypeInstance, "Opacity", typeof(double), 1.0);
    
    /// <summary>
    /// IsVisible Property
    /// </summary>
    public static readonly DataProperty IsVisibleProperty = DataProperty.Create(DataTypeInstance, "IsVisible", typeof(bool), true);

    /// <summary>
    /// IsEnabled Property
    /// </summary>
    public static readonly DataProperty IsEnabledProperty = DataProperty.Create(DataTypeInstance, "IsEnabled", typeof(bool), true);
    
    /// <summary>
    /// Tooltip Property
    /// </summary>
    public static readonly DataProperty TooltipProperty = DataProperty.Create(DataTypeInstance, "Tooltip", typeof(string), string.Empty);
    
    /// <summary>
    /// Click Event
    /// </summary>
    public static readonly DataEvent ClickEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "Click");
    
    /// <summary>
    /// DoubleClick Event
    /// </summary>
    public static readonly DataEvent DoubleClickEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "DoubleClick");
    
    /// <summary>
    /// MouseOver Event
    /// </summary>
    public static readonly DataEvent MouseOverEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "MouseOver");
    
    /// <summary>
    /// MouseOut Event
    /// </summary>
    public static readonly DataEvent MouseOutEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "MouseOut");
    
    /// <summary>
    /// RightClick Event
    /// </summary>
    public static readonly DataEvent RightClickEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "RightClick");
    
    /// <summary>
    /// PressAndHold Event
    /// </summary>
    public static readonly DataEvent PressAndHoldEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "PressAndHold");
    
    /// <summary>
    /// SwipeLeft Event
    /// </summary>
    public static readonly DataEvent SwipeLeftEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "SwipeLeft");
    
    /// <summary>
    /// SwipeRight Event
    /// </summary>
    public static readonly DataEvent SwipeRightEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "SwipeRight");
    
    /// <summary>
    /// SwipeUp Event
    /// </summary>
    public static readonly DataEvent SwipeUpEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "SwipeUp");
    
    /// <summary>
    /// SwipeDown Event
    /// </summary>
    public static readonly DataEvent SwipeDownEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "SwipeDown");
    
    /// <summary>
    /// DoMouseOver Action
    /// </summary>
    public static readonly DataAction DoMouseOverAction = new DataAction(DataTypeInstance, "DoMouseOver", Type.EmptyTypes, (t, args) => ((Control)t).PerformDoMouseOver(), MouseOverEvent);
    
    /// <summary>
    /// DoMouseOut Action
    /// </summary>
    public static readonly DataAction DoMouseOutAction = new DataAction(DataTypeInstance, "DoMouseOut", Type.EmptyTypes, (t, args) => ((Control)t).PerformDoMouseOut(), MouseOutEvent);
    
    /// <summary>
    /// DoClick Action
    /// </summary>
    public static readonly DataAction DoClickAction = new DataAction(DataTypeInstance, "DoClick", Type.EmptyTypes, (t, args) => ((Control)t).PerformDoClick(), ClickEvent);
    
    /// <summary>
    /// DoDoubleClick Action
    /// </summary>
    public static readonly DataAction DoDoubleClickAction = new DataAction(DataTypeInstance, "DoDoubleClick", Type.EmptyTypes, (t, args) => ((Control)t).PerformDoDoubleClick(), DoubleClickEvent);
    
    /// <summary>
    /// DoRightClick Action
    /// </summary>
    public static readonly DataAction DoRightClickAction = new DataAction(DataTypeInstance, "DoRightClick", Type.EmptyTypes, (t, args) => ((Control)t).PerformDoRightClick(), RightClickEvent);
    
    /// <summary>
    /// Load the definitions of type members.
    /// </summary>
    /// <param name="type">The type whose members are being loaded.</param>
    /// <param name="collection">The collection into which the members are to be loaded.</param>
    private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
        collection.Capacity = 19;
        collection.Add(StyleProperty);
        collection.Add(OpacityProperty);
        collection.Add(IsVisibleProperty);
        collection.Add(IsEnabledProperty);
        collection.Add(TooltipProperty);
        collection.Add(DoMouseOverAction);
        collection.Add(DoMouseOutAction);
        collection.Add(DoClickAction);
        collection.Add(DoDoubleClickAction);
        collection.Add(DoRightClickAction);
        collection.Add(ClickEvent);
        collection.Add(DoubleClickEvent);
        collection.Add(MouseOverEvent);
        collection.Add(MouseOutEvent);
        collection.Add(RightClickEvent);
        collection.Add(PressAndHoldEvent);
        collection.Add(SwipeLeftEvent);
        collection.Add(SwipeRightEvent);
        collection.Add(SwipeUpEvent);
        collection.Add(SwipeDownEvent);
    }
    
    /// <summary>
    /// Gets the data type of the object.
    /// </summary>
    /// <returns>The 'Control' object type.</returns>
    public override DataType GetDataType() {
        return DataTypeInstance;
    }
    
    static Control()
    {
        DataObjectImpl.SetMetadataCapacity(ClickEvent, 1);
        var eventMetadata = new DesignEventMetadata(ClickEvent);
        eventMetadata.AutoRevertEvent = ClickEvent;
        var designEventMetadataInputKindsArray = eventMetadata.InputKinds;
        designEventMetadataInputKindsArray.Capacity = 2;
        designEventMetadataInputKindsArray.Add(InputKind.Mouse);
        designEventMetadataInputKindsArray.Add(InputKind.Touch);
        DataObjectImpl.AddMetadata(ClickEvent, eventMetadata);
        DataObjectImpl.SetMetadataCapacity(DoubleClickEvent, 1);
        var eventMetadata2 = new DesignEventMetadata(DoubleClickEvent);
        eventMetadata2.AutoRevertEvent = DoubleClickEvent;
        var designEventMetadataInputKindsArray2 = eventMetadata2.InputKinds;
        designEventMetadataInputKindsArray2.Capacity = 2;
        designEventMetadataInputKindsArray2.Add(InputKind.Mouse);
        designEventMetadataInputKindsArray2.Add(InputKind.Touch);
        DataObjectImpl.AddMetadata(DoubleClickEvent, eventMetadata2);
        DataObjectImpl.SetMetadataCapacity(MouseOverEvent, 1);
        var eventMetadata3 = new DesignEventMetadata(MouseOverEvent);
        eventMetadata3.AutoRevertEvent = MouseOutEvent;
        eventMetadata3.AutoRevertByDefault = true;
        var designEventMetadataInputKindsArray3 = eventMetadata3.InputKinds;
        designEventMetadataInputKindsArray3.Capacity = 1;
        designEventMetadataInputKindsArray3.Add(InputKind.Mouse);
        DataObjectImpl.AddMetadata(MouseOverEvent, eventMetadata3);
        DataObjectImpl.SetMetadataCapacity(MouseOutEvent, 1);
        var eventMetadata4 = new DesignEventMetadata(MouseOutEvent);
        eventMetadata4.Ignore = true;
        var designEventMetadataInputKindsArray4 = eventMetadata4.InputKinds;
        designEventMetadataInputKindsArray4.Capacity = 1;
        designEventMetadataInputKindsArray4.Add(InputKind.Mouse);
        DataObjectImpl.AddMetadata(MouseOutEvent, eventMetadata4);
        DataObjectImpl.SetMetadataCapacity(RightClickEvent, 1);
        var eventMetadata5 = new DesignEventMetadata(RightClickEvent);
        eventMetadata5.AutoRevertEvent = RightClickEvent;
        var designEventMetadataInputKindsArray5 = eventMetadata5.InputKinds;
        designEventMetadataInputKindsArray5.Capacity = 1;
        designEventMetadataInputKindsArray5.Add(InputKind.Mouse);
        DataObjectImpl.AddMetadata(RightClickEvent, eventMetadata5);
        DataObjectImpl.SetMetadataCapacity(PressAndHoldEvent, 1);
        var eventMetadata6 = new DesignEventMetadata(PressAndHoldEvent);
        eventMetadata6.AutoRevertEvent = PressAndHoldEvent;
        var designEventMetadataInputKindsArray6 = eventMetadata6.InputKinds;
        designEventMetadataInputKindsArray6.Capacity = 1;
        designEventMetadataInputKindsArray6.Add(InputKind.Touch);
        DataObjectImpl.AddMetadata(PressAndHoldEvent, eventMetadata6);
        DataObjectImpl.SetMetadataCapacity(SwipeLeftEvent, 1);
        var eventMetadata7 = new DesignEventMetadata(SwipeLeftEvent);
        eventMetadata7.AutoRevertEvent = SwipeRightEvent;
        eventMetadata7.AutoRevertByDefault = true;
        var designEventMetadataInputKindsArray7 = eventMetadata7.InputKinds;
        designEventMetadataInputKindsArray7.Capacity = 1;
        designEventMetadataInputKindsArray7.Add(InputKind.Touch);
        eventMetadata7.SubCategory = "Swipes";
        DataObjectImpl.AddMetadata(SwipeLeftEvent, eventMetadata7);
        DataObjectImpl.SetMetadataCapacity(SwipeRightEvent, 1);
        var eventMetadata8 = new DesignEventMetadata(SwipeRightEvent);
        eventMetadata8.AutoRevertEvent = SwipeLeftEvent;
        eventMetadata8.AutoRevertByDefault = true;
        var designEventMetadataInputKindsArray8 = eventMetadata8.InputKinds;
        designEventMetadataInputKindsArray8.Capacity = 1;
        designEventMetadataInputKindsArray8.Add(InputKind.Touch);
        eventMetadata8.SubCategory = "Swipes";
        DataObjectImpl.AddMetadata(SwipeRightEvent, eventMetadata8);
        DataObjectImpl.SetMetadataCapacity(SwipeUpEvent, 1);
        var eventMetadata9 = new DesignEventMetadata(SwipeUpEvent);
        eventMetadata9.AutoRevertEvent = SwipeDownEvent;
        eventMetadata9.AutoRevertByDefault = true;
        var designEventMetadataInputKindsArray9 = eventMetadata9.InputKinds;
        designEventMetadataInputKindsArray9.Capacity = 1;
        designEventMetadataInputKindsArray9.Add(InputKind.Touch);
        eventMetadata9.SubCategory = "Swipes";
        DataObjectImpl.AddMetadata(SwipeUpEvent, eventMetadata9);
        DataObjectImpl.SetMetadataCapacity(SwipeDownEvent, 1);
        var eventMetadata10 = new DesignEventMetadata(SwipeDownEvent);
        eventMetadata10.AutoRevertEvent = SwipeUpEvent;
        eventMetadata10.AutoRevertByDefault = true;
        var designEventMetadataInputKindsArray10 = eventMetadata10.InputKinds;
        designEventMetadataInputKindsArray10.Capacity = 1;
        designEventMetadataInputKindsArray10.Add(InputKind.Touch);
        eventMetadata10.SubCategory = "Swipes";
        DataObjectImpl.AddMetadata(SwipeDownEvent, eventMetadata10);
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Creates a new instance of the <see cref="Control"/> class.
    /// </summary>
    public Control() {
        Initialize();
    }
    #endregion

    #region Actions

    /// <summary>
    /// Inits 'DoMouseOver' action on this object.
    /// </summary>
    public void DoMouseOver() {
        DataObjectImpl.Invoke(this, DoMouseOverAction, PerformDoMouseOver);
    }
    
    /// <summary>
    /// Inits 'DoMouseOut' action on this object.
    /// </summary>
    public void DoMouseOut() {
        DataObjectImpl.Invoke(this, DoMouseOutAction, PerformDoMouseOut);
    }
    
    /// <summary>
    /// Inits 'DoClick' action on this object.
    /// </summary>
    public void DoClick() {
        DataObjectImpl.Invoke(this, DoClickAction, PerformDoClick);
    }
    
    /// <summary>
    /// Inits 'DoDoubleClick' action on this object.
    /// </summary>
    public void DoDoubleClick() {
        DataObjectImpl.Invoke(this, DoDoubleClickAction, PerformDoDoubleClick);
    }
    
    /// <summary>
    /// Inits 'DoRightClick' action on this object.
    /// </summary>
    public void DoRightClick() {
        DataObjectImpl.Invoke(this, DoRightClickAction, PerformDoRightClick);
    }
    #endregion
    
    #region Overrides

    /// <summary>
    /// Writes the property value(s) to a serializer.
    /// </summary>
    /// <param name="writer">The <see cref="IDataPropertyWriter"/> to which to write the serialized property values.</param>
    protected override void WriteValues(IDataPropertyWriter writer) {
        writer.WriteString(StyleProperty, _style);
        writer.WriteDouble(OpacityProperty, _opacity);
        writer.WriteBool(IsVisibleProperty, _isVisible);
        writer.WriteBool(IsEnabledProperty, _isEnabled);
        writer.WriteString(TooltipProperty, _tooltip);
        base.WriteValues(writer);
    }
    
    /// <summary>
    /// Retrieves the value of the specified data property that is associated with this instance.
    /// </summary>
    /// <param name="prop">A <see cref="DataProperty"/> that defines a data property associated with this instance.</param>
    /// <param name="createDefaultInstance">true to create and cache an instance of a ReferenceType if that type is null; otherwise, false.</param>
    /// <returns>The value of the property specified by the 'prop' parameter that is present in this object instance.</returns>
    protected override object GetValue(DataProperty prop, bool createDefaultInstance) {
        switch (prop.Name.Length) {
            case 5:
                if (prop == StyleProperty){
                    return Style;
                }
                break;
            case 7:
                if (prop == OpacityProperty){
                    return Opacity;
                }
                if (prop == TooltipProperty){
                    return Tooltip;
                }
                break;
            case 9:
                if (prop == IsVisibleProperty){
                    return IsVisible;
                }
                if (prop == IsEnabledProperty){
                    return IsEnabled;
                }
                break;
        }
        return base.GetValue(prop, createDefaultInstance);
    }
    
    /// <summary>
    /// Sets the data property value on this instance.
    /// </summary>
    /// <param name="prop">A <see cref="DataProperty"/> that defines a data property associated with this instance.</param>
    /// <param name="value">The value.</param>
    protected override void SetValue(DataProperty prop, object value) {
        switch (prop.Name.Length) {
            case 5:
                if (prop == StyleProperty) {
                    Style = (string)value;
                    return;
                }
                break;
            case 7:
                if (prop == OpacityProperty) {
                    Opacity = (double)value;
                    return;
                }
                if (prop == TooltipProperty) {
                    Tooltip = (string)value;
                    return;
                }
                break;
            case 9:
                if (prop == IsVisibleProperty) {
                    IsVisible = (bool)value;
                    return;
                }
                if (prop == IsEnabledProperty) {
                    IsEnabled = (bool)value;
                    return;
                }
                break;
        }
        base.SetValue(prop, value);
    }
    #endregion
    #region Event Raising and Doers

    /// <summary>
    /// Raises the MouseOver event.
    /// </summary>
    private void PerformDoMouseOver() {
        Raise(MouseOverEvent, EventArgs.Empty);
    }
    
    /// <summary>
    /// Raises the MouseOut event.
    /// </summary>
    private void PerformDoMouseOut() {
        Raise(MouseOutEvent, EventArgs.Empty);
    }
    
    /// <summary>
    /// Raises the Click event.
    /// </summary>
    private void PerformDoClick() {
        Raise(ClickEvent, EventArgs.Empty);
    }
    
    /// <summary>
    /// Raises the DoubleClick event.
    /// </summary>
    private void PerformDoDoubleClick() {
        Raise(DoubleClickEvent, EventArgs.Empty);
    }
    
    /// <summary>
    /// Raises the RightClick event.
    /// </summary>
    private void PerformDoRightClick() {
        Raise(RightClickEvent, EventArgs.Empty);
    }
    #endregion
    #region Initialize

    /// <summary>
    /// Method Initialize, initializes the values.
    /// </summary>
    private void Initialize() {
        Style = string.Empty;
        Opacity = 1;
        IsVisible = true;
        IsEnabled = true;
        Tooltip = string.Empty;
    }
    #endregion
    #region Properties

    /// <summary>
    /// Gets / Sets the value of 'Style'.
    /// </summary>
    /// <exception cref="System.ArgumentNullException">'value' is null.</exception>
    public string Style {
        get {
            return _style;
        }
        set {
            if (_style != value) {
                DataObjectImpl.ValidateStringValue(value, "Style");
                DataObjectImpl.SetValue(this, StyleProperty, value, null, ref _style);
            }
        }
    }
    
    /// <summary>
    /// Gets / Sets the value of 'Opacity'.
    /// </summary>
    public double Opacity {
        get {
            return _opacity;
        }
        set {
            if (_opacity != value) {
                DataObjectImpl.SetValue(this, OpacityProperty, value, null, ref _opacity);
            }
        }
    }
    
    /// <summary>
    /// Gets / Sets the value of 'IsVisible'.
    /// </summary>
    public bool IsVisible {
        get {
            return _isVisible;
        }
        set {
            if (_isVisible != value) {
                DataObjectImpl.SetValue(this, IsVisibleProperty, value, null, ref _isVisible);
            }
        }
    }
    
    /// <summary>
    /// Gets / Sets the value of 'IsEnabled'.
    /// </summary>
    public bool IsEnabled {
        get {
            return _isEnabled;
        }
        set {
            if (_isEnabled != value) {
                DataObjectImpl.SetValue(this, IsEnabledProperty, value, (a, b) => this.OnIsEnabledPropertyChanged(a, b), ref _isEnabled);
            }
        }
    }

    /// <summary>
    /// Called after the <see cref="IsEnabled"/> value has changed.
    /// </summary>
    protected virtual void OnIsEnabledPropertyChanged(bool oldValue, bool newValue) {
    }
    
    /// <summary>
    /// Gets / Sets the value of 'Tooltip'.
    /// </summary>
    /// <exception cref="System.ArgumentNullException">'value' is null.</exception>
    public string Tooltip {
        get {
            return _tooltip;
        }
        set {
            if (_tooltip != value) {
                DataObjectImpl.ValidateStringValue(value, "Tooltip");
                DataObjectImpl.SetValue(this, TooltipProperty, value, null, ref _tooltip);
            }
        }
    }

    /// <summary>
    /// Gets the parent DataContainer of the this DataElement
    /// </summary>
    public IContainer ParentContainer {
        get
        {
            for (ViewElement parent = ParentElement; parent != null; parent = parent.ParentElement)
            {
                IContainer container = parent as IContainer;

                if (container != null)
                    return container;
            }

            return null;
        }
    }

    /// <summary>
    /// Gets the parent control of the this DataElement
    /// </summary>
    public Control ParentControl
    {
        get
        {
            Control control = ParentElement as Control;

            if (control != null)
                return control;

            return null;
        }
    }
    /// <summary>
    /// Gets the owner Content of this control.
    /// </summary>
    public Content OwnerContent {
        get { var ownerLayer = OwnerLayer;  return ownerLayer != null ? ownerLayer.Content : null; }
    }
    /// <summary>
    /// Gets the owner Layer of this control.
    /// </summary>
    public Layer OwnerLayer {
        get
        {
            Control c = this;
            while (c != null) {
                Layer layer = c as Layer;
                if (layer != null)
                    return layer;
                c = c.ParentControl;
            }
            return null;
        }
    }
    #endregion
    #region Events

    /// <summary>
    /// Occurs when Click.
    /// </summary>
    public event EventHandler<EventArgs> Click {
        add {
            DataObjectImpl.Subscribe(this, ClickEvent, value);
        }
        remove {
            DataObjectImpl.Unsubscribe(this, value);
        }
    }
    
    /// <summary>
    /// Occurs when DoubleClick.
    /// </summary>
    public event EventHandler<EventArgs> DoubleClick {
        add {
            DataObjectImpl.Subscribe(this, DoubleClickEvent, value);
        }
        remove {
            DataObjectImpl.Unsubscribe(this, value);
        }
    }
    
    /// <summary>
    /// Occurs when MouseOver.
    /// </summary>
    public event EventHandler<EventArgs> MouseOver {
        add {
            DataObjectImpl.Subscribe(this, MouseOverEvent, value);
        }
        remove {
            DataObjectImpl.Unsubscribe(this, value);
        }
    }
    
    /// <summary>
    /// Occurs when MouseOut.
    /// </summary>
    public event EventHandler<EventArgs> MouseOut {
        add {
            DataObjectImpl.Subscribe(this, MouseOutEvent, value);
        }
        remove {
            DataObjectImpl.Unsubscribe(this, value);
        }
    }
    
    /// <summary>
    /// Occurs when RightClick.
    /// </summary>
    public event EventHandler<EventArgs> RightClick {
        add {
            DataObjectImpl.Subscribe(this, RightClickEvent, value);
        }
        remove {
            DataObjectImpl.Unsubscribe(this, value);
        }
    }
    
    /// <summary>
    /// Occurs when PressAndHold.
    /// </summary>
    public event EventHandler<EventArgs> PressAndHold {
        add {
            DataObjectImpl.Subscribe(this, PressAndHoldEvent, value);
        }
        remove {
            DataObjectImpl.Unsubscribe(this, value);
        }
    }
    
    /// <summary>
    /// Occurs when SwipeLeft.
    /// </summary>
    public event EventHandler<EventArgs> SwipeLeft {
        add {
            DataObjectImpl.Subscribe(this, SwipeLeftEvent, value);
        }
        remove {
            DataObjectImpl.Unsubscribe(this, value);
        }
    }
    
    /// <summary>
    /// Occurs when SwipeRight.
    /// </summary>
    public event EventHandler<EventArgs> SwipeRight {
        add {
            DataObjectImpl.Subscribe(this, SwipeRightEvent, value);
        }
        remove {
            DataObjectImpl.Unsubscribe(this, value);
        }
    }
    
    /// <summary>
    /// Occurs when SwipeUp.
    /// </summary>
    public event EventHandler<EventArgs> SwipeUp {
        add {
            DataObjectImpl.Subscribe(this, SwipeUpEvent, value);
        }
        remove {
            DataObjectImpl.Unsubscribe(this, value);
        }
    }
    
    /// <summary>
    /// Occurs when SwipeDown.
    /// </summary>
    public event EventHandler<EventArgs> SwipeDown {
        add {
            DataObjectImpl.Subscribe(this, SwipeDownEvent, value);
        }
        remove {
            DataObjectImpl.Unsubscribe(this, value);
        }
    }
    #endregion
    #region ICustomBounds Members

    /// <summary>
    /// Gets the bounds of this instance.
    /// </summary>
    /// <returns>The bounds.</returns>
    public Bounds GetBounds() {
        return GetControlBounds();
    }

    /// <summary>
    /// Sets the bounds of this instance.
    /// </summary>
    /// <param name="bounds">The bounds.</param>
    public void SetBounds(Bounds bounds) {
        SetControlBounds(bounds);
    }
    /// <summary>
    /// Gets the bounds of this instance; default implementation is using the Panel attached properties for bounds.
    /// </summary>
    /// <returns>The bounds.</returns>
    protected virtual Bounds GetControlBounds() {
        return Panel.GetBounds(this);
    }
    /// <summary>
    /// Sets the bounds of this instance; default implementation is using the Panel attached properties for bounds.
    /// </summary>
    /// <param name="bounds">The bounds.</param>
    protected virtual void SetControlBounds(Bounds bounds) {
        Panel.SetBounds(this, bounds);
    }
    #endregion
}
}
