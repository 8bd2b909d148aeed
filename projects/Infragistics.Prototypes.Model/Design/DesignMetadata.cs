namespace Infragistics.Prototypes.Model.Design {
    using System;
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Primitives;

    /// <summary>
    /// Represents metadata extensions allowing configuration of design-time logic for interacting with a DataObject.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class DesignMetadata : DataObject {
        
        public Func<DataObject, bool> Click {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets an action to invoke on a control that was created through the user interface.
        /// </summary>
        public Action<DataObject> LoadDefault {
            get;
            set;
        }

        public Func<DataObject, bool> RemoveWhenUnselected {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the directions the control can be resized.
        /// </summary>
        public ResizeDirections ResizeDirection {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the ability to change the value of the horizontal auto size toggle.
        /// </summary>
        public bool HasHorizontalAutoSize {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the ability to change the value of the vertical auto size toggle.
        /// </summary>
        public bool HasVerticalAutoSize {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether or not the Width property is editable.
        /// </summary>
        public bool CanTypeWidth {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether or not the Height property is editable.
        /// </summary>
        public bool CanTypeHeight {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets whether control should resize proportionally by default focus not shift.
        /// </summary>
        public bool ResizeKeepsProportions {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether or not the design user may delete it.
        /// </summary>
        public bool IsDeletable {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether or not the design user may move it.
        /// </summary>
        public bool IsMovable {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets whether the control supports Bring To Front, Bring Forward, etc.
        /// </summary>
        public bool SupportsLayering {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets value indicating whether control should be rendered in design surface or not.
        /// </summary>
        public bool InVisualTree {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether we support dropping other controls into this control.
        /// </summary>
        public bool IsDropSupported {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether another control is targeted when elements are being dragged/dropped over the current container.
        /// When it's true, the current control will be targeted when elements are being dragged/dropped over it.
        /// Example: for a stretch control this should be true, because stretch control needs to be targeted to be able to resize itelf, because there is no other control that could target it, because dropping controls inside of it is NOT supported.
        /// </summary>
        public bool CanDropOverContainer {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets whether it is possible to click and drag on the artboard to create an instance of the control with some specify dimensions.
        /// </summary>
        public bool InteractiveCreationEnabled {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the minimum Width in DIPs that the control can be resized to.
        /// </summary>
        public int MinWidth {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the minimum Height in DIPs that the control can be resized to.
        /// </summary>
        public int MinHeight {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether or not the data type should be shown in the toolbox.
        /// </summary>
        public bool DisplayInToolbox {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating the width of the instance on the artboard (when applicable).
        /// </summary>
        public double Width {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating the height of the instance on the artboard (when applicable).
        /// </summary>
        public double Height {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the file name of an image resource, used for design-time images.
        /// </summary>
        public string ImageResource {
            get;
            set;
        }

        /// <summary>
        /// Package qualified type name of the visual control in the control library.
        /// </summary>
        public string ControlName {
            get;
            set;
        }

        public Func<DataObject, string> ControlNameFunc {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the eye ball should be displayed in the elements panel or not.
        /// </summary>
        public bool IsCollapsable {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether or not this type of control can be copied in the design tool.
        /// </summary>
        public bool IsCopyable {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets whether the control can be selected.
        /// If the instance is marked as sub-selectable, this setting will be ignored.
        /// </summary>
        public bool IsSelectable {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets whether the control can be selected by doing a Single Left Click.
        /// @Experimental
        /// If the instance is marked as sub-selectable, this setting will be ignored.
        /// </summary>
        public bool IsSubSelectable {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets whether to not display this object type when reporting its path into the PropertyEditor title.
        /// </summary>
        public bool HideInPropertyEditorTitlePath {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether or not this type of control uses the selection adorner made of resize grippers.
        /// </summary>
        public bool UsesSelectionAdorner {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the property that represents the "primary text" for this object.
        /// For example, the CheckBox's primary text is the Content property.
        /// </summary>
        public DataProperty TextProperty {
            get;
            set;
        }
        
        /// <summary>
        /// Gets the Text value of the text property.
        /// </summary>
        public Func<DataObject, string> TextPropertyValue {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the default event for the control, which represents the activated behavior in the control, such as
        /// is the case with a button's Click event.
        /// </summary>
        public DataEvent DefaultEvent {
            get;
            set;
        }
    
        /// <summary>
        /// A list of search terms which are used to filter controls with the specified keyword.
        /// </summary>
        public DataCollection<string> SearchTerms {
            get;
            private set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the control would show even if it didn't fit in the RepeatableItems container or Explicitly sized ScreenPart
        /// </summary>
        public bool Fixed {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets whether the control blocks the selection of elements behind it.
        /// </summary>
        public bool BlocksSelectionBehind {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets whether the control is an annotation type control.  Setting this to <b>true</b> will cause the control to be used in annotations such as the copy/paste annotation.
        /// </summary>
        public bool IsAnnotation {
            get;
            set;
        }
        
        /// <summary>
        /// Gest or sets whether resizing should remove auto size on both dimensions by default, regardless of which grip has been used for resizing.
        /// </summary>
        public bool ResizeShouldRemoveAutoSizeOnBothDimensions {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the control should have auto height regardless of height value when stretched.
        /// </summary>
        public bool AutoHeightOnStretch {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the tooltip to display for the control in the Insertion Point adorner.
        /// This tooltip will typically be the name of the control (Ex: 'Stretch Control').
        /// </summary>
        public string InsertionTooltip {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the control blocks elements dropped over them into other containers.
        /// </summary>
        public bool BlocksElementsDroppedOverContainers {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the control be rendered in a subsection of the design surface and group its children.
        /// </summary>
        public bool CanBeGrouped {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the control can be added to a screen part.
        /// </summary>
        public bool CanBeAddedToScreenpart {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the control can be dropped in another parent in the elements and layers panel.
        /// </summary>
        public bool CanDropInAnotherParentInElementsAndLayers {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the control can be dragged in the elements and layers panel.
        /// Example: the stretch control should not be draggable in the control panel since it is the root container for the Prototype canvas.
        /// </summary>
        public bool CanDragInElementsAndLayers {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control can be renamed through the keontextual menu entries.
        /// </summary>
        public bool CanBeRenamed {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the position of the dragged image within the Toolbox
        /// </summary>
        public ToolboxDraggingPositions ToolboxDraggingPosition {
            get;
            set;
        }
        
        /// <summary>
        /// Adjusts the position of the dragged element by walking up the visual tree until the element graph IToolboxElement specifies.
        /// </summary>
        public Position ToolboxDraggingOffset {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a bool value indicating whether the control user should be allowed to add/edit interactions.
        /// </summary>
        public bool CanDefineInteractions {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a bool value indicating whether the control's default situation is to reset the starting point for the next resize operation back to the initial point every time a resize iteration ends (e.g. mouse up).
        /// </summary>
        public bool PreserveHorizontalResizePointsWhenSmall {
            get;
            set;
        }
                
        /// <summary>
        /// Gets or sets a value indicating whether the control allow having the "Enable all Interactions" action checked.
        /// </summary>
        public bool HideEnableDisableAllIteractionsAction {
            get;
            set;
        }
        
        /// <summary>
        /// A list of property names that identify other properties supporting configurations of font-style and font-weight.
        /// This list only works for behaviors of ScreenPart instances. For anything else, the controls should do what they want.
        /// </summary>
        public DataCollection<string> FontStylePropertyNames {
            get;
            private set;
        }
        
        /// <summary>
        /// Gets or sets whether the control supports an underlined font style.
        /// This flag only works for behaviors of ScreenPart instances. For anything else, the controls should do what they want.
        /// </summary>
        public bool AllowsUnderline {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets whether the control supports Wrap/Fill/Explicit Stretch Mode
        /// </summary>
        public bool SupportsStretchMode {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a control does not inherently support interactions might be required to support interactions in a specific scenario.
        /// </summary>
        public bool CanAddInteractions {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the text that is displayed when a user hovers over the "Add Interactions" menu item/button.
        /// </summary>
        public string DisableAddInteractionsDescription {
            get;
            set;
        }
        
        // Initialize array values and the left over properties.
        private void OnInitialized() {
            this.SupportsStretchMode = true;
            this.CanBeGrouped = true;
            this.CanBeAddedToScreenpart = true;
            this.InVisualTree = true;
            this.IsCollapsable = true;
            this.IsSelectable = true;
            this.IsDeletable = true;
            this.ResizeDirection = ResizeDirections.All;
            this.DisplayInToolbox = true;
            this.IsMovable = true;
            this.IsCopyable = true;
            this.CanDropOverContainer = true;
            this.UsesSelectionAdorner = true;
            this.SearchTerms = new DataCollection<String>();
            this.MinWidth = 5;
            this.MinHeight = 5;
            this.BlocksElementsDroppedOverContainers = true;
            this.CanDropInAnotherParentInElementsAndLayers = true;
            this.CanDragInElementsAndLayers = true;
            this.CanBeRenamed = true;
            this.ToolboxDraggingPosition = ToolboxDraggingPositions.Center;
            this.ToolboxDraggingOffset = default(Position);
            this.CanAddInteractions = true;
            this.CanDefineInteractions = true;
            this.TextPropertyValue = GetTextValue;
            this.FontStylePropertyNames = new DataCollection<String>();
            this.CanTypeHeight = true;
            this.CanTypeWidth = true;
        }
        
        private String GetTextValue(DataObject obj) {
			if(this.TextProperty != null) {
				return Convert.ToString(this.TextProperty.GetValue(obj));
			}
			return String.Empty;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DesignMetadata"/> class.
        /// </summary>
        public DesignMetadata() {
            this.OnInitialized();
        }
        
        // Start of Extensions
        
        /// <summary>
        /// Gets whether a container type supports future; is the ability to drop controls into this type of instance.
        /// </summary>
        public static Optional<bool> GetIsDropSupported(DataObject obj) {
            return ((Optional<bool>)(IsDropSupportedExtensionProperty.GetValue(obj)));
        }
        
        /// <summary>
        /// Sets whether a container type supports future; is the ability to drop controls into this type of instance.
        /// </summary>
        public static void SetIsDropSupported(DataObject obj, Optional<bool> value) {
            IsDropSupportedExtensionProperty.SetValue(obj, value);
        }
        
        /// <summary>
        /// Gets a value indicating whether or not the design tool should ignore the instance; it should not save it, copy it, or process it in design time.
        /// </summary>
        public static bool GetIgnore(DataObject obj) {
            return ((bool)(IgnoreExtensionProperty.GetValue(obj)));
        }
        
        /// <summary>
        /// Sets a value indicating whether or not the design tool should ignore the instance; it should not save it, copy it, or process it in design time.
        /// </summary>
        public static void SetIgnore(DataObject obj, bool value) {
            IgnoreExtensionProperty.SetValue(obj, value);
        }
        
        /// <summary>
        /// Gets whether a parent ScreenPart instance is disabled through interactivity.
        /// </summary>
        public static bool GetHasDisabledParent(DataObject obj) {
            return ((bool)(HasDisabledParentExtensionProperty.GetValue(obj)));
        }
        
        /// <summary>
        /// Sets whether a parent ScreenPart instance is disabled through interactivity.
        /// </summary>
        public static void SetHasDisabledParent(DataObject obj, bool value) {
            HasDisabledParentExtensionProperty.SetValue(obj, value);
        }
        
        public static bool GetParentScreenPartInstanceIsEnabled(DataObject obj) {
            return ((bool)(ParentScreenPartInstanceIsEnabledExtensionProperty.GetValue(obj)));
        }
        
        public static void SetParentScreenPartInstanceIsEnabled(DataObject obj, bool value) {
            ParentScreenPartInstanceIsEnabledExtensionProperty.SetValue(obj, value);
        }
        
        /// <summary>
        /// Gets the z-index of the control in the design tool.
        /// </summary>
        public static int GetZIndex(DataObject obj) {
            return ((int)(ZIndexExtensionProperty.GetValue(obj)));
        }
        
        /// <summary>
        /// Sets the z-index of the control in the design tool.
        /// </summary>
        public static void SetZIndex(DataObject obj, int value) {
            ZIndexExtensionProperty.SetValue(obj, value);
        }
        
        /// <summary>
        /// Gets how the control is clipped by its parent in the design tool.
        /// </summary>
        public static ClipToParentOption GetClipToParent(DataObject obj) {
            return ((ClipToParentOption)(ClipToParentExtensionProperty.GetValue(obj)));
        }
        
        /// <summary>
        /// Sets how the control is clipped by its parent in the design tool.
        /// </summary>
        public static void SetClipToParent(DataObject obj, ClipToParentOption value) {
            ClipToParentExtensionProperty.SetValue(obj, value);
        }
        
        // End of Extensions
        
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
            collection.Capacity = 6;
            collection.Add(IsDropSupportedExtensionProperty);
            collection.Add(IgnoreExtensionProperty);
            collection.Add(HasDisabledParentExtensionProperty);
            collection.Add(ParentScreenPartInstanceIsEnabledExtensionProperty);
            collection.Add(ZIndexExtensionProperty);
            collection.Add(ClipToParentExtensionProperty);
        }
        
        /// <summary>
        /// Gets the type of this <see cref="DataObject"/>.
        /// </summary>
        /// <returns>the type of this <see cref="DataObject"/></returns>
        public override DataType GetDataType() {
            return DataTypeInstance;
        }
        
        // All members in the same order they are declared in the data type as source code
        
        /// <summary>
        /// Identifies the <see cref="DataType"/> of this <see cref="DesignMetadata"/>.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Design", "DesignMetadata", DataTypeKind.Object, typeof(DesignMetadata), typeof(DataObject), null, new Func<DataType, object>(t => new DesignMetadata()), LoadTypeMembers, null);
        
        /// <summary>
        /// Identifies a <see cref="DataProperty"/> for the <see cref="GetIsDropSupported"/> and <see cref="SetIsDropSupported"/> methods.
        /// </summary>
        public static readonly DataProperty IsDropSupportedExtensionProperty = DataProperty.Create(DataTypeInstance, "IsDropSupported", typeof(Optional<bool>), Optional<bool>.Default, DataPropertyFlags.Extension);
        
        /// <summary>
        /// Identifies a <see cref="DataProperty"/> for the <see cref="GetIgnore"/> and <see cref="SetIgnore"/> methods.
        /// </summary>
        public static readonly DataProperty IgnoreExtensionProperty = DataProperty.Create(DataTypeInstance, "Ignore", typeof(bool), false, DataPropertyFlags.Extension);
        
        /// <summary>
        /// Identifies a <see cref="DataProperty"/> for the <see cref="GetHasDisabledParent"/> and <see cref="SetHasDisabledParent"/> methods.
        /// </summary>
        public static readonly DataProperty HasDisabledParentExtensionProperty = DataProperty.Create(DataTypeInstance, "HasDisabledParent", typeof(bool), false, DataPropertyFlags.NotPersistent | DataPropertyFlags.Extension);
        
        /// <summary>
        /// Identifies a <see cref="DataProperty"/> for the <see cref="GetParentScreenPartInstanceIsEnabled"/> and <see cref="SetParentScreenPartInstanceIsEnabled"/> methods.
        /// </summary>
        public static readonly DataProperty ParentScreenPartInstanceIsEnabledExtensionProperty = DataProperty.Create(DataTypeInstance, "ParentScreenPartInstanceIsEnabled", typeof(bool), true, DataPropertyFlags.NotPersistent | DataPropertyFlags.Extension);
        
        /// <summary>
        /// Identifies a <see cref="DataProperty"/> for the <see cref="GetZIndex"/> and <see cref="SetZIndex"/> methods.
        /// </summary>
        public static readonly DataProperty ZIndexExtensionProperty = DataProperty.Create(DataTypeInstance, "ZIndex", typeof(int), 0, DataPropertyFlags.NotPersistent | DataPropertyFlags.Extension);
        
        /// <summary>
        /// Identifies a <see cref="DataProperty"/> for the <see cref="GetClipToParent"/> and <see cref="SetClipToParent"/> methods.
        /// </summary>
        public static readonly DataProperty ClipToParentExtensionProperty = DataProperty.Create(DataTypeInstance, "ClipToParent", ClipToParentOptionDataType.Instance, ClipToParentOption.None, DataPropertyFlags.NotPersistent | DataPropertyFlags.Extension);
    }
}
