namespace Infragistics.Prototypes.Model.Design
{
   /// <summary>
   /// DataType implementation for Design.Prototypes.DesignMetadata that is file generated and cannot be changed.
   /// </summary>
   [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
   public class DesignMetadata : global::Infragistics.Models.Data.DataObject
   {
      /// <summary>
      /// The <see cref="Infragistics.Prototypes.Model.Design.DesignMetadata"/> <see cref="Infragistics.Models.Data.DataType" /> instance that
      /// defines compile time information about the structure of the type that
      /// this public class represents.
      /// </summary>
      public static readonly new global::Infragistics.Models.Data.DataType DataTypeInstance =                              new global::Infragistics.Models.Data.DataType(
                                       "Infragistics.Prototypes.Model.Design",
                                       "DesignMetadata",
                                       global::Infragistics.Models.Data.DataTypeKind.CompositeType,
                                       typeof(global::Infragistics.Prototypes.Model.Design.DesignMetadata),
                                       typeof(global::Infragistics.Models.Data.DataObject),
                                       null,
                                       (t) => new global::Infragistics.Prototypes.Model.Design.DesignMetadata(),
                                       LoadTypeMembers,
                                       null);

      #region Extension properties

      /// <summary>
      /// Extension property IsDropSupported.
      /// </summary>
      public static readonly global::Infragistics.Models.Data.DataProperty IsDropSupportedExtensionProperty =
         global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "IsDropSupported",
            typeof(global::Infragistics.Prototypes.Model.Primitives.Optional<bool>),
            global::Infragistics.Prototypes.Model.Primitives.Optional<bool>.Default,
            global::Infragistics.Models.Data.DataPropertyFlags.ReadWrite | global::Infragistics.Models.Data.DataPropertyFlags.Extension);

      /// <summary>
      /// Extension property Ignore.
      /// </summary>
      public static readonly global::Infragistics.Models.Data.DataProperty IgnoreExtensionProperty =
         global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Ignore", typeof(bool), false,
            global::Infragistics.Models.Data.DataPropertyFlags.ReadWrite | global::Infragistics.Models.Data.DataPropertyFlags.Extension);

