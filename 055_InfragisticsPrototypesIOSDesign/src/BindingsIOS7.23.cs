/*
 * Builds on first request, then reuses, the binding group that ties an iOS 7 TabBar model to its
 * design-surface TabBar control. Each definition has three parts: a source reader that reads model
 * properties after registering them with the evaluation context through RegisterDependency, a
 * target reader, and a writer that marks the control property as bound with RegisterBoundProperty
 * before assigning it. Six definitions cover the bar's own properties. The seventh maps the
 * model's Items onto the control's Items and carries a nested group for each item, where many
 * values are read from the item's parent bar rather than from the item itself.
 */
namespace Infragistics.Prototypes.IOS.Design
{
	#region Using Directives
	
	using System;
	using System.Windows;

	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Design;
	using Infragistics.Prototypes.Model.Design;
	
	using Infragistics.Prototypes.Controls.Design;
	using Infragistics.Prototypes.Controls.Design.Commons;
	using Infragistics.Prototypes.Controls.Design.Primitives;
	using Infragistics.Prototypes.Controls.Design.Primitives.Converters;
	using Infragistics.Prototypes.Model.Views.Controls;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Bindings;
	using Infragistics.Models.Data.Bindings.Evaluation;
	using Infragistics.Models.Presentation;
	using Infragistics.Models.Presentation.Ext;
	using Infragistics.Models.Injection;
	
	using Infragistics.Prototypes.Controls;
	using Infragistics.Prototypes.Controls.Views;
	using Infragistics.Prototypes.Controls.Views.Bindings;
	
	using Infragistics.Prototypes.IOS.Design.Controls;
	using Infragistics.Prototypes.IOS.Design.Projects;
	using Infragistics.Prototypes.IOS.Design.Projects.IOS7;
	using Infragistics.Prototypes.IOS.Design.Controls.IOS7;
	using Infragistics.Prototypes.IOS.Model;
    using Infragistics.Prototypes.IOS.Model.IOS7;
	using Infragistics.Prototypes.IOS.Model.Configuration;
	using Infragistics.Prototypes.IOS.Model.Configuration.Controls;
    using Infragistics.Prototypes.IOS.Design;

	using Color = System.Windows.Media.Color;
	using Brush = System.Windows.Media.Brush;
	using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;
	#endregion
	/// <summary>
    /// Represents a collection of all Bindings that are defined for a given version
	/// </summary>
	public static partial class BindingsIOS7
	{
        #region Properties

		#region IOS.Design

