using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.Model.Views
{
    /// <summary>
    /// Represents a Canvas control
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Content : ViewElement
    {
        #region Generated Code (read-only properties, fields, static c-tor)

        #region Type

        /// <summary>
        /// Instance of a <see cref="T:Infragistics.Models.Data.DataType"/> object that represents the 
        /// type information for the <see cref="Content"/> class. This type information
        /// contains definitions of members and metadata for the type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "Content", DataTypeKind.CompositeType, typeof(Content), typeof(ViewElement), null, t => new Content(), LoadTypeMembers);
        #endregion // Type

        #region Members

        /// <summary>
        /// Instance of a <see cref="T:DataProperty"/> object that represents a
        /// member with the name <see cref="Width"/> on types
        /// that derive from <see cref="Content"/>. Members are part of a type's metadata
        /// and are somewhat similar to properties in a CLR type.
        /// </summary>
        public static readonly DataProperty WidthProperty = DataProperty.Create(DataTypeInstance, "Width", typeof(int), 0);

        /// <summary>
        /// Instance of a <see cref="T:DataProperty"/> object that represents a
        /// member with the name <see cref="Height"/> on types
        /// that derive from <see cref="Content"/>. Members are part of a type's metadata
        /// and are somewhat similar to properties in a CLR type.
        /// </summary>
        public static readonly DataProperty HeightProperty = DataProperty.Create(DataTypeInstance, "Height", typeof(int), 0);

        /// <summary>
        /// Instance of a <see cref="T:DataProperty"/> object that represents a
        /// member with the name <see cref="AutoHeight"/> on types
        /// that derive from <see cref="Content"/>. Members are part of a type's metadata
        /// and are somewhat similar to properties in a CLR type.
        /// </summary>
        public static readonly DataProperty AutoHeightProperty = DataProperty.Create(DataTypeInstance, "AutoHeight", typeof(bool), false);

        /// <summary>
        /// Instance of a <see cref="T:DataProperty"/> object that represents a
        /// member with the name <see cref="AutoWidth"/> on types
        /// that derive from <see cref="Content"/>. Members are part of a type's metadata
        /// and are somewhat similar to properties in a CLR type.
        /// </summary>
        public static readonly DataProperty AutoWidthProperty = DataProperty.Create(DataTypeInstance, "AutoWidth", typeof(bool), false);

        /// <summary>
        /// Instance of a <see cref="T:DataProperty"/> object that represents a
        /// member with the name <see cref="Layers"/> on types
        /// that derive from <see cref="Content"/>. Members are part of a type's metadata
        /// and are somewhat similar to properties in a CLR type.
        /// </summary>
        public static readonly DataProperty LayersProperty = DataProperty.Create(DataTypeInstance, "Layers", typeof(DataCollection<Layer>), null);

        /// <summary>
        /// Instance of a <see cref="T:DataProperty"/> object that represents a
        /// member with the name <see cref="Background"/> on types
        /// that derive from <see cref="Content"/>. Members are part of a type's metadata
        /// and are somewhat similar to properties in a CLR type.
        /// </summary>
        public static readonly DataProperty BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", ColorDataType.Instance, Colors.White);

        /// <summary>
        /// Instance of a <see cref="T:DataProperty"/> object that represents a
        /// member with the name <see cref="Style"/> on types
        /// that derive from <see cref="Content"/>. Members are part of a type's metadata
        /// and are somewhat similar to properties in a CLR type.
        /// </summary>
        public static readonly DataProperty StyleProperty = DataProperty.Create(DataTypeInstance, "Style", typeof(string), string.Empty);

        /// <summary>
        /// Instance of a <see cref="T:DataProperty"/> object that represents a
        /// member with the name <see cref="Viewbox"/> on types
        /// that derive from <see cref="Content"/>. Members are part of a type's metadata
        /// and are somewhat similar to properties in a CLR type.
        /// </summary>
        public static readonly DataProperty ViewboxProperty = DataProperty.Create(DataTypeInstance, "Viewbox", typeof(Viewbox), new Viewbox());

        /// <summary>
        /// Instance of a <see cref="T:DataProperty"/> object that represents a
        /// member with the name <see cref="GuidesInfo"/> on types
        /// that derive from <see cref="Content"/>. Members are part of a type's metadata
        /// and are somewhat similar to properties in a CLR type.
        /// </summary>
        public static readonly DataProperty GuidesInfoProperty = DataProperty.Create(DataTypeInstance, "GuidesInfo", typeof(GuidesInfo), new GuidesInfo());

        /// <summary>
        /// Instance of a <see cref="T:DataProperty"/> object that represents a
        /// member with the name <see cref="LayoutGrid"/> on types
        /// that derive from <see cref="Content"/>. Members are part of a type's metadata
        /// and are somewhat similar to properties in a CLR type.
        /// </summary>
        public static readonly DataProperty LayoutGridProperty = DataProperty.Create(DataTypeInstance, "LayoutGrid", typeof(LayoutGrid), new LayoutGrid(), DataPropertyFlags.None | DataPropertyFlags.None);

        /// <summary>
        /// Instance of a <see cref="T:DataEvent"/> object that represents an
        /// event with the name <see cref="SceneApplied"/> on types
        /// that derive from <see cref="Content"/>. Events are part of a type's metadata
        /// and are somewhat similar to events in a CLR type.
        /// </summary>
        public static readonly DataEvent SceneAppliedEvent = DataEvent.Create<SceneAppliedEventArgs>(DataTypeInstance, "SceneApplied");

        /// <summary>
        /// Instance of a <see cref="T:DataAction"/> object that represents an
        /// event with the name <see cref="DoSceneApplied"/> on types
        /// that derive from <see cref="Content"/>. Events are part of a type's metadata
        /// and are somewhat similar to methods in a CLR type.
        /// </summary>
        public static readonly DataAction DoSceneAppliedAction = new DataAction(DataTypeInstance, "DoSceneApplied", new Type[] { typeof(string) }, 
            (t, args) => ((Content)t).PerformDoSceneApplied((string)args[0]), 
            SceneAppliedEvent);

        #endregion // Members

        #region Instance Fields

        /// <summary>
        /// These fields change only through SetValue&lt;T&gt; or SetDataObjectValue in the property
        /// setters. The exception is _layers, which the Layers getter creates lazily.
        /// </summary>
        private int _width;
        private int _height;
        private bool _autoHeight;
        private bool _autoWidth;
        private DataCollection<Layer> _layers;
        private Color _background;
        private string _style;
        private Viewbox _viewbox;
        private GuidesInfo _guidesInfo;
        private LayoutGrid _layoutGrid;

        #endregion // Instance Fields

        #region Static c-tor
        /// <summary>
        /// Static field initializers run before this body, so DataTypeInstance and every member
        /// already exist when metadata is attached to them.
        /// </summary>
        static Content()
        {
            // Capacity 2 matches the two AddMetadata calls for the type that follow.
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 2);

            SerializationMetadata serMetadata = new SerializationMetadata();
            // Marks Layers as the content member for serialization.
            serMetadata.Content = LayersProperty;
            DataObjectImpl.AddMetadata(DataTypeInstance, serMetadata);

            DesignMetadata designMetadata = new DesignMetadata();
            designMetadata.DisplayInToolbox = false;
            designMetadata.ControlName = "Canvas";
            DataObjectImpl.AddMetadata(DataTypeInstance, designMetadata);

            // Width and Height share the resize description. The timeline shows only that text and
            // offers no animation duration for either.
            DataObjectImpl.SetMetadataCapacity(WidthProperty, 1);
            PropertyDesignMetadata propDesignMetadata_WidthProperty = new PropertyDesignMetadata();
            propDesignMetadata_WidthProperty.Description = SR.ResizeOperationDescription;
            propDesignMetadata_WidthProperty.ShowOnlyDescriptionInTimeline = true;
            propDesignMetadata_WidthProperty.CanDefineAnimationDuration = false;
            DataObjectImpl.AddMetadata(WidthProperty, propDesignMetadata_WidthProperty);

            DataObjectImpl.SetMetadataCapacity(HeightProperty, 1);
            PropertyDesignMetadata propDesignMetadata_HeightProperty = new PropertyDesignMetadata();
            propDesignMetadata_HeightProperty.Description = SR.ResizeOperationDescription;
            propDesignMetadata_HeightProperty.ShowOnlyDescriptionInTimeline = true;
            propDesignMetadata_HeightProperty.CanDefineAnimationDuration = false;
            DataObjectImpl.AddMetadata(HeightProperty, propDesignMetadata_HeightProperty);

            DataObjectImpl.SetMetadataCapacity(AutoHeightProperty, 1);
            PropertyDesignMetadata propDesignMetadata_AutoHeightProperty = new PropertyDesignMetadata();
            // Setting either auto-size flag is not shown as an operation in the timeline.
            propDesignMetadata_AutoHeightProperty.SetOperationDisplaysInTimeline = false;
            DataObjectImpl.AddMetadata(AutoHeightProperty, propDesignMetadata_AutoHeightProperty);

            DataObjectImpl.SetMetadataCapacity(AutoWidthProperty, 1);
            PropertyDesignMetadata propDesignMetadata_AutoWidthProperty = new PropertyDesignMetadata();
            propDesignMetadata_AutoWidthProperty.SetOperationDisplaysInTimeline = false;
            DataObjectImpl.AddMetadata(AutoWidthProperty, propDesignMetadata_AutoWidthProperty);

            DataObjectImpl.SetMetadataCapacity(SceneAppliedEvent, 1);
            DesignEventMetadata triggerMetadata = new DesignEventMetadata(SceneAppliedEvent);
            triggerMetadata.AppliesOverTrigger = false;
            // Capacity 2 matches the mouse and touch entries added next.
            triggerMetadata.InputKinds.Capacity = 2;
            triggerMetadata.InputKinds.Add(InputKind.Mouse);
            triggerMetadata.InputKinds.Add(InputKind.Touch);
            DataObjectImpl.AddMetadata(SceneAppliedEvent, triggerMetadata);
        }
        #endregion // Static c-tor

        #region Constructors
        /// <summary>
        /// Initializes a new instance of <see cref="T:Content"/>
        /// </summary>
        public Content()
        {
            Initialize();
        }
        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Initializes the event data and raises the <see cref="SceneApplied"/> event.
        /// </summary>
        public void DoSceneApplied(string scene)
        {
            // DoSceneAppliedAction declares a single string parameter, and its delegate casts
            // args[0] to string. Any argument list for this action must keep that shape.
            // PerformDoSceneApplied then raises SceneApplied with the scene.
            DataObjectImpl.Invoke<string>(this, DoSceneAppliedAction, PerformDoSceneApplied, scene);
        }

        #endregion // Methods

        #region Protected Methods
        /// <summary>
        /// Callback invoked when the type's metadata is lazy-loaded. Type
        /// members can only be added during this process.
        /// </summary>
        /// <param name="type">The current type that is being loaded.</param>
        /// <param name="collection">Collection of members for type <paramref name="type"/>.</param>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            // Twelve entries: ten properties, one action and one event. Keep this capacity in step
            // with the Add calls below.
            collection.Capacity = 12;

            collection.Add(WidthProperty);
            collection.Add(HeightProperty);
            collection.Add(AutoHeightProperty);
            collection.Add(AutoWidthProperty);
            collection.Add(LayersProperty);
            collection.Add(BackgroundProperty);
            collection.Add(StyleProperty);
            collection.Add(ViewboxProperty);
            collection.Add(GuidesInfoProperty);
            collection.Add(LayoutGridProperty);
            collection.Add(DoSceneAppliedAction);
            collection.Add(SceneAppliedEvent);

        }

        #endregion // Protected Methods

        #region DataObjectImpl Overrides

        /// <summary>
        /// Returns the data type information for this data object instance.
        /// </summary>
        /// <returns>The data type information for this data object instance.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Callback invoked for the object to serialize data to a writer.
        /// </summary>
        /// <param name="writer">Property writer to serialize to.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteInt(WidthProperty, _width);
            writer.WriteInt(HeightProperty, _height);
            writer.WriteBool(AutoHeightProperty, _autoHeight);
            writer.WriteBool(AutoWidthProperty, _autoWidth);
            // Reads through the Layers getter rather than the field. An instance whose collection
            // was never touched therefore writes an empty collection, not null.
            writer.WriteCollection(LayersProperty, Layers);
            writer.WriteObject(BackgroundProperty, _background);
            writer.WriteString(StyleProperty, _style);
            writer.WriteDataObject(ViewboxProperty, _viewbox);
            writer.WriteDataObject(GuidesInfoProperty, _guidesInfo);
            writer.WriteDataObject(LayoutGridProperty, _layoutGrid);
            // This type's own values are written before the base class values.
            base.WriteValues(writer);
        }

        /// <summary>
        /// Returns the value of a property on this instance.
        /// </summary>
        /// <param name="prop">Property to get.</param>
        /// <param name="createDefaultInstance">If true, specifies that any uninitialized
        /// value should be initialized to a new instance.</param>
        /// <returns>The value of the property.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            // Dispatch first on the length of the property name, then by reference to the static
            // property. Names of equal length share a case: 5 is Width and Style, 6 is Height and
            // Layers, 7 is Viewbox, 9 is AutoWidth, and 10 is AutoHeight, Background, GuidesInfo
            // and LayoutGrid. A renamed or added property must go under the case for its length,
            // or it falls through to the base class.
            switch (prop.Name.Length)
            {
                case 5:
                    if (prop == WidthProperty)
                        return Width;
                    if (prop == StyleProperty)
                        return Style;
                    break;
                case 6:
                    if (prop == HeightProperty)
                        return Height;
                    if (prop == LayersProperty)
                        return Layers;
                    break;
                case 7:
                    if (prop == ViewboxProperty)
                        return Viewbox;
                    break;
                case 9:
                    if (prop == AutoWidthProperty)
                        return AutoWidth;
                    break;
                case 10:
                    if (prop == AutoHeightProperty)
                        return AutoHeight;
                    if (prop == BackgroundProperty)
                        return Background;
                    if (prop == GuidesInfoProperty)
                        return GuidesInfo;
                    if (prop == LayoutGridProperty)
                        return LayoutGrid;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the value of a property on the object.
        /// </summary>
        /// <param name="prop">Property to set.</param>
        /// <param name="value">Value to set.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            // Uses the same name-length dispatch as GetValue, so both switches must list the same
            // properties under the same lengths. Any property not matched here is passed to the
            // base class.
            switch (prop.Name.Length)
            {

                case 5:
                    if (prop == WidthProperty)
                    {
                        Width = (int)value;
                        return;
                    }
                    else if (prop == StyleProperty)
                    {
                        Style = (string)value;
                        return;
                    }
                    break;
                case 6:
                    if (prop == HeightProperty)
                    {
                        Height = (int)value;
                        return;
                    }
                    else if (prop == LayersProperty)
                    {
                        // Layers has no setter. The collection belongs to this object and is
                        // changed through its items, not replaced.
                        DataObjectImpl.ThrowCannotSetCollectionProperty("Layers");
                    }
                    break;
                case 7:
                    if (prop == ViewboxProperty)
                    {
                        Viewbox = (Viewbox)value;
                        return;
                    }
                    break;
                case 9:
                    if (prop == AutoWidthProperty)
                    {
                        AutoWidth = (bool)value;
                        return;
                    }
                    break;
                case 10:
                    if (prop == AutoHeightProperty)
                    {
                        AutoHeight = (bool)value;
                        return;
                    }
                    else if (prop == BackgroundProperty)
                    {
                        Background = (Color)value;
                        return;
                    }
                    else if (prop == GuidesInfoProperty)
                    {
                        GuidesInfo = (GuidesInfo)value;
                        return;
                    }
                    else if (prop == LayoutGridProperty)
                    {
                        LayoutGrid = (LayoutGrid)value;
                        return;
                    }
                    break;
            }

            base.SetValue(prop, value);
        }

        #endregion // DataObjectImpl Overrides

        #region Event Implementation

        private void PerformDoSceneApplied(string scene)
        {
            // Each call raises the event with a new args object carrying the scene exactly as
            // passed, including null.
            this.Raise<SceneAppliedEventArgs>(SceneAppliedEvent, new SceneAppliedEventArgs(scene));
        }

        #endregion // Event Implementation
        #endregion // Generated Code (read-only properties, fields, static c-tor)

        private void Initialize() 
        {
            // Mirrors the defaults declared on the DataProperty objects. Going through the setters
            // means each reference-typed value is attached via SetDataObjectValue instead of being
            // stored straight into the field. Width, Height and the auto flags keep their field
            // defaults of 0 and false, which already match their declared defaults.
            this.Background = Colors.White;
            // _style starts as null, so this assignment passes the inequality check and runs
            // ValidateStringValue on the empty string.
            this.Style = string.Empty;
            this.Viewbox = new Viewbox();
            this.GuidesInfo = new GuidesInfo();
            this.LayoutGrid = new LayoutGrid();
        }

		/// <summary>
        /// Gets the Width property
        /// </summary>
        /// <remarks>
        /// Represents the Width property, the dimensions of the content
        /// </remarks>
        public int Width
        {
			get { return _width; }
			set
			{
				// Skips SetValue when the value is unchanged, so setting the same width raises no
				// change through the data object. The other value-typed setters follow the same
				// pattern.
				if (_width != value)
				{
					DataObjectImpl.SetValue<int>(this, WidthProperty, value, ref _width);
				}
			}
        }
		
		/// <summary>
        /// Gets the Height property
        /// </summary>
        /// <remarks>
        /// Represents the Height property, the dimensions of the content
        /// </remarks>
        public int Height
        {
			get { return _height; }
			set
			{
				if (_height != value)
				{
					DataObjectImpl.SetValue<int>(this, HeightProperty, value, ref _height);
				}
			}
        }
		
		/// <summary>
        /// Gets the AutoHeight property
        /// </summary>
        /// <remarks>
        /// Represents the AutoHeight property, whether the Height dimension of the content is determined automatically
        /// </remarks>
        public bool AutoHeight
        {
			get { return _autoHeight; }
			set
			{
				if (_autoHeight != value)
				{
					DataObjectImpl.SetValue<bool>(this, AutoHeightProperty, value, ref _autoHeight);
				}
			}
        }
		
		/// <summary>
        /// Gets the AutoWidth property
        /// </summary>
        /// <remarks>
        /// Represents the AutoWidth property, whether the Width dimesnion of the content is determined automatically
        /// </remarks>
        public bool AutoWidth
        {
			get { return _autoWidth; }
			set
			{
				if (_autoWidth != value)
				{
					DataObjectImpl.SetValue<bool>(this, AutoWidthProperty, value, ref _autoWidth);
				}
			}
        }
		
		/// <summary>
        /// Gets the collection of Layers
        /// </summary>
        /// <remarks>
        /// Represents the collection of Layers
        /// </remarks>
        public DataCollection<Layer> Layers
        {
			get 
			{ 
				// Created on first read with this object as owner. The getter therefore never
				// returns null, and the link to LayersProperty is set once.
				if (_layers == null) 
                { 
                    _layers = new DataCollection<Layer>(this, LayersProperty); 
                } 
                return _layers; 
			}
        }
		
		/// <summary>
        /// Gets the Background property
        /// </summary>
        /// <remarks>
        /// Represents the Background property
        /// </remarks>
        public Color Background
        {
			get { return _background; }
			set
			{
				if (_background != value)
				{
					DataObjectImpl.SetValue<Color>(this, BackgroundProperty, value, ref _background);
				}
			}
        }
		
		/// <summary>
        /// Gets the Style property
        /// </summary>
        /// <remarks>
        /// Represents the reference to the Style
        /// </remarks>
        public string Style
        {
			get { return _style; }
			set
			{
				// Validation runs only when the value differs. Assigning the current value does
				// nothing and is not validated.
				if (_style != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Style");
					DataObjectImpl.SetValue<string>(this, StyleProperty, value, ref _style);
				}
			}
        }

		/// <summary>
        /// Gets the Viewbox property
        /// </summary>
        /// <remarks>
        /// Represents the Viewbox property
        /// </remarks>
        public Viewbox Viewbox
        {
			get { return _viewbox; }
			set
			{
				// Compared by reference, not by content, so assigning a new Viewbox equal to the
				// current one still replaces it. GuidesInfo and LayoutGrid behave the same way.
				if (!object.ReferenceEquals(_viewbox, value))
				{
					DataObjectImpl.SetDataObjectValue<Viewbox>(this, ViewboxProperty, value, ref _viewbox);
				}
			}
        }
		
		/// <summary>
        /// Gets the GuidesInfo property
        /// </summary>
        /// <remarks>
        /// Represents the GuidesInfo
        /// </remarks>
        public GuidesInfo GuidesInfo
        {
			get { return _guidesInfo; }
			set
			{
				if (!object.ReferenceEquals(_guidesInfo, value))
				{
					DataObjectImpl.SetDataObjectValue<GuidesInfo>(this, GuidesInfoProperty, value, ref _guidesInfo);
				}
			}
        }
		
		/// <summary>
        /// Gets the LayoutGrid property
        /// </summary>
        /// <remarks>
        /// Represents the LayoutGrid
        /// </remarks>
        public LayoutGrid LayoutGrid
        {
			get { return _layoutGrid; }
			set
			{
				if (!object.ReferenceEquals(_layoutGrid, value))
				{
					DataObjectImpl.SetDataObjectValue<LayoutGrid>(this, LayoutGridProperty, value, ref _layoutGrid);
				}
			}
        }
		
		/// <summary>
        /// Gets the file referenced by the control
        /// </summary>
        /// <remarks>
        /// Represents the SourceFile that the canvas has as a resource
        /// </remarks>
        public File SourceFile
        {
			// The nearest source wins: a file found on the content itself shadows one on its
			// parent or owning view. Returns null when none of the three yields a file or when
			// parent and view are absent.
			get 
			{ 
                // first try the source of the content
                File file = File.GetSource(this);
                if (file != null)
                    return file;

                // next, try the source of the parent element
                ViewElement parent = this.ParentElement;
                if (parent != null)
                {
                    file = File.GetSource(parent);
                    if (file != null)
                        return file;
                }

                // finally, try the source of the content's enclosing view
                View view = this.OwnerView;
                if (view != null)
                {
                    file = File.GetSource(view);
                    if (file != null)
                        return file;
                }

                return null; 
			}
        }
		
		/// <summary>
        /// Gets the first Layer if one is defined
        /// </summary>
        /// <remarks>
        /// Represents the Layer that defines the aesthetic portion of the view
        /// </remarks>
        public Layer RootLayer
        {
			get 
			{ 
                // Layer 0 is treated as the root. An empty collection gives null rather than an
                // index error.
                if(this.Layers.Count > 0)
                    return this.Layers[0];
				
                return null; 
			}
        }
		
		/// <summary>
        /// Gets the second Layer if one is defined
        /// </summary>
        /// <remarks>
        /// Represents the Layer that defines the markers on the view
        /// </remarks>
        public AnnotationsLayer AnnotationsLayer
        {
			get 
			{ 
                if(this.Layers.Count > 1)
                    return this.Layers[1] as AnnotationsLayer;
				
                return null; 
			}
        }
		
		/// <summary>
        /// Gets the Width of the viewport
        /// </summary>
        /// <remarks>
        /// Represents the width of the sized viewport if a Viewbox has been set or the width of the Content
        /// </remarks>
        public int ViewportWidth
        {
			get 
			{ 
                // Viewbox is non-null after construction but can be set to null. In that case the
                // viewport falls back to the canvas Width, and ViewportHeight and ViewportSize
                // fall back the same way.
                if(this.Viewbox == null)
                    return this.Width;
                
                // With a viewbox present, the width comes from ActualSize and can differ from the
                // canvas Width.
                return this.Viewbox.ActualSize.Width;
			}
        }
		
		/// <summary>
        /// Gets the Height of the viewport
        /// </summary>
        /// <remarks>
        /// Represents the Height of the sized viewport if a Viewbox has been set or the height of the Content
        /// </remarks>
        public int ViewportHeight
        {
			get 
			{ 
                 if(this.Viewbox == null)
                    return this.Height;
                
                return this.Viewbox.ActualSize.Height;
			}
        }
		
		/// <summary>
        /// Gets the size of the viewport
        /// </summary>
        /// <remarks>
        /// Represents the size of the sized viewport if a Viewbox has been set or the size of the Content
        /// </remarks>
        public Dimensions ViewportSize
        {
			get 
			{ 
                if(this.Viewbox == null)
                    return new Dimensions(this.Width, this.Height);
                
                return this.Viewbox.ActualSize;
			}
        }
		
		/// <summary>
        /// Gets the size of the viewport defined by the Content's Width and Height dimension.
        /// </summary>
        /// <remarks>
        /// Represents the size of the viewport defined by the Content's Width and Height dimension.
        /// </remarks>
        public Dimensions CanvasSize
        {
			get 
			{ 
                // Always the raw Width and Height, ignoring the Viewbox and any visual transform.
                return new Dimensions(this.Width, this.Height);
			}
        }
		
		/// <summary>
        /// Gets the size of the viewport as per the visual plaftorm, considering any content transformations
        /// </summary>
        /// <remarks>
        /// Represents the size of the viewport as per the visual plaftorm, considering any content transformations
        /// </remarks>
        public Dimensions VisualCanvasSize
        {
			get 
			{ 
                // Falls back to CanvasSize when there is no view host, no view context, or the
                // bounds are empty.
                ViewHost viewHost = ViewHost.GetViewHost(this);
                if (viewHost != null && viewHost.ViewContext != null)
                {
                    // Bounds are converted to int by truncation. For example, a width of 320.7
                    // gives 320.
                    Rect bounds = ((IVisualContext)viewHost.ViewContext).GetBounds(this, null);
                    if (!bounds.IsEmpty)
                        return new Dimensions((int)bounds.Width, (int)bounds.Height);
                }

                return this.CanvasSize;
			}
        }

		/// <summary>
        /// Occurs when the corresponding action's method is called.
        /// </summary>
        public event EventHandler<SceneAppliedEventArgs> SceneApplied
        {
            add { DataObjectImpl.Subscribe(this, SceneAppliedEvent, value); }
            remove { DataObjectImpl.Unsubscribe(this, value); }
        }
    }
}
