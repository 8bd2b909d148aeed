using System;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data.Bindings;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using System.Windows.Controls;
using Infragistics.Models.Presentation;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Page = Infragistics.Prototypes.Model.Views.Page;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{	
	/// <summary>
	/// Class with data bindings defined in code.
	/// </summary>
	[GeneratedCode( "Infragistics.Models.Data.Language", "1.0.0.0" )]
	public static class CoreBindings
	{
		private static DataBindingGroup<ViewHost, ContentControl> viewHostContent;
		/// <summary>
		///	Gets a <see cref="DataBindingGroup{TSource,TDestination}"/> instance that contains all bindings defined in the
		///		<see cref="ViewHost" /> type.
		/// </summary>
		public static DataBindingGroup<ViewHost, ContentControl> ViewHostContent
		{
			get
			{
				if ( viewHostContent == null )
				{
					DataBindingDefinition[] definitions = new DataBindingDefinition[1];
					viewHostContent = new DataBindingGroup<ViewHost, ContentControl>( definitions );

					// Member: View
					// Property: Content
					// Type: Infragistics.Prototypes.Model.Views.ViewHost
					// Category: Placement
					definitions[0] = DataBindingDefinition.SourceToTarget<ViewHost, ContentControl, View, object>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "View" ).View;
						},
						( o ) => o.Content,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Content" ).Content = v;
						 },
						DataConverterCatalog.GetConverterInstance( typeof( Infragistics.Models.Presentation.RenderConverter ) ),
						null
					);
				}

				return viewHostContent;
			}
		}
		private static DataBindingGroup<Page, ContentControl> pageContent;
		/// <summary>
		///	Gets a <see cref="DataBindingGroup{TSource,TDestination}"/> instance that contains all bindings defined in the
		///		<see cref="Page" /> type.
		/// </summary>
		public static DataBindingGroup<Page, ContentControl> PageContent
		{
			get
			{
				if ( pageContent == null )
				{
					DataBindingDefinition[] definitions = new DataBindingDefinition[1];
					pageContent = new DataBindingGroup<Page, ContentControl>( definitions );

					// Member: Content
					// Property: Content
					// Type: Infragistics.Prototypes.Model.Views.Page
					// Category: Placement
					definitions[0] = DataBindingDefinition.SourceToTarget<Page, ContentControl, Content, object>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Content" ).Content;
						},
						( o ) => o.Content,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Content" ).Content = v;
						 },
						DataConverterCatalog.GetConverterInstance( typeof( Infragistics.Models.Presentation.RenderConverter ) ),
						null
					);
				}

				return pageContent;
			}
		}
		private static DataBindingGroup<ScreenPart, ContentControl> customControlContent;
		/// <summary>
		///	Gets a <see cref="DataBindingGroup{TSource,TDestination}"/> instance that contains all bindings defined in the
		///		<see cref="ScreenPart" /> type.
		/// </summary>
		public static DataBindingGroup<ScreenPart, ContentControl> CustomControlContent
		{
			get
			{
				if ( customControlContent == null )
				{
					DataBindingDefinition[] definitions = new DataBindingDefinition[1];
					customControlContent = new DataBindingGroup<ScreenPart, ContentControl>( definitions );

					// Member: Content
					// Property: Content
					// Type: Infragistics.Prototypes.Model.Views.ScreenPart
					// Category: Placement
					definitions[0] = DataBindingDefinition.SourceToTarget<ScreenPart, ContentControl, Content, object>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Content" ).Content;
						},
						( o ) => o.Content,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Content" ).Content = v;
						 },
						DataConverterCatalog.GetConverterInstance( typeof( Infragistics.Models.Presentation.RenderConverter ) ),
						null
					);
				}

				return customControlContent;
			}
		}
		private static DataBindingGroup<SharedControl, ContentControl> sharedControlContent;
		/// <summary>
		///	Gets a <see cref="DataBindingGroup{TSource,TDestination}"/> instance that contains all bindings defined in the
		///		<see cref="SharedControl" /> type.
		/// </summary>
		public static DataBindingGroup<SharedControl, ContentControl> SharedControlContent
		{
			get
			{
				if ( sharedControlContent == null )
				{
					DataBindingDefinition[] definitions = new DataBindingDefinition[3];
					sharedControlContent = new DataBindingGroup<SharedControl, ContentControl>( definitions );

					// Member: Opacity
					// Property: Opacity
					// Type: System.Windows.UIElement
					// Category: Presentation
					definitions[0] = DataBindingDefinition.SourceToTarget<SharedControl, ContentControl, double, double>( 
						null,
						null,
						( o, e ) =>
						{
							return BindingsHelper.CalculateControlOpacity( e.RegisterDependency( o, "Opacity" ).Opacity, e.RegisterDependency( o, "IsVisible" ).IsVisible, e );
						},
						( o ) => o.Opacity,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Opacity" ).Opacity = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: IsVisible
					// Property: Visibility
					// Type: System.Windows.UIElement
					// Category: Presentation
					definitions[1] = DataBindingDefinition.SourceToTarget<SharedControl, ContentControl, bool, Visibility>( 
						null,
						null,
						( o, e ) =>
						{
							return BindingsHelper.CalculateControlVisibility( e.RegisterDependency( o, "IsVisible" ).IsVisible, e );
						},
						( o ) => o.Visibility,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Visibility" ).Visibility = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Instance
					// Property: Content
					// Type: Infragistics.Prototypes.Model.Views.SharedControl
					// Category: Placement
					definitions[2] = DataBindingDefinition.SourceToTarget<SharedControl, ContentControl, ViewElement, object>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Instance" ).Instance;
						},
						( o ) => o.Content,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Content" ).Content = v;
						 },
						DataConverterCatalog.GetConverterInstance( typeof( Infragistics.Models.Presentation.RenderConverter ) ),
						null
					);
				}

				return sharedControlContent;
			}
		}
		private static DataBindingGroup<ScreenPartInstance, ScreenPartInstanceControl> screenPartInstanceContent;
		/// <summary>
		///	Gets a <see cref="DataBindingGroup{TSource,TDestination}"/> instance that contains all bindings defined in the
		///		<see cref="ScreenPartInstance" /> type.
		/// </summary>
		public static DataBindingGroup<ScreenPartInstance, ScreenPartInstanceControl> ScreenPartInstanceContent
		{
			get
			{
				if ( screenPartInstanceContent == null )
				{
					DataBindingDefinition[] definitions = new DataBindingDefinition[5];
					screenPartInstanceContent = new DataBindingGroup<ScreenPartInstance, ScreenPartInstanceControl>( definitions );

					// Member: Style
					// Property: Style
					// Type: System.Windows.FrameworkElement
					// Category: Accessibility
					definitions[0] = DataBindingDefinition.SourceToTarget<ScreenPartInstance, ScreenPartInstanceControl, string, Style>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Style" ).Style;
						},
						( o ) => o.Style,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Style" ).Style = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Opacity
					// Property: Opacity
					// Type: System.Windows.UIElement
					// Category: Presentation
					definitions[1] = DataBindingDefinition.SourceToTarget<ScreenPartInstance, ScreenPartInstanceControl, double, double>( 
						null,
						null,
						( o, e ) =>
						{
							return BindingsHelper.CalculateControlOpacity( e.RegisterDependency( o, "Opacity" ).Opacity, e.RegisterDependency( o, "IsVisible" ).IsVisible, e );
						},
						( o ) => o.Opacity,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Opacity" ).Opacity = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: IsVisible
					// Property: Visibility
					// Type: System.Windows.UIElement
					// Category: Presentation
					definitions[2] = DataBindingDefinition.SourceToTarget<ScreenPartInstance, ScreenPartInstanceControl, bool, Visibility>( 
						null,
						null,
						( o, e ) =>
						{
							return BindingsHelper.CalculateControlVisibility( e.RegisterDependency( o, "IsVisible" ).IsVisible, e );
						},
						( o ) => o.Visibility,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Visibility" ).Visibility = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Instance
					// Property: Content
					// Type: System.Windows.Controls.ContentControl
					// Category: Placement
					definitions[3] = DataBindingDefinition.SourceToTarget<ScreenPartInstance, ScreenPartInstanceControl, ViewElement, object>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Instance" ).Instance;
						},
						( o ) => o.Content,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Content" ).Content = v;
						 },
						DataConverterCatalog.GetConverterInstance( typeof( Infragistics.Models.Presentation.RenderConverter ) ),
						null
					);

					// Member: TemplateReference
					// Property: ScreenPartPath
					// Type: Infragistics.Prototypes.Controls.Views.ScreenPartInstanceControl
					// Category: Placement
					definitions[4] = DataBindingDefinition.SourceToTarget<ScreenPartInstance, ScreenPartInstanceControl, DocRef, string>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "TemplateReference" ).TemplateReference;
						},
						( o ) => o.ScreenPartPath,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "ScreenPartPath" ).ScreenPartPath = v;
						 },
						(IDataConverter)null,
						null
					);
				}

				return screenPartInstanceContent;
			}
		}
		private static DataBindingGroup<Content, ViewContent> contentContent;
		/// <summary>
		///	Gets a <see cref="DataBindingGroup{TSource,TDestination}"/> instance that contains all bindings defined in the
		///		<see cref="Content" /> type.
		/// </summary>
		public static DataBindingGroup<Content, ViewContent> ContentContent
		{
			get
			{
				if ( contentContent == null )
				{
					DataBindingDefinition[] definitions = new DataBindingDefinition[6];
					contentContent = new DataBindingGroup<Content, ViewContent>( definitions );

					// Member: Style
					// Property: Style
					// Type: System.Windows.FrameworkElement
					// Category: Accessibility
					definitions[0] = DataBindingDefinition.SourceToTarget<Content, ViewContent, string, Style>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Style" ).Style;
						},
						( o ) => o.Style,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Style" ).Style = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: thisContent
					// Property: Tag
					// Type: System.Windows.FrameworkElement
					// Category: Miscellaneous
					definitions[1] = DataBindingDefinition.OneTime<Content, ViewContent, Content, object>( 
						null,
						null,
						( o, e ) => o,
						( o ) => o.Tag,	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Tag" ).Tag = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Width
					// Property: ContentWidth
					// Type: Infragistics.Prototypes.Controls.ViewContent
					// Category: Layout
					definitions[2] = DataBindingDefinition.SourceToTarget<Content, ViewContent, int, int>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Width" ).Width;
						},
						( o ) => o.ContentWidth,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "ContentWidth" ).ContentWidth = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Height
					// Property: ContentHeight
					// Type: Infragistics.Prototypes.Controls.ViewContent
					// Category: Layout
					definitions[3] = DataBindingDefinition.SourceToTarget<Content, ViewContent, int, int>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Height" ).Height;
						},
						( o ) => o.ContentHeight,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "ContentHeight" ).ContentHeight = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Background
					// Property: Background
					// Type: System.Windows.Controls.Control
					// Category: Presentation
					definitions[4] = DataBindingDefinition.SourceToTarget<Content, ViewContent, Color, Brush>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Background" ).Background;
						},
						( o ) => o.Background,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Background" ).Background = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Layers
					// Property: Items
					// Type: System.Windows.Controls.ItemsControl
					// Category: Data
					definitions[5] = DataBindingDefinition.SourceItems<Content, ViewContent>( 
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Layers" ).Layers;
						},
						( o, e ) =>
						{
							return e.RegisterBoundProperty( e.RegisterDependency( o, "Items" ), (Type)null, "Items" ).Items;
						},
						DataConverterCatalog.GetConverterInstance( typeof( Infragistics.Models.Presentation.RenderConverter ) ),
						null
					);
				}

				return contentContent;
			}
		}
		private static DataBindingGroup<Infragistics.Prototypes.Model.Views.Container, Container> containerContent;
		/// <summary>
		///	Gets a <see cref="DataBindingGroup{TSource,TDestination}"/> instance that contains all bindings defined in the
		///		<see cref="Infragistics.Prototypes.Model.Views.Container" /> type.
		/// </summary>
		public static DataBindingGroup<Infragistics.Prototypes.Model.Views.Container, Container> ContainerContent
		{
			get
			{
				if ( containerContent == null )
				{
					DataBindingDefinition[] definitions = new DataBindingDefinition[8];
					containerContent = new DataBindingGroup<Infragistics.Prototypes.Model.Views.Container, Container>( definitions );

					DataBindingDefinition[] childDefinitions = new DataBindingDefinition[4];

					// Member: Control
					// Property: Control
					// Type: Infragistics.Prototypes.Controls.Views.Container
					// Category: Miscellaneous
					childDefinitions[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Control, FrameworkElement, Infragistics.Prototypes.Model.Views.Control, Infragistics.Prototypes.Model.Views.Control>( 
						null,
						null,
						( o, e ) => o,
						( o ) => Container.GetControl( o ),			    	
						( o, e, v ) =>
						{
							Container.SetControl( e.RegisterBoundProperty( o, typeof( Container ), "Control" ), v );
						 },
						(IDataConverter)null,
						null
					);

					// Member: Tooltip
					// Property: Tooltip
					// Type: Infragistics.Prototypes.Controls.Views.Bindings.CustomAttachedProperties
					// Category: Accessibility
					childDefinitions[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Control, FrameworkElement, string, string>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Tooltip" ).Tooltip;
						},
						( o ) => CustomAttachedProperties.GetTooltip( o ),			    	
						( o, e, v ) =>
						{
							CustomAttachedProperties.SetTooltip( e.RegisterBoundProperty( o, typeof( CustomAttachedProperties ), "Tooltip" ), v );
						 },
						(IDataConverter)null,
						null
					);

					// Member: Opacity
					// Property: Opacity
					// Type: System.Windows.UIElement
					// Category: Presentation
					childDefinitions[2] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Control, FrameworkElement, double, double>( 
						null,
						null,
						( o, e ) =>
						{
							return BindingsHelper.CalculateControlOpacity( e.RegisterDependency( o, "Opacity" ).Opacity, e.RegisterDependency( o, "IsVisible" ).IsVisible, e );
						},
						( o ) => o.Opacity,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Opacity" ).Opacity = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: IsVisible
					// Property: Visibility
					// Type: System.Windows.UIElement
					// Category: Presentation
					childDefinitions[3] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Control, FrameworkElement, bool, Visibility>( 
						null,
						null,
						( o, e ) =>
						{
							return BindingsHelper.CalculateControlVisibility( e.RegisterDependency( o, "IsVisible" ).IsVisible, e );
						},
						( o ) => o.Visibility,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Visibility" ).Visibility = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Style
					// Property: Style
					// Type: System.Windows.FrameworkElement
					// Category: Accessibility
					definitions[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Container, Container, string, Style>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Style" ).Style;
						},
						( o ) => o.Style,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Style" ).Style = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: thisContainer
					// Property: Tag
					// Type: System.Windows.FrameworkElement
					// Category: Miscellaneous
					definitions[1] = DataBindingDefinition.OneTime<Infragistics.Prototypes.Model.Views.Container, Container, Infragistics.Prototypes.Model.Views.Container, object>( 
						null,
						null,
						( o, e ) => o,
						( o ) => o.Tag,	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Tag" ).Tag = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: ClipToContainer
					// Property: ClipToContainer
					// Type: Infragistics.Prototypes.Controls.Views.Container
					// Category: Miscellaneous
					definitions[2] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Container, Container, bool, bool>( 
						null,
						null,
						( o, e ) =>
						{
							return BindingsHelper.CalculateClipToContainer( e.RegisterDependency( o, "ClipToContainer" ).ClipToContainer, DesignMetadata.GetClipToParent( e.RegisterDependency( o, "ClipToParent" ) ) );
						},
						( o ) => o.ClipToContainer,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "ClipToContainer" ).ClipToContainer = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Layout
					// Property: Layout
					// Type: Infragistics.Prototypes.Controls.Views.Container
					// Category: Layout
					definitions[3] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Container, Container, Infragistics.Prototypes.Model.Views.Controls.Layout, Infragistics.Prototypes.Model.Views.Controls.Layout>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Layout" ).Layout;
						},
						( o ) => o.Layout,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Layout" ).Layout = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Opacity
					// Property: Opacity
					// Type: System.Windows.UIElement
					// Category: Presentation
					definitions[4] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Container, Container, double, double>( 
						null,
						null,
						( o, e ) =>
						{
							return BindingsHelper.CalculateControlOpacity( e.RegisterDependency( o, "Opacity" ).Opacity, e.RegisterDependency( o, "IsVisible" ).IsVisible, e );
						},
						( o ) => o.Opacity,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Opacity" ).Opacity = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: IsVisible
					// Property: Visibility
					// Type: System.Windows.UIElement
					// Category: Presentation
					definitions[5] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Container, Container, bool, Visibility>( 
						null,
						null,
						( o, e ) =>
						{
							return BindingsHelper.CalculateControlVisibility( e.RegisterDependency( o, "IsVisible" ).IsVisible, e );
						},
						( o ) => o.Visibility,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Visibility" ).Visibility = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Tooltip
					// Property: Tooltip
					// Type: Infragistics.Prototypes.Controls.Views.Bindings.CustomAttachedProperties
					// Category: Accessibility
					definitions[6] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Container, Container, string, string>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Tooltip" ).Tooltip;
						},
						( o ) => CustomAttachedProperties.GetTooltip( o ),			    	
						( o, e, v ) =>
						{
							CustomAttachedProperties.SetTooltip( e.RegisterBoundProperty( o, typeof( CustomAttachedProperties ), "Tooltip" ), v );
						 },
						(IDataConverter)null,
						null
					);

					// Member: Children
					// Property: Children
					// Type: System.Windows.Controls.Panel
					// Category: Miscellaneous
					definitions[7] = DataBindingDefinition.SourceItems<Infragistics.Prototypes.Model.Views.Container, Container>( 
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Children" ).Children;
						},
						( o, e ) =>
						{
							return e.RegisterBoundProperty( e.RegisterDependency( o, "Children" ), (Type)null, "Children" ).Children;
						},
						DataConverterCatalog.GetConverterInstance( typeof( Infragistics.Models.Presentation.RenderConverter ) ),
						childDefinitions
					);
				}

				return containerContent;
			}
		}
		private static DataBindingGroup<Template, ContentControl> templateContent;
		/// <summary>
		///	Gets a <see cref="DataBindingGroup{TSource,TDestination}"/> instance that contains all bindings defined in the
		///		<see cref="Template" /> type.
		/// </summary>
		public static DataBindingGroup<Template, ContentControl> TemplateContent
		{
			get
			{
				if ( templateContent == null )
				{
					DataBindingDefinition[] definitions = new DataBindingDefinition[5];
					templateContent = new DataBindingGroup<Template, ContentControl>( definitions );

					// Member: Style
					// Property: Style
					// Type: System.Windows.FrameworkElement
					// Category: Accessibility
					definitions[0] = DataBindingDefinition.SourceToTarget<Template, ContentControl, string, Style>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Style" ).Style;
						},
						( o ) => o.Style,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Style" ).Style = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: thisTpl
					// Property: Tag
					// Type: System.Windows.FrameworkElement
					// Category: Miscellaneous
					definitions[1] = DataBindingDefinition.OneTime<Template, ContentControl, Template, object>( 
						null,
						null,
						( o, e ) => o,
						( o ) => o.Tag,	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Tag" ).Tag = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Width
					// Property: Width
					// Type: System.Windows.FrameworkElement
					// Category: Layout
					definitions[2] = DataBindingDefinition.SourceToTarget<Template, ContentControl, double, double>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Width" ).Width;
						},
						( o ) => o.Width,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Width" ).Width = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Height
					// Property: Height
					// Type: System.Windows.FrameworkElement
					// Category: Layout
					definitions[3] = DataBindingDefinition.SourceToTarget<Template, ContentControl, double, double>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Height" ).Height;
						},
						( o ) => o.Height,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Height" ).Height = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Content
					// Property: Content
					// Type: Infragistics.Prototypes.Model.Views.Template
					// Category: Placement
					definitions[4] = DataBindingDefinition.SourceToTarget<Template, ContentControl, Infragistics.Prototypes.Model.Views.Control, object>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Content" ).Content;
						},
						( o ) => o.Content,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Content" ).Content = v;
						 },
						DataConverterCatalog.GetConverterInstance( typeof( Infragistics.Models.Presentation.RenderConverter ) ),
						null
					);
				}

				return templateContent;
			}
		}
		private static DataBindingGroup<Group, GroupContainer> groupContent;
		/// <summary>
		///	Gets a <see cref="DataBindingGroup{TSource,TDestination}"/> instance that contains all bindings defined in the
		///		<see cref="Group" /> type.
		/// </summary>
		public static DataBindingGroup<Group, GroupContainer> GroupContent
		{
			get
			{
				if ( groupContent == null )
				{
					DataBindingDefinition[] definitions = new DataBindingDefinition[7];
					groupContent = new DataBindingGroup<Group, GroupContainer>( definitions );

					DataBindingDefinition[] childDefinitions = new DataBindingDefinition[3];

					// Member: Control
					// Property: Control
					// Type: Infragistics.Prototypes.Controls.Views.Container
					// Category: Miscellaneous
					childDefinitions[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Control, FrameworkElement, Infragistics.Prototypes.Model.Views.Control, Infragistics.Prototypes.Model.Views.Control>( 
						null,
						null,
						( o, e ) => o,
						( o ) => Container.GetControl( o ),			    	
						( o, e, v ) =>
						{
							Container.SetControl( e.RegisterBoundProperty( o, typeof( Container ), "Control" ), v );
						 },
						(IDataConverter)null,
						null
					);

					// Member: Opacity
					// Property: Opacity
					// Type: System.Windows.UIElement
					// Category: Presentation
					childDefinitions[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Control, FrameworkElement, double, double>( 
						null,
						null,
						( o, e ) =>
						{
							return BindingsHelper.CalculateControlOpacity( e.RegisterDependency( o, "Opacity" ).Opacity, e.RegisterDependency( o, "IsVisible" ).IsVisible, e );
						},
						( o ) => o.Opacity,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Opacity" ).Opacity = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: IsVisible
					// Property: Visibility
					// Type: System.Windows.UIElement
					// Category: Presentation
					childDefinitions[2] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Control, FrameworkElement, bool, Visibility>( 
						null,
						null,
						( o, e ) =>
						{
							return BindingsHelper.CalculateControlVisibility( e.RegisterDependency( o, "IsVisible" ).IsVisible, e );
						},
						( o ) => o.Visibility,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Visibility" ).Visibility = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Style
					// Property: Style
					// Type: System.Windows.FrameworkElement
					// Category: Accessibility
					definitions[0] = DataBindingDefinition.SourceToTarget<Group, GroupContainer, string, Style>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Style" ).Style;
						},
						( o ) => o.Style,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Style" ).Style = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: thisGroup
					// Property: Tag
					// Type: System.Windows.FrameworkElement
					// Category: Miscellaneous
					definitions[1] = DataBindingDefinition.OneTime<Group, GroupContainer, Group, object>( 
						null,
						null,
						( o, e ) => o,
						( o ) => o.Tag,	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Tag" ).Tag = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Layout
					// Property: Layout
					// Type: Infragistics.Prototypes.Controls.Views.Container
					// Category: Layout
					definitions[2] = DataBindingDefinition.SourceToTarget<Group, GroupContainer, Infragistics.Prototypes.Model.Views.Controls.Layout, Infragistics.Prototypes.Model.Views.Controls.Layout>( 
						null,
						null,
						( o, e ) => Infragistics.Prototypes.Model.Views.Controls.Layout.MatchContainer,
						( o ) => o.Layout,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Layout" ).Layout = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Opacity
					// Property: Opacity
					// Type: System.Windows.UIElement
					// Category: Presentation
					definitions[3] = DataBindingDefinition.SourceToTarget<Group, GroupContainer, double, double>( 
						null,
						null,
						( o, e ) =>
						{
							return BindingsHelper.CalculateControlOpacity( e.RegisterDependency( o, "Opacity" ).Opacity, e.RegisterDependency( o, "IsVisible" ).IsVisible, e );
						},
						( o ) => o.Opacity,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Opacity" ).Opacity = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: IsVisible
					// Property: Visibility
					// Type: System.Windows.UIElement
					// Category: Presentation
					definitions[4] = DataBindingDefinition.SourceToTarget<Group, GroupContainer, bool, Visibility>( 
						null,
						null,
						( o, e ) =>
						{
							return BindingsHelper.CalculateControlVisibility( e.RegisterDependency( o, "IsVisible" ).IsVisible, e );
						},
						( o ) => o.Visibility,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Visibility" ).Visibility = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: ClipToContainer
					// Property: ClipToContainer
					// Type: Infragistics.Prototypes.Controls.Views.Container
					// Category: Miscellaneous
					definitions[5] = DataBindingDefinition.SourceToTarget<Group, GroupContainer, bool, bool>( 
						null,
						null,
						( o, e ) => false,
						( o ) => o.ClipToContainer,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "ClipToContainer" ).ClipToContainer = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Children
					// Property: Children
					// Type: System.Windows.Controls.Panel
					// Category: Miscellaneous
					definitions[6] = DataBindingDefinition.SourceItems<Group, GroupContainer>( 
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Children" ).Children;
						},
						( o, e ) =>
						{
							return e.RegisterBoundProperty( e.RegisterDependency( o, "Children" ), (Type)null, "Children" ).Children;
						},
						DataConverterCatalog.GetConverterInstance( typeof( Infragistics.Models.Presentation.RenderConverter ) ),
						childDefinitions
					);
				}

				return groupContent;
			}
		}
		private static DataBindingGroup<ContainerBox, Border> containerBoxContent;
		/// <summary>
		///	Gets a <see cref="DataBindingGroup{TSource,TDestination}"/> instance that contains all bindings defined in the
		///		<see cref="ContainerBox" /> type.
		/// </summary>
		public static DataBindingGroup<ContainerBox, Border> ContainerBoxContent
		{
			get
			{
				if ( containerBoxContent == null )
				{
					DataBindingDefinition[] definitions = new DataBindingDefinition[11];
					containerBoxContent = new DataBindingGroup<ContainerBox, Border>( definitions );

					// Member: Style
					// Property: Style
					// Type: System.Windows.FrameworkElement
					// Category: Accessibility
					definitions[0] = DataBindingDefinition.SourceToTarget<ContainerBox, Border, string, Style>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Style" ).Style;
						},
						( o ) => o.Style,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Style" ).Style = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: thisBox
					// Property: Tag
					// Type: System.Windows.FrameworkElement
					// Category: Miscellaneous
					definitions[1] = DataBindingDefinition.OneTime<ContainerBox, Border, ContainerBox, object>( 
						null,
						null,
						( o, e ) => o,
						( o ) => o.Tag,	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Tag" ).Tag = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Opacity
					// Property: Opacity
					// Type: System.Windows.UIElement
					// Category: Presentation
					definitions[2] = DataBindingDefinition.SourceToTarget<ContainerBox, Border, double, double>( 
						null,
						null,
						( o, e ) =>
						{
							return BindingsHelper.CalculateControlOpacity( e.RegisterDependency( o, "Opacity" ).Opacity, e.RegisterDependency( o, "IsVisible" ).IsVisible, e );
						},
						( o ) => o.Opacity,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Opacity" ).Opacity = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: IsVisible
					// Property: Visibility
					// Type: System.Windows.UIElement
					// Category: Presentation
					definitions[3] = DataBindingDefinition.SourceToTarget<ContainerBox, Border, bool, Visibility>( 
						null,
						null,
						( o, e ) =>
						{
							return BindingsHelper.CalculateControlVisibility( e.RegisterDependency( o, "IsVisible" ).IsVisible, e );
						},
						( o ) => o.Visibility,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Visibility" ).Visibility = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Background
					// Property: Background
					// Type: System.Windows.Controls.Border
					// Category: Presentation
					definitions[4] = DataBindingDefinition.SourceToTarget<ContainerBox, Border, Color, Brush>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Background" ).Background;
						},
						( o ) => o.Background,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Background" ).Background = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Thickness
					// Property: BorderThickness
					// Type: System.Windows.Controls.Border
					// Category: Presentation
					definitions[5] = DataBindingDefinition.SourceToTarget<ContainerBox, Border, Thickness, Thickness>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Thickness" ).Thickness;
						},
						( o ) => o.BorderThickness,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "BorderThickness" ).BorderThickness = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Color
					// Property: BorderBrush
					// Type: System.Windows.Controls.Border
					// Category: Presentation
					definitions[6] = DataBindingDefinition.SourceToTarget<ContainerBox, Border, Color, Brush>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Color" ).Color;
						},
						( o ) => o.BorderBrush,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "BorderBrush" ).BorderBrush = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: CornerRadius
					// Property: CornerRadius
					// Type: System.Windows.Controls.Border
					// Category: Presentation
					definitions[7] = DataBindingDefinition.SourceToTarget<ContainerBox, Border, CornerRadius, CornerRadius>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "CornerRadius" ).CornerRadius;
						},
						( o ) => o.CornerRadius,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "CornerRadius" ).CornerRadius = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Padding
					// Property: Padding
					// Type: System.Windows.Controls.Border
					// Category: Layout
					definitions[8] = DataBindingDefinition.SourceToTarget<ContainerBox, Border, Thickness, Thickness>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Padding" ).Padding;
						},
						( o ) => o.Padding,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Padding" ).Padding = v;
						 },
						(IDataConverter)null,
						null
					);

					// Member: Tooltip
					// Property: Tooltip
					// Type: Infragistics.Prototypes.Controls.Views.Bindings.CustomAttachedProperties
					// Category: Accessibility
					definitions[9] = DataBindingDefinition.SourceToTarget<ContainerBox, Border, string, string>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Tooltip" ).Tooltip;
						},
						( o ) => CustomAttachedProperties.GetTooltip( o ),			    	
						( o, e, v ) =>
						{
							CustomAttachedProperties.SetTooltip( e.RegisterBoundProperty( o, typeof( CustomAttachedProperties ), "Tooltip" ), v );
						 },
						(IDataConverter)null,
						null
					);

					// Member: Content
					// Property: Child
					// Type: System.Windows.Controls.Border
					// Category: Placement
					definitions[10] = DataBindingDefinition.SourceToTarget<ContainerBox, Border, Infragistics.Prototypes.Model.Views.Container, UIElement>( 
						null,
						null,
						( o, e ) =>
						{
							return e.RegisterDependency( o, "Content" ).Content;
						},
						( o ) => o.Child,			    	
						( o, e, v ) =>
						{
							e.RegisterBoundProperty( o, (Type)null, "Child" ).Child = v;
						 },
						DataConverterCatalog.GetConverterInstance( typeof( Infragistics.Models.Presentation.RenderConverter ) ),
						null
					);
				}

				return containerBoxContent;
			}
		}


		#region Type

		///<summary>		
		/// Defines a .NET implementation of data type metadata.
		///</summary>		
		public static readonly DataType DataTypeInstance = new DataType( "Infragistics.Prototypes.Controls.Views.Bindings", "CoreBindings", DataTypeKind.Object, typeof( CoreBindings ), typeof( Infragistics.Models.Data.DataObject ), null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null );


        ///<summary>
        /// Populates the type members collection.
        ///</summary>
		private static void LoadTypeMembers( Infragistics.Models.Data.DataType type, DataCollection<Infragistics.Models.Data.DataMember> collection )
		{
			collection.Capacity = 10;

			DataBindings dataBindingsForViewHostContent = new DataBindings( DataTypeInstance, "ViewHostContent", typeof(Infragistics.Prototypes.Model.Views.ViewHost), typeof(System.Windows.Controls.ContentControl), () => CoreBindings.ViewHostContent );
			DataObjectImpl.SetMetadataCapacity( dataBindingsForViewHostContent, 0 );
			collection.Add( dataBindingsForViewHostContent );

			DataBindings dataBindingsForPageContent = new DataBindings( DataTypeInstance, "PageContent", typeof(Infragistics.Prototypes.Model.Views.Page), typeof(System.Windows.Controls.ContentControl), () => CoreBindings.PageContent );
			DataObjectImpl.SetMetadataCapacity( dataBindingsForPageContent, 0 );
			collection.Add( dataBindingsForPageContent );

			DataBindings dataBindingsForCustomControlContent = new DataBindings( DataTypeInstance, "CustomControlContent", typeof(Infragistics.Prototypes.Model.Views.ScreenPart), typeof(System.Windows.Controls.ContentControl), () => CoreBindings.CustomControlContent );
			DataObjectImpl.SetMetadataCapacity( dataBindingsForCustomControlContent, 0 );
			collection.Add( dataBindingsForCustomControlContent );

			DataBindings dataBindingsForSharedControlContent = new DataBindings( DataTypeInstance, "SharedControlContent", typeof(Infragistics.Prototypes.Model.Views.SharedControl), typeof(System.Windows.Controls.ContentControl), () => CoreBindings.SharedControlContent );
			DataObjectImpl.SetMetadataCapacity( dataBindingsForSharedControlContent, 1 );
			StylePartMetadata metadataInstanceForSharedControlContent = new StylePartMetadata();
			metadataInstanceForSharedControlContent.InitializeMethod = InitializeSharedControl;
			metadataInstanceForSharedControlContent.PreInitializeMethod = PreInitializeSharedControl;
			DataObjectImpl.AddMetadata( dataBindingsForSharedControlContent, metadataInstanceForSharedControlContent );
			collection.Add( dataBindingsForSharedControlContent );

			DataBindings dataBindingsForScreenPartInstanceContent = new DataBindings( DataTypeInstance, "ScreenPartInstanceContent", typeof(Infragistics.Prototypes.Model.Views.ScreenPartInstance), typeof(Infragistics.Prototypes.Controls.ScreenPartInstanceControl), () => CoreBindings.ScreenPartInstanceContent );
			DataObjectImpl.SetMetadataCapacity( dataBindingsForScreenPartInstanceContent, 1 );
			StylePartMetadata metadataInstanceForScreenPartInstanceContent = new StylePartMetadata();
			metadataInstanceForScreenPartInstanceContent.InitializeMethod = InitializeSharedControl;
			metadataInstanceForScreenPartInstanceContent.PreInitializeMethod = PreInitializeSharedControl;
			DataObjectImpl.AddMetadata( dataBindingsForScreenPartInstanceContent, metadataInstanceForScreenPartInstanceContent );
			collection.Add( dataBindingsForScreenPartInstanceContent );

			DataBindings dataBindingsForContentContent = new DataBindings( DataTypeInstance, "ContentContent", typeof(Infragistics.Prototypes.Model.Views.Content), typeof(Infragistics.Prototypes.Controls.ViewContent), () => CoreBindings.ContentContent );
			DataObjectImpl.SetMetadataCapacity( dataBindingsForContentContent, 1 );
			StylePartMetadata metadataInstanceForContentContent = new StylePartMetadata();
			metadataInstanceForContentContent.InitializeMethod = InitializeContent;
			DataObjectImpl.AddMetadata( dataBindingsForContentContent, metadataInstanceForContentContent );
			collection.Add( dataBindingsForContentContent );

			DataBindings dataBindingsForContainerContent = new DataBindings( DataTypeInstance, "ContainerContent", typeof(Infragistics.Prototypes.Model.Views.Container), typeof(Infragistics.Prototypes.Controls.Container), () => CoreBindings.ContainerContent );
			DataObjectImpl.SetMetadataCapacity( dataBindingsForContainerContent, 0 );
			collection.Add( dataBindingsForContainerContent );

			DataBindings dataBindingsForTemplateContent = new DataBindings( DataTypeInstance, "TemplateContent", typeof(Infragistics.Prototypes.Model.Views.Template), typeof(System.Windows.Controls.ContentControl), () => CoreBindings.TemplateContent );
			DataObjectImpl.SetMetadataCapacity( dataBindingsForTemplateContent, 1 );
			StylePartMetadata metadataInstanceForTemplateContent = new StylePartMetadata();
			metadataInstanceForTemplateContent.InitializeMethod = InitializeTemplate;
			DataObjectImpl.AddMetadata( dataBindingsForTemplateContent, metadataInstanceForTemplateContent );
			collection.Add( dataBindingsForTemplateContent );

			DataBindings dataBindingsForGroupContent = new DataBindings( DataTypeInstance, "GroupContent", typeof(Infragistics.Prototypes.Model.Views.Group), typeof(Infragistics.Prototypes.Controls.GroupContainer), () => CoreBindings.GroupContent );
			DataObjectImpl.SetMetadataCapacity( dataBindingsForGroupContent, 0 );
			collection.Add( dataBindingsForGroupContent );

			DataBindings dataBindingsForContainerBoxContent = new DataBindings( DataTypeInstance, "ContainerBoxContent", typeof(Infragistics.Prototypes.Model.Views.Controls.ContainerBox), typeof(System.Windows.Controls.Border), () => CoreBindings.ContainerBoxContent );
			DataObjectImpl.SetMetadataCapacity( dataBindingsForContainerBoxContent, 0 );
			collection.Add( dataBindingsForContainerBoxContent );
		}


		#endregion Type


		#region Type Initializers

		private static void PreInitializeSharedControl(
			object source,
			object element, 
			IRenderContext renderContext )
		{
			SharedControl viewElement = (SharedControl)source;
			// on design mode, make sure design time is taken into account
			if ( renderContext.IsDesignMode && viewElement.OwnerView != null )
			{
				SceneEditor.BeforeRenderingControl( viewElement );
			}

			// we need to ensure that the template is applied immediately
			// otherwise the bindings defined in the style won't apply 
			// since they have probably already processed
			viewElement.ApplyTemplate( false );
		}

		private static void InitializeSharedControl(
			object source, 
			object element, 
			IRenderContext renderContext )
		{
			// NOTE: these HAVE to be set in the visual element for the render engine to work
			ContentControl ele = (ContentControl)element;
			// default alignments
			ele.VerticalAlignment = VerticalAlignment.Stretch;
			ele.HorizontalAlignment = HorizontalAlignment.Stretch;
			ele.VerticalContentAlignment = VerticalAlignment.Stretch;
			ele.HorizontalContentAlignment = HorizontalAlignment.Stretch;

			ViewContent.SetIgnore( ele, true );

			SharedControl viewElement = (SharedControl)source;
			viewElement.ApplyTemplate( false );
		}


		private static void InitializeContent(
			object source,
			object element, 
			IRenderContext renderContext )
		{
			Content viewElement = (Content)source;
			ViewContent ele = (ViewContent)element;
			ele.Configure( renderContext, viewElement );
		}

		private static void InitializeTemplate(
			object source,
			object element, 
			IRenderContext renderContext )
		{
			// NOTE: these HAVE to be set in the visual element for the render engine to work
			ContentControl ele = (ContentControl)element;
			// default alignments
			ele.VerticalAlignment = VerticalAlignment.Stretch;
			ele.HorizontalAlignment = HorizontalAlignment.Stretch;
			ele.VerticalContentAlignment = VerticalAlignment.Stretch;
			ele.HorizontalContentAlignment = HorizontalAlignment.Stretch;
		}

		#endregion //Type Initializers		
	}
}