		/// <summary>
		/// Definitions are typed source-first: the iOS 7 model TabBar is the source and the design
		/// control TabBar is the target. Each SourceToTarget call then adds the source and target
		/// value types, such as Color to Brush for colours or String to Style for styles.
		/// </summary>
		public static DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar> TabBarContent
		{
			// The property has only a getter, so callers cannot assign the group through it;
			// reading it is what triggers construction.
			get 
			{ 
				// The null check on _tabBarContent makes construction lazy: the definitions below
				// are built on the first read and skipped on later reads while the field stays
				// set.
				if (_tabBarContent == null) 
				{
					// There are exactly seven slots, filled as indexes 0 to 6 below. Adding a
					// bar-level binding means growing this length too, or the new index assignment
					// throws IndexOutOfRangeException.
					var results = 
					new DataBindingDefinition[7];
					// The group is created and stored in the field before any slot is written. The
					// assignments that follow go into the same array object that was passed to the
					// group's constructor.
					_tabBarContent = 
					new DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar>( results );

					// Style passes straight through: the model's String style is read after
					// registering "Style" as a dependency, and the writer assigns it to the
					// control's Style after registering that property as bound with no owner type.
					// Every SourceToTarget call in this group passes null for both property
					// arguments, so the property names appear only inside the lambdas.
					results[0] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar, String, Style>(
						null, // sourceProperty
						null, // targetProperty
						( o, e ) => e.RegisterDependency( o, "Style" ).Style,
						o => o.Style,
						( o, e, v ) => e.RegisterBoundProperty( o, null, "Style" ).Style = v 
					);

					// The strip colour is computed rather than copied.
					// IOSBindingsHelper.CalculateTabBarStripColor receives StripBackground and the
					// bar's edit mode, which ContainerDesignMetadata.GetEditMode reads from the
					// model after "EditMode" is registered. Both the colour and the edit-mode flag
					// are therefore dependencies of this binding, and the displayed colour can
					// differ from the raw model colour.
					results[1] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar, Color, Brush>(
						null, // sourceProperty
						null, // targetProperty
						( o, e ) => IOSBindingsHelper.CalculateTabBarStripColor(e.RegisterDependency( o, "StripBackground" ).StripBackground, ContainerDesignMetadata.GetEditMode(e.RegisterDependency( o, "EditMode" ))),
						o => o.StripBackground,
						( o, e, v ) => e.RegisterBoundProperty( o, null, "StripBackground" ).StripBackground = v 
					);

					// Background is a direct Color-to-Brush pass with a single dependency; unlike
					// the strip colour it does not depend on edit mode.
					results[2] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar, Color, Brush>(
						null, // sourceProperty
						null, // targetProperty
						( o, e ) => e.RegisterDependency( o, "Background" ).Background,
						o => o.Background,
						( o, e, v ) => e.RegisterBoundProperty( o, null, "Background" ).Background = v 
					);

					// ItemsMode has the same TabBarItemsMode type on both ends, so the value is
					// assigned without any type change.
					results[3] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar, TabBarItemsMode, TabBarItemsMode>(
						null, // sourceProperty
						null, // targetProperty
						( o, e ) => e.RegisterDependency( o, "ItemsMode" ).ItemsMode,
						o => o.ItemsMode,
						( o, e, v ) => e.RegisterBoundProperty( o, null, "ItemsMode" ).ItemsMode = v 
					);

					// Displayed opacity is derived by BindingsHelper.CalculateControlOpacity from
					// four inputs: Opacity, IsVisible, the edit mode and the evaluation context
					// itself. All three model properties are registered, so the binding tracks
					// changes to visibility and edit mode as well as changes to the opacity value.
					results[4] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar, Double, Double>(
						null, // sourceProperty
						null, // targetProperty
						( o, e ) => BindingsHelper.CalculateControlOpacity(e.RegisterDependency( o, "Opacity" ).Opacity, e.RegisterDependency( o, "IsVisible" ).IsVisible, ContainerDesignMetadata.GetEditMode(e.RegisterDependency( o, "EditMode") ), e ),
						o => o.Opacity,
						( o, e, v ) => e.RegisterBoundProperty( o, null, "Opacity" ).Opacity = v 
					);

					// IsEnabled is derived, not copied. BindingsHelper.CalculateIsEnabled takes
					// the model's IsEnabled, the edit mode, and a second run of the same opacity
					// calculation used in slot 4. The target is the CustomAttachedProperties
					// IsEnabled attached property, so both reader and writer go through its static
					// accessors, and RegisterBoundProperty receives
					// typeof(CustomAttachedProperties) as the owner instead of null.
					results[5] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar, Boolean, Boolean>(
						null, // sourceProperty
						null, // targetProperty
						( o, e ) => BindingsHelper.CalculateIsEnabled(e.RegisterDependency( o, "IsEnabled" ).IsEnabled, ContainerDesignMetadata.GetEditMode(e.RegisterDependency( o, "EditMode" )), BindingsHelper.CalculateControlOpacity(e.RegisterDependency( o, "Opacity" ).Opacity, e.RegisterDependency( o, "IsVisible" ).IsVisible, ContainerDesignMetadata.GetEditMode(e.RegisterDependency( o, "EditMode" )), e)),
						o => CustomAttachedProperties.GetIsEnabled(o),
						( o, e, v ) => CustomAttachedProperties.SetIsEnabled(e.RegisterBoundProperty( o, typeof( CustomAttachedProperties ), "IsEnabled" ), v) 
					);

					// The model's Items feed the control's Items, and the nested group is applied
					// to each TabBarItem pair. Foreground and font values come from the item's
					// Tabs. StripBackground, SelectedForeground, SelectedIconFill, IconFill and
					// StripHeight come from its TabBar: StripBackground lands in Background,
					// IconFill in UnselectedIconFill, and one FontStyle feeds both FontStyle and
					// FontWeight. Each parent read is wrapped in e.Validate with a non-null check.
					// Item content passes through RenderConverter; a content container with a null
					// ParentElement gets a White background, no overlay and offsets of 0.
					results[6] = DataBindingDefinition.SourceItems<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar>( 
						( o, e ) => e.RegisterDependency( o, "Items" ).Items, 
						( o, e ) => e.RegisterBoundProperty( e.RegisterDependency( o, "Items" ), null, "Items" ).Items, 
						new DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>( new DataBindingDefinition[]
						{
							DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, String, Style>(
								null, // sourceProperty
								null, // targetProperty
								( o, e ) => e.RegisterDependency( o, "Style" ).Style,
								o => o.Style,
								( o, e, v ) => e.RegisterBoundProperty( o, null, "Style" ).Style = v 
							),
							DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, String, Object>(
								null, // sourceProperty
								null, // targetProperty
								( o, e ) => e.RegisterDependency( o, "Header" ).Header,
								o => o.Header,
								( o, e, v ) => e.RegisterBoundProperty( o, null, "Header" ).Header = v 
							),
							DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, Double, Double>(
								null, // sourceProperty
								null, // targetProperty
								( o, e ) => BindingsHelper.CalculateControlOpacity(e.RegisterDependency( o, "Opacity" ).Opacity, e.RegisterDependency( o, "IsVisible" ).IsVisible, e.RegisterDependency( o, "IsEnabled" ).IsEnabled, DesignMetadata.GetHasDisabledParent(e.RegisterDependency( o, "HasDisabledParent" )), e ),
								o => o.Opacity,
								( o, e, v ) => e.RegisterBoundProperty( o, null, "Opacity" ).Opacity = v 
							),
							DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, String, String>(
								null, // sourceProperty
								null, // targetProperty
								( o, e ) => e.RegisterDependency( o, "Tooltip" ).Tooltip,
								o => CustomAttachedProperties.GetTooltip(o),
								( o, e, v ) => CustomAttachedProperties.SetTooltip(e.RegisterBoundProperty( o, typeof(CustomAttachedProperties), "Tooltip" ), v) 
							),
							DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, Boolean, Boolean>(
								null, // sourceProperty
								null, // targetProperty
								( o, e ) => BindingsHelper.CalculateIsEnabled(e.RegisterDependency( o, "IsEnabled" ).IsEnabled, BindingsHelper.CalculateControlOpacity(e.RegisterDependency( o, "Opacity" ).Opacity, e.RegisterDependency( o, "IsVisible" ).IsVisible, o.IsEnabled, DesignMetadata.GetHasDisabledParent(e.RegisterDependency( o, "HasDisabledParent" )), e)),
								o => CustomAttachedProperties.GetIsEnabled(o),
								( o, e, v ) => CustomAttachedProperties.SetIsEnabled(e.RegisterBoundProperty( o, typeof(CustomAttachedProperties), "IsEnabled" ), v) 
							),
							DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, Color, Brush>(
								null, // sourceProperty
								null, // targetProperty
								( o, e ) => e.Validate( o != null && e.RegisterDependency( o, "Tabs" ).Tabs != null, o, ( o2, e2 ) => e2.RegisterDependency( o2.Tabs, "Foreground" ).Foreground),
								o => o.Foreground,
								( o, e, v ) => e.RegisterBoundProperty( o, null, "Foreground" ).Foreground = v 
							),
							DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, Color, Brush>(
								null, // sourceProperty
								null, // targetProperty
								( o, e ) => e.Validate( o != null && e.RegisterDependency( o, "TabBar" ).TabBar != null, o, ( o2, e2 ) => e2.RegisterDependency( o2.TabBar, "StripBackground" ).StripBackground),
								o => o.Background,
								( o, e, v ) => e.RegisterBoundProperty( o, null, "Background" ).Background = v 
							),
							DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, Color, Brush>(
								null, // sourceProperty
								null, // targetProperty
								( o, e ) => e.Validate( o != null && e.RegisterDependency( o, "TabBar" ).TabBar != null, o, ( o2, e2 ) => e2.RegisterDependency( o2.TabBar, "SelectedForeground" ).SelectedForeground),
								o => o.SelectedForeground,
								( o, e, v ) => e.RegisterBoundProperty( o, null, "SelectedForeground" ).SelectedForeground = v 
							),
							DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, Color, Brush>(
								null, // sourceProperty
								null, // targetProperty
								( o, e ) => e.Validate( o != null && e.RegisterDependency( o, "TabBar" ).TabBar != null, o, ( o2, e2 ) => e2.RegisterDependency( o2.TabBar, "SelectedIconFill" ).SelectedIconFill),
								o => o.SelectedIconFill,
								( o, e, v ) => e.RegisterBoundProperty( o, null, "SelectedIconFill" ).SelectedIconFill = v 
							),
							DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, Color, Brush>(
								null, // sourceProperty
								null, // targetProperty
								( o, e ) => e.Validate( o != null && e.RegisterDependency( o, "TabBar" ).TabBar != null, o, ( o2, e2 ) => e2.RegisterDependency( o2.TabBar, "IconFill" ).IconFill),
								o => o.UnselectedIconFill,
								( o, e, v ) => e.RegisterBoundProperty( o, null, "UnselectedIconFill" ).UnselectedIconFill = v 
							),
							DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, Double, Double>(
								null, // sourceProperty
								null, // targetProperty
								( o, e ) => e.Validate( o != null && e.RegisterDependency( o, "Tabs" ).Tabs != null, o, ( o2, e2 ) => e2.RegisterDependency( o2.Tabs, "FontSize" ).FontSize),
								o => o.FontSize,
								( o, e, v ) => e.RegisterBoundProperty( o, null, "FontSize" ).FontSize = v 
							),
							DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, FontStyle, System.Windows.FontStyle>(
								null, // sourceProperty
								null, // targetProperty
								( o, e ) => e.Validate( o != null && e.RegisterDependency( o, "Tabs" ).Tabs != null, o, ( o2, e2 ) => e2.RegisterDependency( o2.Tabs, "FontStyle" ).FontStyle),
								o => o.FontStyle,
								( o, e, v ) => e.RegisterBoundProperty( o, null, "FontStyle" ).FontStyle = v 
							),
							DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, FontStyle, System.Windows.FontWeight>(
								null, // sourceProperty
								null, // targetProperty
								( o, e ) => e.Validate( o != null && e.RegisterDependency( o, "Tabs" ).Tabs != null, o, ( o2, e2 ) => e2.RegisterDependency( o2.Tabs, "FontStyle" ).FontStyle),
								o => o.FontWeight,
								( o, e, v ) => e.RegisterBoundProperty( o, null, "FontWeight" ).FontWeight = v 
							),
							DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, String, System.Windows.Media.FontFamily>(
								null, // sourceProperty
								null, // targetProperty
								( o, e ) => e.Validate( o != null && e.RegisterDependency( o, "Tabs" ).Tabs != null, o, ( o2, e2 ) => e2.RegisterDependency( o2.Tabs, "FontFamily" ).FontFamily),
								o => o.FontFamily,
								( o, e, v ) => e.RegisterBoundProperty( o, null, "FontFamily" ).FontFamily = v 
							),
							DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, StripHeight, StripHeight>(
								null, // sourceProperty
								null, // targetProperty
								( o, e ) => e.Validate( o != null && e.RegisterDependency( o, "TabBar" ).TabBar != null, o, ( o2, e2 ) => e2.RegisterDependency( o2.TabBar, "StripHeight" ).StripHeight),
								o => o.StripHeight,
								( o, e, v ) => e.RegisterBoundProperty( o, null, "StripHeight" ).StripHeight = v 
							),
							DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, Boolean, Boolean>(
								null, // sourceProperty
								null, // targetProperty
								( o, e ) => e.RegisterDependency( o, "IsSelected" ).IsSelected,
								o => o.IsSelected,
								( o, e, v ) => e.RegisterBoundProperty( o, null, "IsSelected" ).IsSelected = v 
							),
							DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, String, String>(
								null, // sourceProperty
								null, // targetProperty
								( o, e ) => ControlBindings.GetIconPath( 
													e.RegisterDependency( e.RegisterDependency( o, "Icon" ).Icon, "CatalogId" ).CatalogId, 
													e.RegisterDependency( o.Icon, "Path" ).Path, 
													e.RegisterDependency( o, "IsSelected" ).IsSelected ),
								o => o.PathData,
								( o, e, v ) => e.RegisterBoundProperty( o, null, "PathData" ).PathData = v 
							),
							DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, Container, Object>(
								null, // sourceProperty
								null, // targetProperty
								( o, e ) => e.RegisterDependency(o, "Content").Content,
								o => o.Content,
								( o, e, v ) => e.RegisterBoundProperty( o, null, "Content").Content = v, 
								DataConverterCatalog.GetConverterInstance(typeof(RenderConverter)), // converter
								new DataBindingDefinition[] 
								{
									DataBindingDefinition.SourceToTarget<Container, ScrollableContainer, Color, Brush>(
										null, // sourceProperty
										null, // targetProperty
										( o, e ) => e.RegisterDependency( o, "ParentElement" ).ParentElement != null
											? e.RegisterDependency( e.RegisterDependency( (global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem)o.ParentElement, "TabBar" ).TabBar, "Background" ).Background
											: global::System.Windows.Media.Colors.White,
										o => o.Background,
										( o, e, v ) => e.RegisterBoundProperty( o, null, "Background" ).Background = v 
									),
									DataBindingDefinition.SourceToTarget<Container, ScrollableContainer, Boolean, Boolean>(
										null, // sourceProperty
										null, // targetProperty
										( o, e ) => e.Validate( o != null && e.RegisterDependency( o, "ParentElement" ).ParentElement != null, o, ( o2, e2 ) => o2.ParentElement != null ? ContainerDesignMetadata.GetEditMode(e2.RegisterDependency( o2.ParentElement, "EditMode" )) : false),
										o => o.DisplayOverlay,
										( o, e, v ) => e.RegisterBoundProperty( o, null, "DisplayOverlay" ).DisplayOverlay = v 
									),
									DataBindingDefinition.SourceToTarget<Container, ScrollableContainer, Double, Double>(
										null, // sourceProperty
										null, // targetProperty
										( o, e ) => e.Validate( o != null && e.RegisterDependency( o, "ParentElement" ).ParentElement != null, o, ( o2, e2 ) => o2.ParentElement != null ? global::Infragistics.Prototypes.Model.Views.Viewbox.GetHorizontalOffset(e2.RegisterDependency( o2.ParentElement, "HorizontalOffset" )) : 0d),
										o => o.HorizontalOffset,
										( o, e, v ) => e.RegisterBoundProperty( o, null, "HorizontalOffset" ).HorizontalOffset = v 
									),
									DataBindingDefinition.SourceToTarget<Container, ScrollableContainer, Double, Double>(
										null, // sourceProperty
										null, // targetProperty
										( o, e ) => e.Validate( o != null && e.RegisterDependency( o, "ParentElement" ).ParentElement != null, o, ( o2, e2 ) => o2.ParentElement != null ? global::Infragistics.Prototypes.Model.Views.Viewbox.GetVerticalOffset(e2.RegisterDependency( o2.ParentElement, "VerticalOffset" )) : 0d),
										o => o.VerticalOffset,
										( o, e, v ) => e.RegisterBoundProperty( o, null, "VerticalOffset" ).VerticalOffset = v 
									)
								}
							)
						} ),
						null
					);
				}
				// Returns the cached group; later reads return this same object without rebuilding
				// any definition while the field remains set.
				return _tabBarContent; 
			}
		}

		#endregion
	


		#endregion

    }
}
