using System;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Ink;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Model.Views
{
	/// <summary>
	/// Represents a content element in the Views model.
	/// </summary>
	/// <see cref="Infragistics.Prototypes.Model.Views.ViewElement"/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Content : Infragistics.Prototypes.Model.Views.ViewElement, Infragistics.Models.Presentation.IRenderAware
	{
		private global::System.Int32 _width;
		private global::System.Int32 _height;
		private bool _autoHeight;
		private bool _autoWidth;
		private LayoutGrid _layoutGrid;
		private GuidesInfo _guidesInfo;
		private global::Infragistics.Models.Data.DataCollection<global::Infragistics.Prototypes.Model.Views.Layer> _layers;
		private global::System.Windows.Media.Color _background;
		private global::System.String _style;
		private global::Infragistics.Prototypes.Model.Views.Viewbox _viewbox;
		private global::Infragistics.Models.Data.DataCollection<global::Infragistics.Prototypes.Model.Views.Template> _templates;
		
		/// <summary>
		/// The type instance for the Content type.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance;
		
		/// <summary>
		/// Gets the <see cref="Infragistics.Models.Data.DataType"/> for the dynamic instance.
		/// </summary>
		/// <returns>The <see cref="Infragistics.Models.Data.DataType"/> instance.</returns>
		public override global::Infragistics.Models.Data.DataType GetDataType()
		{
			return DataTypeInstance;
		}
		
		/// <summary>
		/// The data property definition for the <see cref="Width"/> property.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty WidthProperty;
		
		/// <summary>
		/// The data property definition for the <see cref="Height"/> property.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty HeightProperty;
		
		/// <summary>
		/// The data property definition for the <see cref="AutoHeight"/> property.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty AutoHeightProperty;
		
		/// <summary>
		/// The data property definition for the <see cref="AutoWidth"/> property.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty AutoWidthProperty;
		
		/// <summary>
		/// The data property definition for the <see cref="LayoutGrid"/> property.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty LayoutGridProperty;
		
		/// <summary>
		/// The data property definition for the <see cref="GuidesInfo"/> property.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty GuidesInfoProperty;
		
		/// <summary>
		/// The data property definition for the <see cref="Layers"/> property.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty LayersProperty;
		
		/// <summary>
		/// The data property definition for the <see cref="Background"/> property.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty BackgroundProperty;
		
		/// <summary>
		/// The data property definition for the <see cref="Style"/> property.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty StyleProperty;
		
		/// <summary>
		/// The data property definition for the <see cref="Viewbox"/> property.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty ViewboxProperty;
		
		/// <summary>
		/// The data property definition for the <see cref="Templates"/> property.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty TemplatesProperty;
		
		/// <summary>
		/// The data event definition for the <see cref="SceneApplied"/> event.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataEvent SceneAppliedEvent;
		
		/// <summary>
		/// The data action definition for the <see cref="DoSceneApplied"/> action.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataAction DoSceneAppliedAction;
		
		/// <summary>
		/// Initializes this instance.
		/// </summary>
		private void Initialize()
		{
			this.Background = System.Windows.Media.Colors.White;
			this.Style = string.Empty;
			this.Viewbox = new Viewbox();
			this.LayoutGrid = new LayoutGrid();
			this.GuidesInfo = new GuidesInfo();
		}
		
		static Content()
		{
			DataTypeInstance = new global::Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views", "Content", global::Infragistics.Models.Data.DataTypeKind.Class, typeof(global::Infragistics.Prototypes.Model.Views.Content), typeof(global::Infragistics.Prototypes.Model.Views.ViewElement), null, (t) => { return new global::Infragistics.Prototypes.Model.Views.Content(); }, (t, collection) => LoadTypeMembers(t, collection), null);
			WidthProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Width", typeof(global::System.Int32), 0, 0);
			HeightProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Height", typeof(global::System.Int32), 0, 0);
			AutoHeightProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "AutoHeight", typeof(bool), false, 0);
			AutoWidthProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "AutoWidth", typeof(bool), false, 0);
			LayoutGridProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "LayoutGrid", typeof(LayoutGrid), new LayoutGrid(), 0);
			GuidesInfoProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "GuidesInfo", typeof(GuidesInfo), new GuidesInfo(), 0);
			LayersProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Layers", typeof(global::Infragistics.Models.Data.DataCollection<global::Infragistics.Prototypes.Model.Views.Layer>), null, 0);
			BackgroundProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Background", global::Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, System.Windows.Media.Colors.White, 0);
			StyleProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Style", typeof(global::System.String), System.String.Empty, 0);
			ViewboxProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Viewbox", typeof(global::Infragistics.Prototypes.Model.Views.Viewbox), new Viewbox(), 0);
			TemplatesProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Templates", typeof(global::Infragistics.Models.Data.DataCollection<global::Infragistics.Prototypes.Model.Views.Template>), null, global::Infragistics.Models.Data.DataPropertyFlags.None);
			SceneAppliedEvent = global::Infragistics.Models.Data.DataEvent.Create<Infragistics.Prototypes.Model.Views.SceneAppliedEventArgs>(DataTypeInstance, "SceneApplied");
			DoSceneAppliedAction = new global::Infragistics.Models.Data.DataAction(DataTypeInstance, "DoSceneApplied", new System.Type[] {
				typeof(string)
			}, (t, args) =>
			{
				((global::Infragistics.Prototypes.Model.Views.Content)t).PerformDoSceneApplied(((string)(args[0])));
			}, SceneAppliedEvent);
			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 2);
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, new global::Infragistics.Models.Data.Serialization.SerializationMetadata()
			{
				Content = LayersProperty,
			});
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, new global::Infragistics.Prototypes.Model.Design.DesignMetadata()
			{
				DisplayInToolbox = false,
				ControlName = "Canvas",
			});
			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(global::Infragistics.Prototypes.Model.Views.Content.WidthProperty, 1);
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(global::Infragistics.Prototypes.Model.Views.Content.WidthProperty, new global::Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata()
			{
				Description = SR.ResizeOperationDescription,
				ShowOnlyDescriptionInTimeline = true,
				CanDefineAnimationDuration = false,
			});
			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(global::Infragistics.Prototypes.Model.Views.Content.HeightProperty, 1);
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(global::Infragistics.Prototypes.Model.Views.Content.HeightProperty, new global::Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata()
			{
				Description = SR.ResizeOperationDescription,
				ShowOnlyDescriptionInTimeline = true,
				CanDefineAnimationDuration = false,
			});
			// Setting either auto-size flag is not shown as an operation in the timeline.
			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(AutoHeightProperty, 1);
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(AutoHeightProperty, new global::Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata() { SetOperationDisplaysInTimeline = false });
			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(AutoWidthProperty, 1);
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(AutoWidthProperty, new global::Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata() { SetOperationDisplaysInTimeline = false });
			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(global::Infragistics.Prototypes.Model.Views.Content.SceneAppliedEvent, 1);
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(global::Infragistics.Prototypes.Model.Views.Content.SceneAppliedEvent, new global::Infragistics.Prototypes.Model.Views.Design.DesignEventMetadata(global::Infragistics.Prototypes.Model.Views.Content.SceneAppliedEvent)
			{
				AppliesOverTrigger = false,
				InputKinds = 
				{
					global::Infragistics.Prototypes.Model.Views.Platforms.InputKind.Mouse,
					global::Infragistics.Prototypes.Model.Views.Platforms.InputKind.Touch,
				},
			});
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Content"/> class.
		/// </summary>
		public Content()
		{
			this.Initialize();
		}
		
		/// <summary>
		/// Invokes the DoSceneApplied operation.
		/// </summary>
		public void DoSceneApplied(string scene)
		{
			global::Infragistics.Models.Data.DataObjectImpl.Invoke(this, DoSceneAppliedAction, this.PerformDoSceneApplied, scene);
		}
		
		/// <summary>
		/// Loads the members for the given type.
		/// </summary>
		private static void LoadTypeMembers(global::Infragistics.Models.Data.DataType type, global::Infragistics.Models.Data.DataCollection<global::Infragistics.Models.Data.DataMember> collection)
		{
			collection.Capacity = 13;
			collection.Add(WidthProperty);
			collection.Add(HeightProperty);
			collection.Add(AutoHeightProperty);
			collection.Add(AutoWidthProperty);
			collection.Add(LayersProperty);
			collection.Add(BackgroundProperty);
			collection.Add(StyleProperty);
			collection.Add(ViewboxProperty);
			collection.Add(TemplatesProperty);
			collection.Add(LayoutGridProperty);
			collection.Add(GuidesInfoProperty);
			collection.Add(DoSceneAppliedAction);
			collection.Add(SceneAppliedEvent);
		}
		
		/// <summary>
		/// Writes the serialized values of this instance.
		/// </summary>
		protected override void WriteValues(global::Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
		{
			writer.WriteInt(Content.WidthProperty, this._width);
			writer.WriteInt(Content.HeightProperty, this._height);
			writer.WriteBool(Content.AutoHeightProperty, this._autoHeight);
			writer.WriteBool(Content.AutoWidthProperty, this._autoWidth);
			writer.WriteCollection(Content.LayersProperty, this._layers);
			writer.WriteObject(Content.BackgroundProperty, this._background);
			writer.WriteString(Content.StyleProperty, this._style);
			writer.WriteDataObject(Content.ViewboxProperty, this._viewbox);
			writer.WriteCollection(Content.TemplatesProperty, this._templates);
			writer.WriteDataObject(Content.LayoutGridProperty, this._layoutGrid);
			writer.WriteDataObject(Content.GuidesInfoProperty, this._guidesInfo);
			base.WriteValues(writer);
		}
		
		/// <summary>
		/// Gets the value for the specified <see cref="Infragistics.Models.Data.DataProperty"/>.
		/// </summary>
		protected override object GetValue(global::Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 5:
				{
					if ((object)prop == Content.WidthProperty) { return this.Width; }
					if ((object)prop == Content.StyleProperty) { return this.Style; }
					break;
				}
				case 6:
				{
					if ((object)prop == Content.HeightProperty) { return this.Height; }
					if ((object)prop == Content.LayersProperty) { return this.Layers; }
					break;
				}
				case 7:
				{
					if ((object)prop == Content.ViewboxProperty) { return this.Viewbox; }
					break;
				}
				case 9:
				{
					if ((object)prop == Content.TemplatesProperty) { return this.Templates; }
					if ((object)prop == Content.AutoWidthProperty) { return this.AutoWidth; }
					break;
				}
				case 10:
				{
					if ((object)prop == Content.BackgroundProperty) { return this.Background; }
					if ((object)prop == Content.AutoHeightProperty) { return this.AutoHeight; }
					if ((object)prop == Content.LayoutGridProperty) { return this.LayoutGrid; }
					if ((object)prop == Content.GuidesInfoProperty) { return this.GuidesInfo; }
					break;
				}
			}
			return base.GetValue(prop, createDefaultInstance);
		}
		
		/// <summary>
		/// Sets the value for the specified <see cref="Infragistics.Models.Data.DataProperty"/>.
		/// </summary>
		protected override void SetValue(global::Infragistics.Models.Data.DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 5:
				{
					if ((object)prop == Content.WidthProperty) { this.Width = (System.Int32)value; return; }
					if ((object)prop == Content.StyleProperty) { this.Style = (System.String)value; return; }
					break;
				}
				case 6:
				{
					if ((object)prop == Content.HeightProperty) { this.Height = (System.Int32)value; return; }
					if ((object)prop == Content.LayersProperty) { Infragistics.Models.Data.DataObjectImpl.ThrowCannotSetCollectionProperty("Layers"); }
					break;
				}
				case 7:
				{
					if ((object)prop == Content.ViewboxProperty) { this.Viewbox = (Infragistics.Prototypes.Model.Views.Viewbox)value; return; }
					break;
				}
				case 9:
				{
					if ((object)prop == Content.TemplatesProperty) { Infragistics.Models.Data.DataObjectImpl.ThrowCannotSetCollectionProperty("Templates"); }
					if ((object)prop == Content.AutoWidthProperty) { this.AutoWidth = (bool)value; return; }
					break;
				}
				case 10:
				{
					if ((object)prop == Content.BackgroundProperty) { this.Background = (System.Windows.Media.Color)value; return; }
					if ((object)prop == Content.AutoHeightProperty) { this.AutoHeight = (bool)value; return; }
					if ((object)prop == Content.LayoutGridProperty) { this.LayoutGrid = (LayoutGrid)value; return; }
					if ((object)prop == Content.GuidesInfoProperty) { this.GuidesInfo = (GuidesInfo)value; return; }
					break;
				}
			}
			base.SetValue(prop, value);
		}
		
		/// <summary>
		/// Gets information about how to render the current instance.
		/// </summary>
		global::Infragistics.Models.Presentation.IRenderContext global::Infragistics.Models.Presentation.IRenderAware.RenderContext { get; set; }
		
		/// <summary>
		/// Gets or sets the value of the Width property.
		/// </summary>
		public global::System.Int32 Width
		{
			get
			{
				return this._width;
			}
			set
			{
				if (this._width != value)
				{
					Infragistics.Models.Data.DataObjectImpl.SetValue(this, global::Infragistics.Prototypes.Model.Views.Content.WidthProperty, value, null, ref this._width);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the value of the Height property.
		/// </summary>
		public global::System.Int32 Height
		{
			get
			{
				return this._height;
			}
			set
			{
				if (this._height != value)
				{
					Infragistics.Models.Data.DataObjectImpl.SetValue(this, global::Infragistics.Prototypes.Model.Views.Content.HeightProperty, value, null, ref this._height);
				}
			}
		}
		
		/// <summary>
		/// Whether the Height of the content is determined automatically.
		/// </summary>
		public bool AutoHeight
		{
			get { return this._autoHeight; }
			set
			{
				if (this._autoHeight != value)
				{
					Infragistics.Models.Data.DataObjectImpl.SetValue(this, AutoHeightProperty, value, null, ref this._autoHeight);
				}
			}
		}
		
		/// <summary>
		/// Whether the Width of the content is determined automatically.
		/// </summary>
		public bool AutoWidth
		{
			get { return this._autoWidth; }
			set
			{
				if (this._autoWidth != value)
				{
					Infragistics.Models.Data.DataObjectImpl.SetValue(this, AutoWidthProperty, value, null, ref this._autoWidth);
				}
			}
		}
		
		/// <summary>
		/// Gets the value of the Layers property.
		/// </summary>
		public global::Infragistics.Models.Data.DataCollection<global::Infragistics.Prototypes.Model.Views.Layer> Layers
		{
			get
			{
				if (this._layers == null)
				{
					this._layers = new global::Infragistics.Models.Data.DataCollection<global::Infragistics.Prototypes.Model.Views.Layer>(this, global::Infragistics.Prototypes.Model.Views.Content.LayersProperty);
					Infragistics.Models.Data.DataObjectImpl.NotifyCollectionCreated(this, global::Infragistics.Prototypes.Model.Views.Content.LayersProperty, this._layers);
				}
				return this._layers;
			}
		}
		
		/// <summary>
		/// Gets or sets the value of the Background property.
		/// </summary>
		public global::System.Windows.Media.Color Background
		{
			get
			{
				return this._background;
			}
			set
			{
				if (this._background != value)
				{
					Infragistics.Models.Data.DataObjectImpl.SetValue(this, global::Infragistics.Prototypes.Model.Views.Content.BackgroundProperty, value, null, ref this._background);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the value of the Style property.
		/// </summary>
		public global::System.String Style
		{
			get
			{
				return this._style;
			}
			set
			{
				if (this._style != value)
				{
					Infragistics.Models.Data.DataObjectImpl.ValidateStringValue(value, "Style");
					Infragistics.Models.Data.DataObjectImpl.SetValue(this, global::Infragistics.Prototypes.Model.Views.Content.StyleProperty, value, null, ref this._style);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the value of the Viewbox property.
		/// </summary>
		public global::Infragistics.Prototypes.Model.Views.Viewbox Viewbox
		{
			get
			{
				return this._viewbox;
			}
			
			set
			{
				if ((object)this._viewbox != (object)value)
				{
					Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue(this, global::Infragistics.Prototypes.Model.Views.Content.ViewboxProperty, value, null, ref this._viewbox);
				}
			}
		}
		
		/// <summary>
		/// Gets the size of the view's viewport: the viewbox's size, or the content's own size when the viewbox sets none.
		/// </summary>
		public global::Infragistics.Prototypes.Model.Primitives.Dimensions ViewportSize
		{
			get
			{
				return this._viewbox != null ? this._viewbox.ActualSize : new global::Infragistics.Prototypes.Model.Primitives.Dimensions(this.Width, this.Height);
			}
		}
		
		/// <summary>
		/// Gets the value of the Templates property.
		/// </summary>
		public global::Infragistics.Models.Data.DataCollection<global::Infragistics.Prototypes.Model.Views.Template> Templates
		{
			get
			{
				if (this._templates == null)
				{
					this._templates = new global::Infragistics.Models.Data.DataCollection<global::Infragistics.Prototypes.Model.Views.Template>(this, global::Infragistics.Prototypes.Model.Views.Content.TemplatesProperty);
					Infragistics.Models.Data.DataObjectImpl.NotifyCollectionCreated(this, global::Infragistics.Prototypes.Model.Views.Content.TemplatesProperty, this._templates);
				}
				return this._templates;
			}
		}
		
		/// <summary>
		/// Performs the DoSceneApplied action.
		/// </summary>
		private void PerformDoSceneApplied(string scene)
		{
			this.Raise(global::Infragistics.Prototypes.Model.Views.Content.SceneAppliedEvent, new global::Infragistics.Prototypes.Model.Views.SceneAppliedEventArgs(scene));
		}
		/// <summary>
		/// Raised when the SceneApplied event is fired.
		/// </summary>
		public event System.EventHandler<Infragistics.Prototypes.Model.Views.SceneAppliedEventArgs> SceneApplied
		{
			add
			{
				Infragistics.Models.Data.DataObjectImpl.Subscribe(this, SceneAppliedEvent, value);
			}
			remove
			{
				Infragistics.Models.Data.DataObjectImpl.Unsubscribe(this, value);
			}
		}
		
		/// <summary>
		/// The guides of the content.
		/// </summary>
		public GuidesInfo GuidesInfo
		{
			get { return this._guidesInfo; }
			set
			{
				if ((object)this._guidesInfo != (object)value)
				{
					Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue(this, GuidesInfoProperty, value, null, ref this._guidesInfo);
				}
			}
		}
		
		/// <summary>
		/// The width of the viewport: the viewbox's actual width, or the content's Width without a viewbox.
		/// </summary>
		public int ViewportWidth
		{
			get { return this._viewbox != null ? this._viewbox.ActualSize.Width : this.Width; }
		}
		
		/// <summary>
		/// The height of the viewport: the viewbox's actual height, or the content's Height without a viewbox.
		/// </summary>
		public int ViewportHeight
		{
			get { return this._viewbox != null ? this._viewbox.ActualSize.Height : this.Height; }
		}
		
		/// <summary>
		/// The layout grid shown over the content.
		/// </summary>
		public LayoutGrid LayoutGrid
		{
			get { return this._layoutGrid; }
			set
			{
				if ((object)this._layoutGrid != (object)value)
				{
					Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue(this, LayoutGridProperty, value, null, ref this._layoutGrid);
				}
			}
		}
		
		/// <summary>
		/// The first layer (the aesthetic portion of the view), or null when there is none.
		/// </summary>
		public Layer RootLayer
		{
			get { return this.Layers.Count > 0 ? this.Layers[0] : null; }
		}
		
		/// <summary>
		/// The second layer (the markers on the view) when it is an annotations layer, otherwise null.
		/// </summary>
		public AnnotationsLayer AnnotationsLayer
		{
			get { return this.Layers.Count > 1 ? this.Layers[1] as AnnotationsLayer : null; }
		}
		
		/// <summary>
		/// The raw Width and Height, ignoring the Viewbox and any visual transform.
		/// </summary>
		public Infragistics.Prototypes.Model.Primitives.Dimensions CanvasSize
		{
			get { return new Infragistics.Prototypes.Model.Primitives.Dimensions(this.Width, this.Height); }
		}
		
		/// <summary>
		/// The size measured by the view context (truncated to int); CanvasSize when there is no view host, no view context,
		/// or the bounds are empty.
		/// </summary>
		public Infragistics.Prototypes.Model.Primitives.Dimensions VisualCanvasSize
		{
			get
			{
				ViewHost viewHost = ViewHost.GetViewHost(this);
				if (viewHost != null && viewHost.ViewContext != null)
				{
					Rect bounds = ((IVisualContext)viewHost.ViewContext).GetBounds(this, null);
					if (!bounds.IsEmpty)
						return new Infragistics.Prototypes.Model.Primitives.Dimensions((int)bounds.Width, (int)bounds.Height);
				}
				return this.CanvasSize;
			}
		}
	}
}
