/*
 * Builds the data-binding description that ties a Settings model object to a ListView control and
 * to one ListViewItem for each model list item. Each property definition pairs three delegates. A
 * source reader pulls a model value and registers each model property it touches with the
 * DataEvaluation. A target reader returns the control's current value. A writer registers the
 * control property as bound and then assigns the value. An inner group handles the per-item
 * properties and is attached to the outer group through an items definition, so the model Items
 * collection drives the ListView Items collection. The whole group is built on the first read and
 * cached in a static field.
 */
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Views.Bindings;
using Infragistics.Prototypes.IOS.Model;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Design {
    #region Bindings

    public static partial class Bindings {
        /// <summary>
        /// Exposes the cached binding group from Settings to ListView. Its ten slots hold nine
        /// property definitions plus, at index 2, the items definition that carries the nested
        /// per-item group. Source readers cast the Settings object, or the result of
        /// RegisterDependency on it, to the model type that declares the property read: Control,
        /// List or the generic ItemsControl. A source whose type fails one of these casts throws
        /// InvalidCastException when that reader runs.
        /// </summary>
        public static DataBindingGroup<Settings, Infragistics.Prototypes.Controls.ListView> SettingsContent {
            get {
                // Construction runs only while the static field is null. The first read fills it,
                // and later reads go straight to the return and get the same instance. Nothing in
                // this getter resets the field, so edits to the definitions below apply to every
                // ListView bound through this property.
                if (Bindings._settingsContent == null) {
                    // Slot layout by index: 0 Style, 1 IsEnabled, 2 item collection, 3 Background,
                    // 4 Thickness to BorderThickness, 5 BorderColor to BorderBrush, 6
                    // CornerRadius, 7 EditMode to ClipToBounds, 8 edit state to the control's
                    // EditMode, 9 direction-dependent auto-size to AutoSized. Slot 2 is written
                    // first, inside the inner block, because it needs the nested group. Position
                    // is set by the index, not by the order of assignment, and all ten slots are
                    // assigned before the getter returns.
                    DataBindingDefinition[] _d = new DataBindingDefinition[10];
                    // The group is created around the array before any slot is filled, and it is
                    // stored in the static field at once. The field is therefore already non-null
                    // while the definitions below are still being written into the same array that
                    // the group received.
                    Bindings._settingsContent = new DataBindingGroup<Settings, Infragistics.Prototypes.Controls.ListView>(_d);
                    {
                        // Per-item definitions by index: 0 Style; 1 the model item itself, written
                        // to the Container.Control attached property; 2 computed Opacity; 3
                        // computed IsEnabled; 4 Content, passed through the RenderConverter
                        // instance from the converter catalog. Content is the only definition in
                        // the whole group with a converter, and every other definition passes null
                        // in that position.
                        DataBindingDefinition[] _d0 = new DataBindingDefinition[5];
                        // The group is applied to each ListViewItem, with its matching ListItem as
                        // the source. Opacity comes from CalculateControlOpacity over the item's
                        // Opacity, IsVisible and IsEnabled plus the HasDisabledParent design flag.
                        // IsEnabled is CalculateIsEnabled over the item's IsEnabled plus that same
                        // opacity result. Both definitions therefore read and register all four
                        // inputs. The IsEnabled and Container.Control writers pass the owning type
                        // to RegisterBoundProperty because those targets are attached properties;
                        // ordinary properties pass null.
                        DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.ListItem, Infragistics.Prototypes.Controls.ListViewItem> _g = new DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.ListItem, Infragistics.Prototypes.Controls.ListViewItem>(_d0);
                        // Data Source Binding for Style=>Style
                        _d0[0] = DataBindingDefinition.SourceToTarget(null, null,
                            // Source Backup Value
                            (Infragistics.Prototypes.Model.Views.Controls.ListItem o, DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Control) e.RegisterDependency(o, "Style")).Style,
                            // Target Backup Value
                            (Infragistics.Prototypes.Controls.ListViewItem o) => ((FrameworkElement) o).Style,
                            // Target Live Value
                            (Infragistics.Prototypes.Controls.ListViewItem o, DataEvaluation e, Style v) => ((FrameworkElement) e.RegisterBoundProperty(o, null, "Style")).Style = v,
                            null,
                            // Sub Bindings
                            null);
                        
                        // Data Source Binding for Control=>Control
                        _d0[1] = DataBindingDefinition.SourceToTarget(null, null,
                            // Source Backup Value
                            (Infragistics.Prototypes.Model.Views.Controls.ListItem o, DataEvaluation e) => o,
                            // Target Backup Value
                            (Infragistics.Prototypes.Controls.ListViewItem o) => Container.GetControl(o),
                            // Target Live Value
                            (Infragistics.Prototypes.Controls.ListViewItem o, DataEvaluation e, Infragistics.Prototypes.Model.Views.Control v) => Container.SetControl((DependencyObject) e.RegisterBoundProperty(o, typeof(Container), "Control"), v),
                            null,
                            // Sub Bindings
                            null);
                        
                        // Data Source Binding for Opacity=>Opacity
                        _d0[2] = DataBindingDefinition.SourceToTarget(null, null,
                            // Source Backup Value
                            (Infragistics.Prototypes.Model.Views.Controls.ListItem o, DataEvaluation e) => BindingsHelper.CalculateControlOpacity(((Infragistics.Prototypes.Model.Views.Control) e.RegisterDependency(o, "Opacity")).Opacity, ((Infragistics.Prototypes.Model.Views.Control) e.RegisterDependency(o, "IsVisible")).IsVisible, ((Infragistics.Prototypes.Model.Views.Control) e.RegisterDependency(o, "IsEnabled")).IsEnabled, Infragistics.Prototypes.Model.Design.DesignMetadata.GetHasDisabledParent((DataObject) e.RegisterDependency(o, "HasDisabledParent")), e),
                            // Target Backup Value
                            (Infragistics.Prototypes.Controls.ListViewItem o) => ((UIElement) o).Opacity,
                            // Target Live Value
                            (Infragistics.Prototypes.Controls.ListViewItem o, DataEvaluation e, double v) => ((UIElement) e.RegisterBoundProperty(o, null, "Opacity")).Opacity = v,
                            null,
                            // Sub Bindings
                            null);
                        
                        // Data Source Binding for IsEnabled=>IsEnabled
                        _d0[3] = DataBindingDefinition.SourceToTarget(null, null,
                            // Source Backup Value
                            (Infragistics.Prototypes.Model.Views.Controls.ListItem o, DataEvaluation e) => BindingsHelper.CalculateIsEnabled(((Infragistics.Prototypes.Model.Views.Control) e.RegisterDependency(o, "IsEnabled")).IsEnabled, BindingsHelper.CalculateControlOpacity(((Infragistics.Prototypes.Model.Views.Control) e.RegisterDependency(o, "Opacity")).Opacity, ((Infragistics.Prototypes.Model.Views.Control) e.RegisterDependency(o, "IsVisible")).IsVisible,
                                        o.IsEnabled, Infragistics.Prototypes.Model.Design.DesignMetadata.GetHasDisabledParent((DataObject) e.RegisterDependency(o, "HasDisabledParent")), e)),
                            // Target Backup Value
                            (Infragistics.Prototypes.Controls.ListViewItem o) => CustomAttachedProperties.GetIsEnabled(o),
                            // Target Live Value
                            (Infragistics.Prototypes.Controls.ListViewItem o, DataEvaluation e, bool v) => CustomAttachedProperties.SetIsEnabled((UIElement) e.RegisterBoundProperty(o, typeof(CustomAttachedProperties), "IsEnabled"), v),
                            null,
                            // Sub Bindings
                            null);
                        
                        // Data Source Binding for Content=>Content
                        _d0[4] = DataBindingDefinition.SourceToTarget(null, null,
                            // Source Backup Value
                            (Infragistics.Prototypes.Model.Views.Controls.ListItem o, DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.ControlItemBase) e.RegisterDependency(o, "Content")).Content,
                            // Target Backup Value
                            (Infragistics.Prototypes.Controls.ListViewItem o) => o.Content,
                            // Target Live Value
                            (Infragistics.Prototypes.Controls.ListViewItem o, DataEvaluation e, object v) => ((System.Windows.Controls.ContentControl) e.RegisterBoundProperty(o, null, "Content")).Content = v,
                            DataConverterCatalog.GetConverterInstance(typeof(Infragistics.Models.Presentation.RenderConverter)),
                            // Sub Bindings
                            null);
                        // Slot 2 links the two collections. The source is the Items list of the
                        // Settings object viewed as an ItemsControl of ListItem with
                        // ListItemEventArgs. The target is the Items collection from the WPF
                        // ItemsControl base of the ListView. The ListView's Items property is
                        // registered as a dependency, and the collection is registered as bound,
                        // before the collection is returned. The nested group _g is passed so that
                        // each source item and its generated ListViewItem receive the five
                        // per-item definitions.
                        _d[2] = DataBindingDefinition.SourceItems(
                            // Source Backup Value
                            (Settings o, DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.ItemsControl<Infragistics.Prototypes.Model.Views.Controls.ListItem, Infragistics.Prototypes.Model.Views.Controls.ListItemEventArgs>) e.RegisterDependency(o, "Items")).Items,
                            // Target Live Value
                            (Infragistics.Prototypes.Controls.ListView o, DataEvaluation e) => ((System.Windows.Controls.ItemsControl) e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), null, "Items")).Items, _g, null);
                        
                    }
                    // Data Source Binding for Style=>Style
                    _d[0] = DataBindingDefinition.SourceToTarget(null, null,
                        // Source Backup Value
                        (Settings o, DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Control) e.RegisterDependency(o, "Style")).Style,
                        // Target Backup Value
                        (Infragistics.Prototypes.Controls.ListView o) => ((FrameworkElement) o).Style,
                        // Target Live Value
                        (Infragistics.Prototypes.Controls.ListView o, DataEvaluation e, Style v) => ((FrameworkElement) e.RegisterBoundProperty(o, null, "Style")).Style = v,
                        null,
                        // Sub Bindings
                        null);
                    
                    // Data Source Binding for IsEnabled=>IsEnabled
                    _d[1] = DataBindingDefinition.SourceToTarget(null, null,
                        // Source Backup Value
                        (Settings o, DataEvaluation e) => BindingsHelper.CalculateIsEnabled(((Infragistics.Prototypes.Model.Views.Control) e.RegisterDependency(o, "IsEnabled")).IsEnabled, Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode((DataObject) e.RegisterDependency(o, "EditMode")), BindingsHelper.CalculateControlOpacity(((Infragistics.Prototypes.Model.Views.Control) e.RegisterDependency(o, "Opacity")).Opacity, ((Infragistics.Prototypes.Model.Views.Control) e.RegisterDependency(o, "IsVisible")).IsVisible, Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode((DataObject) e.RegisterDependency(o, "EditMode")), e)),
                        // Target Backup Value
                        (Infragistics.Prototypes.Controls.ListView o) => CustomAttachedProperties.GetIsEnabled(o),
                        // Target Live Value
                        (Infragistics.Prototypes.Controls.ListView o, DataEvaluation e, bool v) => CustomAttachedProperties.SetIsEnabled((UIElement) e.RegisterBoundProperty(o, typeof(CustomAttachedProperties), "IsEnabled"), v),
                        null,
                        // Sub Bindings
                        null);
                    
                    // Data Source Binding for Background=>Background
                    _d[3] = DataBindingDefinition.SourceToTarget(null, null,
                        // Source Backup Value
                        (Settings o, DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.List) e.RegisterDependency(o, "Background")).Background,
                        // Target Backup Value
                        (Infragistics.Prototypes.Controls.ListView o) => o.Background,
                        // Target Live Value
                        (Infragistics.Prototypes.Controls.ListView o, DataEvaluation e, Brush v) => ((System.Windows.Controls.Control) e.RegisterBoundProperty(o, null, "Background")).Background = v,
                        null,
                        // Sub Bindings
                        null);
                    
                    // Data Source Binding for Thickness=>BorderThickness
                    _d[4] = DataBindingDefinition.SourceToTarget(null, null,
                        // Source Backup Value
                        (Settings o, DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.List) e.RegisterDependency(o, "Thickness")).Thickness,
                        // Target Backup Value
                        (Infragistics.Prototypes.Controls.ListView o) => o.BorderThickness,
                        // Target Live Value
                        (Infragistics.Prototypes.Controls.ListView o, DataEvaluation e, Thickness v) => ((System.Windows.Controls.Control) e.RegisterBoundProperty(o, null, "BorderThickness")).BorderThickness = v,
                        null,
                        // Sub Bindings
                        null);
                    
                    // Data Source Binding for BorderColor=>BorderBrush
                    _d[5] = DataBindingDefinition.SourceToTarget(null, null,
                        // Source Backup Value
                        (Settings o, DataEvaluation e) => Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode((DataObject) e.RegisterDependency(o, "EditMode")) ? System.Windows.Media.Colors.Transparent : BindingsHelper.CalculateBorderColor(((Infragistics.Prototypes.Model.Views.Control) e.RegisterDependency(o, "IsEnabled")).IsEnabled, ((Infragistics.Prototypes.Model.Views.Controls.List) e.RegisterDependency(o, "BorderColor")).BorderColor),
                        // Target Backup Value
                        (Infragistics.Prototypes.Controls.ListView o) => o.BorderBrush,
                        // Target Live Value
                        (Infragistics.Prototypes.Controls.ListView o, DataEvaluation e, Brush v) => ((System.Windows.Controls.Control) e.RegisterBoundProperty(o, null, "BorderBrush")).BorderBrush = v,
                        null,
                        // Sub Bindings
                        null);
                    
                    // Data Source Binding for CornerRadius=>CornerRadius
                    _d[6] = DataBindingDefinition.SourceToTarget(null, null,
                        // Source Backup Value
                        (Settings o, DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.List) e.RegisterDependency(o, "CornerRadius")).CornerRadius,
                        // Target Backup Value
                        (Infragistics.Prototypes.Controls.ListView o) => o.CornerRadius,
                        // Target Live Value
                        (Infragistics.Prototypes.Controls.ListView o, DataEvaluation e, CornerRadius v) => e.RegisterBoundProperty(o, null, "CornerRadius").CornerRadius = v,
                        null,
                        // Sub Bindings
                        null);
                    
                    // Data Source Binding for EditMode=>ClipToBounds
                    _d[7] = DataBindingDefinition.SourceToTarget(null, null,
                        // Source Backup Value
                        (Settings o, DataEvaluation e) => !Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode((DataObject) e.RegisterDependency(o, "EditMode")),
                        // Target Backup Value
                        (Infragistics.Prototypes.Controls.ListView o) => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.GetClipToBounds(o),
                        // Target Live Value
                        (Infragistics.Prototypes.Controls.ListView o, DataEvaluation e, bool v) => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.SetClipToBounds((DependencyObject) e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties), "ClipToBounds"), v),
                        null,
                        // Sub Bindings
                        null);
                    
                    // Data Source Binding for ItemsEditMode=>EditMode
                    _d[8] = DataBindingDefinition.SourceToTarget(null, null,
                        // Source Backup Value
                        (Settings o, DataEvaluation e) => BindingsHelper.EditingItem(Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode((DataObject) e.RegisterDependency(o, "EditMode")), Infragistics.Prototypes.Model.Views.Design.ListDesignMetadata.GetTemplateEditMode((DataObject) e.RegisterDependency(o, "TemplateEditMode"))),
                        // Target Backup Value
                        (Infragistics.Prototypes.Controls.ListView o) => o.EditMode,
                        // Target Live Value
                        (Infragistics.Prototypes.Controls.ListView o, DataEvaluation e, bool v) => e.RegisterBoundProperty(o, null, "EditMode").EditMode = v,
                        null,
                        // Sub Bindings
                        null);
                    
                    // Data Source Binding for Direction=>AutoSized
                    _d[9] = DataBindingDefinition.SourceToTarget(null, null,
                        // Source Backup Value
                        (Settings o, DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.List) e.RegisterDependency(o, "Direction")).Direction == Infragistics.Prototypes.Model.Views.Controls.ListDirection.Vertical ? e.RegisterDependency(Infragistics.Prototypes.Model.Views.Panel.GetBounds((DataObject) e.RegisterDependency(o, "Bounds")), "AutoHeight").AutoHeight : e.RegisterDependency(Infragistics.Prototypes.Model.Views.Panel.GetBounds((DataObject) e.RegisterDependency(o, "Bounds")), "AutoWidth").AutoWidth,
                        // Target Backup Value
                        (Infragistics.Prototypes.Controls.ListView o) => o.AutoSized,
                        // Target Live Value
                        (Infragistics.Prototypes.Controls.ListView o, DataEvaluation e, bool v) => e.RegisterBoundProperty(o, null, "AutoSized").AutoSized = v,
                        null,
                        // Sub Bindings
                        null);
                }
                // Outer rules from the definitions above follow. IsEnabled is CalculateIsEnabled
                // over IsEnabled, the container EditMode flag and a computed opacity. When
                // EditMode is true, the border source is Transparent and ClipToBounds becomes
                // false. Otherwise the border comes from CalculateBorderColor over IsEnabled and
                // BorderColor, and ClipToBounds is true. For AutoSized, a Vertical Direction reads
                // Bounds.AutoHeight and any other direction reads Bounds.AutoWidth. For example, a
                // vertical list with AutoHeight true and AutoWidth false yields true. The
                // control's EditMode is EditingItem over EditMode and TemplateEditMode.
                return Bindings._settingsContent;
            }
        }
    }

    #endregion
}
