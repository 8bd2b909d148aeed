using System;
using System.Linq;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Model.Views
{
    #region Control

    /// <summary>
    /// Represents an element that can be displayed in a view.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract class Control : ViewElement, Infragistics.Prototypes.Model.Design.ICustomBounds
    {

    #region Basic

        #region Data Type / Data Properties / Data Events / Data Actions

        /// <summary>
        /// Data type information for the <see cref="Control"/> type.
        /// </summary>
        public static readonly DataType DataTypeInstance;

        /// <summary>
        /// Represents information about the <see cref="Style"/> property. The property specifies the CSS class to use for
        /// formatting the control's UI.
        /// </summary>
        public static readonly DataProperty StyleProperty;

        /// <summary>
        /// Represents information about the <see cref="Opacity"/> property. The value of the property determines the opacity
        /// of the control's UI.
        /// </summary>
        public static readonly DataProperty OpacityProperty;

        /// <summary>
        /// Represents information about the <see cref="IsVisible"/> property. If the property is set to true, the view
        /// element will be visible.
        /// </summary>
        public static readonly DataProperty IsVisibleProperty;

        /// <summary>
        /// Represents information about the <see cref="Tooltip"/> property. The value of the property will be displayed as
        /// part of the control's UI.
        /// </summary>
        public static readonly DataProperty TooltipProperty;

        /// <summary>
        /// Represents information about the <see cref="IsEnabled"/> property.
        /// </summary>
        public static readonly DataProperty IsEnabledProperty;

        /// <summary>
        /// Represents information about the <see cref="Click"/> event. The event is raised when the control is clicked.
        /// </summary>
        public static readonly DataEvent ClickEvent;

        /// <summary>
        /// Represents information about the <see cref="DoubleClick"/> event. The event is raised when the control is
        /// double-clicked.
        /// </summary>
        public static readonly DataEvent DoubleClickEvent;

        /// <summary>
        /// Represents information about the <see cref="MouseOver"/> event. The event is raised when the mouse pointer
        /// moves over the control.
        /// </summary>
        public static readonly DataEvent MouseOverEvent;

        /// <summary>
        /// Represents information about the <see cref="MouseOut"/> event. The event is raised when the mouse pointer
        /// leaves the control.
        /// </summary>
        public static readonly DataEvent MouseOutEvent;

        /// <summary>
        /// Represents information about the <see cref="RightClick"/> event. The event is raised when the control is
        /// right-clicked.
        /// </summary>
        public static readonly DataEvent RightClickEvent;

        /// <summary>
        /// Represents information about the <see cref="PressAndHold"/> event.
        /// </summary>
        public static readonly DataEvent PressAndHoldEvent;

        /// <summary>
        /// Represents information about the <see cref="SwipeLeft"/> event.
        /// </summary>
        public static readonly DataEvent SwipeLeftEvent;

        /// <summary>
        /// Represents information about the <see cref="SwipeRight"/> event.
        /// </summary>
        public static readonly DataEvent SwipeRightEvent;

        /// <summary>
        /// Represents information about the <see cref="SwipeUp"/> event.
        /// </summary>
        public static readonly DataEvent SwipeUpEvent;

        /// <summary>
        /// Represents information about the <see cref="SwipeDown"/> event.
        /// </summary>
        public static readonly DataEvent SwipeDownEvent;

        /// <summary>
        /// Represents information about the <see cref="DoMouseOver"/> action.
        /// </summary>
        public static readonly DataAction DoMouseOverAction;

        /// <summary>
        /// Represents information about the <see cref="DoMouseOut"/> action.
        /// </summary>
        public static readonly DataAction DoMouseOutAction;

        /// <summary>
        /// Represents information about the <see cref="DoClick"/> action.
        /// </summary>
        public static readonly DataAction DoClickAction;

        /// <summary>
        /// Represents information about the <see cref="DoDoubleClick"/> action.
        /// </summary>
        public static readonly DataAction DoDoubleClickAction;

        /// <summary>
        /// Represents information about the <see cref="DoRightClick"/> action.
        /// </summary>
        public static readonly DataAction DoRightClickAction;

        /// <summary>
        /// Initializes the data type and members.
        /// </summary>
        static Control()
        {
            // DataTypeInstance must be created first, because every DataProperty, DataEvent and
            // DataAction below is registered against it. ThrowCreateInstanceNotSupported is passed
            // because the class is abstract and has no instance to create. LoadTypeMembers is
            // handed over as a callback rather than being called here.
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "Control",
                DataTypeKind.Class, typeof(Control), typeof(ViewElement), null, Infragistics.Models.Data.DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);
            StyleProperty = DataProperty.Create(DataTypeInstance, "Style", typeof(String), String.Empty, DataPropertyFlags.None);
            OpacityProperty = DataProperty.Create(DataTypeInstance, "Opacity", typeof(Double), 1d, DataPropertyFlags.None);
            IsVisibleProperty = DataProperty.Create(DataTypeInstance, "IsVisible", typeof(Boolean), true, DataPropertyFlags.None);
            TooltipProperty = DataProperty.Create(DataTypeInstance, "Tooltip", typeof(String), String.Empty, DataPropertyFlags.None);
            IsEnabledProperty = DataProperty.Create(DataTypeInstance, "IsEnabled", typeof(Boolean), true, DataPropertyFlags.None);
            ClickEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "Click");
            DoubleClickEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "DoubleClick");
            MouseOverEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "MouseOver");
            MouseOutEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "MouseOut");
            RightClickEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "RightClick");
            PressAndHoldEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "PressAndHold");
            SwipeLeftEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "SwipeLeft");
            SwipeRightEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "SwipeRight");
            SwipeUpEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "SwipeUp");
            SwipeDownEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "SwipeDown");
            // Each action casts its target to Control and calls the matching private performer.
            // The last argument ties the action to the event that performer raises, such as
            // DoClick to Click.
            DoMouseOverAction = new DataAction(DataTypeInstance, "DoMouseOver", null, (t, args) => ((Control)t).PerformDoMouseOver(), MouseOverEvent);
            DoMouseOutAction = new DataAction(DataTypeInstance, "DoMouseOut", null, (t, args) => ((Control)t).PerformDoMouseOut(), MouseOutEvent);
            DoClickAction = new DataAction(DataTypeInstance, "DoClick", null, (t, args) => ((Control)t).PerformDoClick(), ClickEvent);
            DoDoubleClickAction = new DataAction(DataTypeInstance, "DoDoubleClick", null, (t, args) => ((Control)t).PerformDoDoubleClick(), DoubleClickEvent);
            DoRightClickAction = new DataAction(DataTypeInstance, "DoRightClick", null, (t, args) => ((Control)t).PerformDoRightClick(), RightClickEvent);
            // The metadata capacity of 1 matches the single AddMetadata call made for this member.
            // Adding more metadata to it means raising this capacity.
            DataObjectImpl.SetMetadataCapacity(IsEnabledProperty, 1);
            var metadataOf_IsEnabled = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            metadataOf_IsEnabled.SetDescription = GetSetDescription;
            DataObjectImpl.AddMetadata(IsEnabledProperty, metadataOf_IsEnabled);
            DataObjectImpl.SetMetadataCapacity(ClickEvent, 1);
            var metadataOf_Click = new Infragistics.Prototypes.Model.Views.Design.DesignEventMetadata(ClickEvent);
            // Click, DoubleClick, RightClick and PressAndHold name themselves as their auto-revert
            // event. MouseOver and the four swipes name a partner event instead.
            metadataOf_Click.AutoRevertEvent = ClickEvent;
            var inputKindsOf_Click = metadataOf_Click.InputKinds;
            // The capacity equals the number of input kinds added right after it. Click and
            // DoubleClick take both Mouse and Touch, MouseOver, MouseOut and RightClick take Mouse
            // only, and PressAndHold and the swipes take Touch only.
            inputKindsOf_Click.Capacity = 2;
            inputKindsOf_Click.Add(Infragistics.Prototypes.Model.Views.Platforms.InputKind.Mouse);
            inputKindsOf_Click.Add(Infragistics.Prototypes.Model.Views.Platforms.InputKind.Touch);
            DataObjectImpl.AddMetadata(ClickEvent, metadataOf_Click);
            DataObjectImpl.SetMetadataCapacity(DoubleClickEvent, 1);
            var metadataOf_DoubleClick = new Infragistics.Prototypes.Model.Views.Design.DesignEventMetadata(DoubleClickEvent);
            metadataOf_DoubleClick.AutoRevertEvent = DoubleClickEvent;
            var inputKindsOf_DoubleClick = metadataOf_DoubleClick.InputKinds;
            inputKindsOf_DoubleClick.Capacity = 2;
            inputKindsOf_DoubleClick.Add(Infragistics.Prototypes.Model.Views.Platforms.InputKind.Mouse);
            inputKindsOf_DoubleClick.Add(Infragistics.Prototypes.Model.Views.Platforms.InputKind.Touch);
            DataObjectImpl.AddMetadata(DoubleClickEvent, metadataOf_DoubleClick);
            DataObjectImpl.SetMetadataCapacity(MouseOverEvent, 1);
            var metadataOf_MouseOver = new Infragistics.Prototypes.Model.Views.Design.DesignEventMetadata(MouseOverEvent);
            // MouseOver is paired with MouseOut and is the only pointer event with
            // AutoRevertByDefault set.
            metadataOf_MouseOver.AutoRevertEvent = MouseOutEvent;
            metadataOf_MouseOver.AutoRevertByDefault = true;
            var inputKindsOf_MouseOver = metadataOf_MouseOver.InputKinds;
            inputKindsOf_MouseOver.Capacity = 1;
            inputKindsOf_MouseOver.Add(Infragistics.Prototypes.Model.Views.Platforms.InputKind.Mouse);
            DataObjectImpl.AddMetadata(MouseOverEvent, metadataOf_MouseOver);
            DataObjectImpl.SetMetadataCapacity(MouseOutEvent, 1);
            var metadataOf_MouseOut = new Infragistics.Prototypes.Model.Views.Design.DesignEventMetadata(MouseOutEvent);
            // MouseOut is marked Ignore, while MouseOver still names it as its revert event. The
            // pairing therefore survives even though MouseOut itself is ignored in design
            // metadata.
            metadataOf_MouseOut.Ignore = true;
            var inputKindsOf_MouseOut = metadataOf_MouseOut.InputKinds;
            inputKindsOf_MouseOut.Capacity = 1;
            inputKindsOf_MouseOut.Add(Infragistics.Prototypes.Model.Views.Platforms.InputKind.Mouse);
            DataObjectImpl.AddMetadata(MouseOutEvent, metadataOf_MouseOut);
            DataObjectImpl.SetMetadataCapacity(RightClickEvent, 1);
            var metadataOf_RightClick = new Infragistics.Prototypes.Model.Views.Design.DesignEventMetadata(RightClickEvent);
            metadataOf_RightClick.AutoRevertEvent = RightClickEvent;
            var inputKindsOf_RightClick = metadataOf_RightClick.InputKinds;
            inputKindsOf_RightClick.Capacity = 1;
            inputKindsOf_RightClick.Add(Infragistics.Prototypes.Model.Views.Platforms.InputKind.Mouse);
            DataObjectImpl.AddMetadata(RightClickEvent, metadataOf_RightClick);
            DataObjectImpl.SetMetadataCapacity(PressAndHoldEvent, 1);
            var metadataOf_PressAndHold = new Infragistics.Prototypes.Model.Views.Design.DesignEventMetadata(PressAndHoldEvent);
            metadataOf_PressAndHold.AutoRevertEvent = PressAndHoldEvent;
            var inputKindsOf_PressAndHold = metadataOf_PressAndHold.InputKinds;
            inputKindsOf_PressAndHold.Capacity = 1;
            inputKindsOf_PressAndHold.Add(Infragistics.Prototypes.Model.Views.Platforms.InputKind.Touch);
            DataObjectImpl.AddMetadata(PressAndHoldEvent, metadataOf_PressAndHold);
            DataObjectImpl.SetMetadataCapacity(SwipeLeftEvent, 1);
            var metadataOf_SwipeLeft = new Infragistics.Prototypes.Model.Views.Design.DesignEventMetadata(SwipeLeftEvent);
            // The swipes revert on their opposite direction: Left with Right and Up with Down.
            // Each side names the other, so changing one pairing means changing its partner too.
            metadataOf_SwipeLeft.AutoRevertEvent = SwipeRightEvent;
            metadataOf_SwipeLeft.AutoRevertByDefault = true;
            var inputKindsOf_SwipeLeft = metadataOf_SwipeLeft.InputKinds;
            inputKindsOf_SwipeLeft.Capacity = 1;
            inputKindsOf_SwipeLeft.Add(Infragistics.Prototypes.Model.Views.Platforms.InputKind.Touch);
            // Only the four swipe events get a SubCategory. They all share the same "Swipes" text.
            metadataOf_SwipeLeft.SubCategory = "Swipes";
            DataObjectImpl.AddMetadata(SwipeLeftEvent, metadataOf_SwipeLeft);
            DataObjectImpl.SetMetadataCapacity(SwipeRightEvent, 1);
            var metadataOf_SwipeRight = new Infragistics.Prototypes.Model.Views.Design.DesignEventMetadata(SwipeRightEvent);
            metadataOf_SwipeRight.AutoRevertEvent = SwipeLeftEvent;
            metadataOf_SwipeRight.AutoRevertByDefault = true;
            var inputKindsOf_SwipeRight = metadataOf_SwipeRight.InputKinds;
            inputKindsOf_SwipeRight.Capacity = 1;
            inputKindsOf_SwipeRight.Add(Infragistics.Prototypes.Model.Views.Platforms.InputKind.Touch);
            metadataOf_SwipeRight.SubCategory = "Swipes";
            DataObjectImpl.AddMetadata(SwipeRightEvent, metadataOf_SwipeRight);
            DataObjectImpl.SetMetadataCapacity(SwipeUpEvent, 1);
            var metadataOf_SwipeUp = new Infragistics.Prototypes.Model.Views.Design.DesignEventMetadata(SwipeUpEvent);
            metadataOf_SwipeUp.AutoRevertEvent = SwipeDownEvent;
            metadataOf_SwipeUp.AutoRevertByDefault = true;
            var inputKindsOf_SwipeUp = metadataOf_SwipeUp.InputKinds;
            inputKindsOf_SwipeUp.Capacity = 1;
            inputKindsOf_SwipeUp.Add(Infragistics.Prototypes.Model.Views.Platforms.InputKind.Touch);
            metadataOf_SwipeUp.SubCategory = "Swipes";
            DataObjectImpl.AddMetadata(SwipeUpEvent, metadataOf_SwipeUp);
            DataObjectImpl.SetMetadataCapacity(SwipeDownEvent, 1);
            var metadataOf_SwipeDown = new Infragistics.Prototypes.Model.Views.Design.DesignEventMetadata(SwipeDownEvent);
            metadataOf_SwipeDown.AutoRevertEvent = SwipeUpEvent;
            metadataOf_SwipeDown.AutoRevertByDefault = true;
            var inputKindsOf_SwipeDown = metadataOf_SwipeDown.InputKinds;
            inputKindsOf_SwipeDown.Capacity = 1;
            inputKindsOf_SwipeDown.Add(Infragistics.Prototypes.Model.Views.Platforms.InputKind.Touch);
            metadataOf_SwipeDown.SubCategory = "Swipes";
            DataObjectImpl.AddMetadata(SwipeDownEvent, metadataOf_SwipeDown);
        }

        #region LoadTypeMembers

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            // The capacity of 20 equals the members added below: 5 properties, 5 actions and 10
            // events. Adding a member means raising it.
            collection.Capacity = 20;
            collection.Add(StyleProperty);
            collection.Add(OpacityProperty);
            collection.Add(IsVisibleProperty);
            collection.Add(TooltipProperty);
            collection.Add(IsEnabledProperty);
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

        #endregion

        /// <summary>
        /// Gets the data type that represents the object's strongly typed information.
        /// </summary>
        /// <returns>The data type of the object.</returns>
        public override DataType GetDataType()
        {
            // Always returns Control's static type description, whatever the runtime type, unless
            // a derived class overrides this method.
            return Control.DataTypeInstance;
        }

        #endregion
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="Control"/> type.
        /// </summary>
        public Control()
        {
            // The backing fields start at the language defaults (null, 0, false). Each value that
            // Initialize assigns differs from them, so every setter gets past its equality check
            // and goes through DataObjectImpl.SetValue. For example, _opacity goes from 0 to 1.
            Initialize();
        }

        #endregion
        #region Persistence

        /// <summary>
        /// Saves all values from this object's storage to the data writer.
        /// </summary>
        /// <param name="writer">An object that receives the property values.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            // This type's own properties are written before the base class's values. Any reader
            // that depends on that order must keep it.
            writer.WriteString(StyleProperty, _style);
            writer.WriteDouble(OpacityProperty, _opacity);
            writer.WriteBool(IsVisibleProperty, _isVisible);
            writer.WriteString(TooltipProperty, _tooltip);
            writer.WriteBool(IsEnabledProperty, _isEnabled);
            base.WriteValues(writer);
        }

        #endregion
        #region GetValue/SetValue

        /// <summary>
        /// When implemented in a derived class, returns the value of a property registered for this type.
        /// </summary>
        /// <param name="prop">The property to return the value for.</param>
        /// <param name="createDefaultInstance">If <b>true</b> and the property value is a nested
        /// data object and currently null, creates the default instance of the nested object
        /// and returns it after assigning it.</param>
        /// <returns>The value of the property.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            // Dispatch is by the length of the property name: "Style" is 5, "Opacity" and
            // "Tooltip" are 7, "IsVisible" and "IsEnabled" are 9. Renaming a property, or adding
            // one, means putting it under the case that matches its new length. Otherwise the
            // lookup falls through to the base class and this type's value is never returned.
            switch (prop.Name.Length)
            {
                case 5:
                {
                    if (prop == StyleProperty) { return Style; }
                    break;
                }
                case 7:
                {
                    if (prop == OpacityProperty) { return Opacity; }
                    if (prop == TooltipProperty) { return Tooltip; }
                    break;
                }
                case 9:
                {
                    if (prop == IsVisibleProperty) { return IsVisible; }
                    if (prop == IsEnabledProperty) { return IsEnabled; }
                    break;
                }
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// When implemented in a derived class, sets the value of a property registered for this type.
        /// </summary>
        /// <param name="prop">The property whose value is to be set.</param>
        /// <param name="value">The new value of the property.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            // Uses the same name-length dispatch as GetValue, so the two switches must be changed
            // together. The casts unbox exactly. A boxed Int32 passed for Opacity, or null passed
            // for either Boolean, throws instead of being converted.
            switch (prop.Name.Length)
            {
                case 5:
                {
                    if (prop == StyleProperty) { this.Style = (String)value; return; }
                    break;
                }
                case 7:
                {
                    if (prop == OpacityProperty) { this.Opacity = (Double)value; return; }
                    if (prop == TooltipProperty) { this.Tooltip = (String)value; return; }
                    break;
                }
                case 9:
                {
                    if (prop == IsVisibleProperty) { this.IsVisible = (Boolean)value; return; }
                    if (prop == IsEnabledProperty) { this.IsEnabled = (Boolean)value; return; }
                    break;
                }
            }
            base.SetValue(prop, value);
        }

        #endregion
        #region Performers

        private void PerformDoMouseOver()
        {
            // Every performer raises its event with EventArgs.Empty. None of these events carries
            // any data.
            Raise(MouseOverEvent, EventArgs.Empty);
        }

        private void PerformDoMouseOut()
        {
            Raise(MouseOutEvent, EventArgs.Empty);
        }

        private void PerformDoClick()
        {
            Raise(ClickEvent, EventArgs.Empty);
        }

        private void PerformDoDoubleClick()
        {
            Raise(DoubleClickEvent, EventArgs.Empty);
        }

        private void PerformDoRightClick()
        {
            Raise(RightClickEvent, EventArgs.Empty);
        }

        #endregion

    #endregion

        #region Initialize (Backing Fields)

        /// <summary>
        /// These values must stay equal to the defaults registered in the static constructor
        /// (String.Empty, 1, true, String.Empty, true). Otherwise a new instance would not hold its
        /// declared defaults.
        /// </summary>
        private void Initialize()
        {
            this.Style = String.Empty;
            this.Opacity = 1d;
            this.IsVisible = true;
            this.Tooltip = String.Empty;
            this.IsEnabled = true;
        }

        #endregion

        #region Style

        private string _style;

        /// <summary>
        /// The property specifies the CSS class to use for formatting the control's UI.
        /// </summary>
        public String Style
        {
            get
            {
                return _style;
            }
            set
            {
                // String inequality compares by value. Assigning an equal string skips both the
                // validation and SetValue, so nothing reaches DataObjectImpl.
                if (_style != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Style");
                    DataObjectImpl.SetValue(this, StyleProperty, value, null, ref _style);
                }
            }
        }

        #endregion
        #region Opacity

        private double _opacity;

        /// <summary>
        /// The value of the property determines the opacity of the control's UI.
        /// </summary>
        public Double Opacity
        {
            get
            {
                return _opacity;
            }
            set
            {
                // Double inequality treats NaN as unequal to itself. Assigning NaN while the field
                // already holds NaN therefore passes this check and calls SetValue again on every
                // assignment.
                if (_opacity != value)
                {
                    DataObjectImpl.SetValue(this, OpacityProperty, value, null, ref _opacity);
                }
            }
        }

        #endregion
        #region IsVisible

        private bool _isVisible;

        /// <summary>
        /// If the property is set to true, the view element will be visible.
        /// </summary>
        public Boolean IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                if (_isVisible != value)
                {
                    DataObjectImpl.SetValue(this, IsVisibleProperty, value, null, ref _isVisible);
                }
            }
        }

        #endregion
        #region Tooltip

        private string _tooltip;

        /// <summary>
        /// The value of the property will be displayed as part of the control's UI.
        /// </summary>
        public String Tooltip
        {
            get
            {
                return _tooltip;
            }
            set
            {
                if (_tooltip != value)
                {
                    // Validation runs only when the value actually changes, and it runs before the
                    // field is touched.
                    DataObjectImpl.ValidateStringValue(value, "Tooltip");
                    DataObjectImpl.SetValue(this, TooltipProperty, value, null, ref _tooltip);
                }
            }
        }

        #endregion
        #region IsEnabled

        private bool _isEnabled;

        /// <summary>
        /// Gets or sets the IsEnabled value.
        /// </summary>
        public Boolean IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                if (_isEnabled != value)
                {
                    // IsEnabled is the only property here that passes a change callback. The other
                    // setters pass null. The callback targets a virtual method, so a derived
                    // override receives the old and new values.
                    DataObjectImpl.SetValue(this, IsEnabledProperty, value, (a, b) => this.OnIsEnabledPropertyChanged(a, b), ref _isEnabled);
                }
            }
        }

        /// <summary>
        /// Called after the <see cref="IsEnabled"/> value has changed.
        /// </summary>
        /// <param name="oldValue">The previous value.</param>
        /// <param name="newValue">The new value.</param>
        protected virtual void OnIsEnabledPropertyChanged(bool oldValue, bool newValue)
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the control is clicked.
        /// </summary>
        public event EventHandler<EventArgs> Click
        {
            add { DataObjectImpl.Subscribe(this, ClickEvent, value); }
            remove { DataObjectImpl.Unsubscribe(this, value); }
        }

        /// <summary>
        /// Raised when the control is double-clicked.
        /// </summary>
        public event EventHandler<EventArgs> DoubleClick
        {
            add { DataObjectImpl.Subscribe(this, DoubleClickEvent, value); }
            remove { DataObjectImpl.Unsubscribe(this, value); }
        }

        /// <summary>
        /// Raised when the mouse pointer moves over the control.
        /// </summary>
        public event EventHandler<EventArgs> MouseOver
        {
            add { DataObjectImpl.Subscribe(this, MouseOverEvent, value); }
            remove { DataObjectImpl.Unsubscribe(this, value); }
        }

        /// <summary>
        /// Raised when the mouse pointer leaves the control.
        /// </summary>
        public event EventHandler<EventArgs> MouseOut
        {
            add { DataObjectImpl.Subscribe(this, MouseOutEvent, value); }
            remove { DataObjectImpl.Unsubscribe(this, value); }
        }

        /// <summary>
        /// Raised when the control is right-clicked.
        /// </summary>
        public event EventHandler<EventArgs> RightClick
        {
            add { DataObjectImpl.Subscribe(this, RightClickEvent, value); }
            remove { DataObjectImpl.Unsubscribe(this, value); }
        }

        public event EventHandler<EventArgs> PressAndHold
        {
            add { DataObjectImpl.Subscribe(this, PressAndHoldEvent, value); }
            remove { DataObjectImpl.Unsubscribe(this, value); }
        }

        public event EventHandler<EventArgs> SwipeLeft
        {
            add { DataObjectImpl.Subscribe(this, SwipeLeftEvent, value); }
            remove { DataObjectImpl.Unsubscribe(this, value); }
        }

        public event EventHandler<EventArgs> SwipeRight
        {
            add { DataObjectImpl.Subscribe(this, SwipeRightEvent, value); }
            remove { DataObjectImpl.Unsubscribe(this, value); }
        }

        public event EventHandler<EventArgs> SwipeUp
        {
            add { DataObjectImpl.Subscribe(this, SwipeUpEvent, value); }
            remove { DataObjectImpl.Unsubscribe(this, value); }
        }

        public event EventHandler<EventArgs> SwipeDown
        {
            add { DataObjectImpl.Subscribe(this, SwipeDownEvent, value); }
            remove { DataObjectImpl.Unsubscribe(this, value); }
        }

        #endregion

        #region Actions

        public void DoMouseOver()
        {
            // The public action goes through DataObjectImpl.Invoke together with its registered
            // DataAction. It does not call the performer directly.
            DataObjectImpl.Invoke(this, DoMouseOverAction, PerformDoMouseOver);
        }

        public void DoMouseOut()
        {
            DataObjectImpl.Invoke(this, DoMouseOutAction, PerformDoMouseOut);
        }

        public void DoClick()
        {
            DataObjectImpl.Invoke(this, DoClickAction, PerformDoClick);
        }

        public void DoDoubleClick()
        {
            DataObjectImpl.Invoke(this, DoDoubleClickAction, PerformDoDoubleClick);
        }

        public void DoRightClick()
        {
            DataObjectImpl.Invoke(this, DoRightClickAction, PerformDoRightClick);
        }

        #endregion

        #region Hierarchy

        /// <summary>
        /// Gets the nearest ancestor element that is a container.
        /// </summary>
        public IContainer ParentContainer
        {
            get
            {
                // Starts at the parent, not at this control, so a control that is itself an
                // IContainer is never returned as its own container. The result is null when no
                // ancestor implements IContainer.
                var element = ParentElement;
                while (element != null)
                {
                    var container = element as IContainer;
                    if (container != null)
                    {
                        return container;
                    }
                    element = element.ParentElement;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the parent element if it is a control.
        /// </summary>
        public Control ParentControl
        {
            get
            {
                return ParentElement as Control;
            }
        }

        /// <summary>
        /// Gets the content that owns the layer of this control.
        /// </summary>
        public Content OwnerContent
        {
            get
            {
                var layer = OwnerLayer;
                // Returns null whenever no Layer is found along the parent chain.
                return layer != null ? layer.Content : null;
            }
        }

        /// <summary>
        /// Gets the nearest layer, starting with this control and walking up the parent controls.
        /// </summary>
        public Layer OwnerLayer
        {
            get
            {
                // Starts with this control itself, so a Layer returns itself. ParentContainer, by
                // contrast, starts at the parent.
                var control = this;
                while (control != null)
                {
                    var layer = control as Layer;
                    if (layer != null)
                    {
                        return layer;
                    }
                    // ParentControl yields null when the parent is not a Control. The climb stops
                    // at the first non-Control ancestor, even if a Layer sits above it.
                    control = control.ParentControl;
                }
                return null;
            }
        }

        /// <summary>
        /// Assigns labels to the models of this control.
        /// </summary>
        /// <param name="id">The identifier to label with.</param>
        public virtual void LabelModels(string id)
        {
        }

        #endregion

        #region Bounds

        /// <summary>
        /// Gets the bounds of the control.
        /// </summary>
        public Bounds GetBounds()
        {
            // The public bounds methods are non-virtual and forward to the protected virtual pair.
            // Derived types customise bounds by overriding GetControlBounds and SetControlBounds.
            return GetControlBounds();
        }

        /// <summary>
        /// Sets the bounds of the control.
        /// </summary>
        public void SetBounds(Bounds bounds)
        {
            SetControlBounds(bounds);
        }

        protected virtual Bounds GetControlBounds()
        {
            // By default the bounds are read from, and written to, Panel for this control.
            return Panel.GetBounds(this);
        }

        protected virtual void SetControlBounds(Bounds bounds)
        {
            Panel.SetBounds(this, bounds);
        }

        #endregion

        #region Design Time

        private static string GetSetDescription(DataProperty property, object value)
        {
            // The description is only produced for IsEnabled with a boolean value. A false value
            // maps to SR.SetDisabled and true maps to SR.SetEnabled. Any other property, or a
            // non-boolean value such as null, yields null.
            if (property == Control.IsEnabledProperty && value is bool)
            {
                if ((bool)value == false)
                {
                    return SR.SetDisabled;
                }
                return SR.SetEnabled;
            }
            return null;
        }

        #endregion

    }

    #endregion

}