      /// <summary>
      /// Extension property ClipToParent.
      /// </summary>
      public static readonly global::Infragistics.Models.Data.DataProperty ClipToParentExtensionProperty =
         global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "ClipToParent",
            global::Infragistics.Prototypes.Model.Design.ClipToParentOptionDataType.Instance,
            global::Infragistics.Prototypes.Model.Design.ClipToParentOption.None,
            global::Infragistics.Models.Data.DataPropertyFlags.ReadWrite | global::Infragistics.Models.Data.DataPropertyFlags.NotPersistent);

      #endregion //Extension properties

      #region Properties

      public global::System.Func<global::Infragistics.Models.Data.DataObject, bool> Click { get; set; }

      public global::System.Action<global::Infragistics.Models.Data.DataObject> LoadDefault { get; set; }

      public global::System.Func<global::Infragistics.Models.Data.DataObject, bool> RemoveWhenUnselected { get; set; }

      public global::Infragistics.Prototypes.Model.Design.ResizeDirections ResizeDirection { get; set; }

      public bool HasHorizontalAutoSize { get; set; }

      public bool HasVerticalAutoSize { get; set; }

      public bool ResizeKeepsProportions { get; set; }

      public bool IsDeletable { get; set; }

      public bool IsMovable { get; set; }

      public bool SupportsLayering { get; set; }

      public bool InVisualTree { get; set; }

      public bool IsDropSupported { get; set; }

      public bool CanDropOverContainer { get; set; }

      public bool InteractiveCreationEnabled { get; set; }

      public int MinWidth { get; set; }

      public int MinHeight { get; set; }

      public bool DisplayInToolbox { get; set; }

      public double Width { get; set; }

      public double Height { get; set; }

      public string ImageResource { get; set; }

      public string ControlName { get; set; }

      public bool IsCollapsable { get; set; }

      public bool IsCopyable { get; set; }

      public bool IsSelectable { get; set; }

      public bool IsSubSelectable { get; set; }

      public bool HideInPropertyEditorTitlePath { get; set; }

      public bool UsesSelectionAdorner { get; set; }

      public global::Infragistics.Models.Data.DataProperty TextProperty { get; set; }

      public global::System.Func<global::Infragistics.Models.Data.DataObject, string> TextPropertyValue { get; set; }

      public global::Infragistics.Models.Data.DataEvent DefaultEvent { get; set; }

      public global::Infragistics.Models.Data.DataCollection<string> SearchTerms { get; private set; }

      public bool Fixed { get; set; }

      public bool BlocksSelectionBehind { get; set; }

      public bool IsAnnotation { get; set; }

      public bool ResizeShouldRemoveAutoSizeOnBothDimensions { get; set; }

      public string InsertionTooltip { get; set; }

      public bool BlocksElementsDroppedOverContainers { get; set; }

      public bool CanBeGrouped { get; set; }

      public bool CanDropInAnotherParentInElementsAndLayers { get; set; }

      public bool CanDragInElementsAndLayers { get; set; }

      public bool CanBeRenamed { get; set; }

      public global::Infragistics.Prototypes.Model.Design.ToolboxDraggingPositions ToolboxDraggingPosition { get; set; }

      public global::Infragistics.Prototypes.Model.Primitives.Position ToolboxDraggingOffset { get; set; }

      public bool CanDefineInteractions { get; set; }

      public bool PreserveHorizontalResizePointsWhenSmall { get; set; }

      #endregion //Properties

      #region Constructors

      private void OnInitialized()
      {
         CanBeGrouped = true;
         InVisualTree = true;
         IsCollapsable = true;
         IsSelectable = true;
         IsDeletable = true;
         ResizeDirection = global::Infragistics.Prototypes.Model.Design.ResizeDirections.All;
         DisplayInToolbox = true;
         IsMovable = true;
         IsCopyable = true;
         CanDropOverContainer = true;
         UsesSelectionAdorner = true;
         SearchTerms = new global::Infragistics.Models.Data.DataCollection<string>();
         MinWidth = 5;
         MinHeight = 5;
         BlocksElementsDroppedOverContainers = true;
         CanDropInAnotherParentInElementsAndLayers = true;
         CanDragInElementsAndLayers = true;
         CanBeRenamed = true;
         ToolboxDraggingPosition = global::Infragistics.Prototypes.Model.Design.ToolboxDraggingPositions.Center;
         ToolboxDraggingOffset = default(global::Infragistics.Prototypes.Model.Primitives.Position);
         CanDefineInteractions = true;
         TextPropertyValue = GetTextValue;
      }

      private string GetTextValue( global::Infragistics.Models.Data.DataObject obj )
      {
         if ( TextProperty != null )
         {
            var value = TextProperty.GetValue( obj );
            return value != null ? value.ToString() : string.Empty;
         }

         return string.Empty;
      }

      /// <summary>
      /// Initializes a new instance of <see cref="Infragistics.Prototypes.Model.Design.DesignMetadata" />
      /// </summary>
      public DesignMetadata()
      {
         this.OnInitialized();
      }
      #endregion //Constructors

      #region ExtensionProvider Members

      /// <summary>
      /// Gets the value of the extension property IsDropSupported on the specified object.
      /// </summary>
      /// <param name="obj"><see cref="Infragistics.Models.Data.DataObject" /> instance to retrieve property value for.</param>
      /// <returns>The value of the extension property for specified object.</returns>
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
      [global::System.Diagnostics.DebuggerStepThroughAttribute]
      public static global::Infragistics.Prototypes.Model.Primitives.Optional<bool> GetIsDropSupported(global::Infragistics.Models.Data.DataObject obj)
      {

         return (global::Infragistics.Prototypes.Model.Primitives.Optional<bool>) global::Infragistics.Prototypes.Model.Design.DesignMetadata.IsDropSupportedExtensionProperty.GetValue(obj);


      }

      /// <summary>
      /// Sets the value of the extension property IsDropSupported on the specified object.
      /// </summary>
      /// <param name="obj"><see cref="Infragistics.Models.Data.DataObject" /> instance to set property value on.</param>
      /// <param name="value">The value to set.</param>
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
      [global::System.Diagnostics.DebuggerStepThroughAttribute]
      public static void SetIsDropSupported(global::Infragistics.Models.Data.DataObject obj,global::Infragistics.Prototypes.Model.Primitives.Optional<bool> value)
      {

         global::Infragistics.Prototypes.Model.Design.DesignMetadata.IsDropSupportedExtensionProperty.SetValue(obj, ( global::Infragistics.Prototypes.Model.Primitives.Optional<bool>) value);


      }

      /// <summary>
      /// Gets the value of the extension property Ignore on the specified object.
      /// </summary>
      /// <param name="obj"><see cref="Infragistics.Models.Data.DataObject" /> instance to retrieve property value for.</param>
      /// <returns>The value of the extension property for specified object.</returns>
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
      [global::System.Diagnostics.DebuggerStepThroughAttribute]
      public static bool GetIgnore(global::Infragistics.Models.Data.DataObject obj)
      {

         return (bool) global::Infragistics.Prototypes.Model.Design.DesignMetadata.IgnoreExtensionProperty.GetValue(obj);


      }

      /// <summary>
      /// Sets the value of the extension property Ignore on the specified object.
      /// </summary>
      /// <param name="obj"><see cref="Infragistics.Models.Data.DataObject" /> instance to set property value on.</param>
      /// <param name="value">The value to set.</param>
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
      [global::System.Diagnostics.DebuggerStepThroughAttribute]
      public static void SetIgnore(global::Infragistics.Models.Data.DataObject obj,bool value)
      {

         global::Infragistics.Prototypes.Model.Design.DesignMetadata.IgnoreExtensionProperty.SetValue(obj, (bool) value);


      }

       /// <summary>
       /// Gets the value of the extension property ClipToParent on the specified object.
       /// </summary>
       /// <param name="obj"><see cref="Infragistics.Models.Data.DataObject" /> instance to retrieve property value for.</param>
       /// <returns>The value of the extension property for specified object.</returns>
       [global::System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
       [global::System.Diagnostics.DebuggerStepThroughAttribute]
       public static global::Infragistics.Prototypes.Model.Design.ClipToParentOption GetClipToParent(global::Infragistics.Models.Data.DataObject obj)
      {

         return (global::Infragistics.Prototypes.Model.Design.ClipToParentOption) global::Infragistics.Prototypes.Model.Design.DesignMetadata.ClipToParentExtensionProperty.GetValue(obj);


      }

       /// <summary>
       /// Sets the value of the extension property ClipToParent on the specified object.
       /// </summary>
       /// <param name="obj"><see cref="Infragistics.Models.Data.DataObject" /> instance to set property value on.</param>
       /// <param name="value">The value to set.</param>
       [global::System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
       [global::System.Diagnostics.DebuggerStepThroughAttribute]
       public static void SetClipToParent(global::Infragistics.Models.Data.DataObject obj, global::Infragistics.Prototypes.Model.Design.ClipToParentOption value)
      {

         global::Infragistics.Prototypes.Model.Design.DesignMetadata.ClipToParentExtensionProperty.SetValue(obj, ( global::Infragistics.Prototypes.Model.Design.ClipToParentOption) value);


      }

      #endregion //ExtensionProvider Members

      #region TypeProvider Members

      /// <summary>
      /// Returns <see cref="Infragistics.Models.Data.DataType"/> associated with this instance.
      /// </summary>
      /// <returns>The <see cref="Infragistics.Models.Data.DataType" /> instance associated with this instance as returned by <see cref="Infragistics.Prototypes.Model.Design.DesignMetadata.DataTypeInstance"/></returns>
      public override global::Infragistics.Models.Data.DataType GetDataType()
      {
         return DataTypeInstance;
      }
      #endregion //TypeProvider Members

      #region Private/Internal methods

         #region LoadTypeMembers
      /// <summary>
      /// Static method used before object is fully constructed to initialize the <see cref="Infragistics.Prototypes.Model.Design.DesignMetadata.DataTypeInstance" />.
      /// </summary>
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
      [global::System.Diagnostics.DebuggerStepThroughAttribute]
      private static void LoadTypeMembers(global::Infragistics.Models.Data.DataType type, global::Infragistics.Models.Data.DataCollection<global::Infragistics.Models.Data.DataMember> collection)
      {
         collection.Capacity = 3;

         // Extensions
         collection.Add(global::Infragistics.Prototypes.Model.Design.DesignMetadata.IsDropSupportedExtensionProperty);
         collection.Add(global::Infragistics.Prototypes.Model.Design.DesignMetadata.IgnoreExtensionProperty);
         collection.Add(global::Infragistics.Prototypes.Model.Design.DesignMetadata.ClipToParentExtensionProperty);

      }
      #endregion //LoadTypeMembers

      #endregion //Private/Internal methods

   } //DesignMetadata
}
