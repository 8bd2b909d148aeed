/*
 * Builds and caches the binding rules that connect a model Popover to its design-surface Popover
 * control, and describes the Bindings class as a data type. Every source lambda reads a model
 * property through evaluation.RegisterDependency, naming the property it depends on. Every setter
 * writes the control through RegisterBoundProperty. Seven of the eight top-level rules push values
 * from model to control, while ArrowPosition flows both ways. The last rule renders the model's
 * Content container into a UIElement and applies four nested rules to that content. Each nested
 * rule reads from the content's parent popover.
 */
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using i = Infragistics.Prototypes;
using Infragistics.Prototypes.IOS.Model;
using Prototypes_IOS_Model = Infragistics.Prototypes.IOS.Model;
using Prototypes_Controls = Infragistics.Prototypes.Controls;
using Prototypes_IOS_Design_Controls = Infragistics.Prototypes.IOS.Design.Controls;
using Prototypes_Model_Views = Infragistics.Prototypes.Model.Views;
using Prototypes_Model_Views_Primitives = Infragistics.Prototypes.Model.Views.Primitives;
using Prototypes_Model_Views_Design = Infragistics.Prototypes.Model.Views.Design;
using Prototypes_Model_Design = Infragistics.Prototypes.Model.Design;
namespace Infragistics.Prototypes.IOS.Design
{
	// Popover
	public static partial class Bindings
	{
	
		/// <summary>
		/// Built on first read and then returned unchanged on every later read, so all callers
		/// share one group instance.
		/// </summary>
		static public DataBindingGroup<Prototypes_IOS_Model::Popover, Prototypes_IOS_Design_Controls::Popover> PopoverContent
		{
			get
			{
				// The field stays null until the first read; from then on the same group is
				// returned without rebuilding.
				if (Bindings._popoverContent == null)
				{
					IDataConverter converter;

					// Eight top-level slots, indexes 0 to 7, each assigned below before the getter
					// returns.
					DataBindingDefinition[] definitions = new DataBindingDefinition[8];
					Bindings._popoverContent = new DataBindingGroup<Prototypes_IOS_Model::Popover, Prototypes_IOS_Design_Controls::Popover>(definitions);
	
					// Rules that bind the popover's Content (a Container) to a
					// ScrollableContainer; they are attached through definitions[7] instead of the
					// top-level group.
					DataBindingDefinition[] contentBindings = new DataBindingDefinition[4];
					// Background is Transparent unless the container has a parent and that parent
					// is in edit mode; then it copies the parent's Background. For example, with
					// no parent, or with a parent not in edit mode, the result is Transparent. The
					// parent is cast to Popover, so this rule expects the content to sit directly
					// inside a Popover. Registering ParentElement means re-parenting triggers
					// re-evaluation.
					contentBindings[0] = DataBindingDefinition.SourceToTarget<Prototypes_Model_Views::Container, Prototypes_Controls::ScrollableContainer, Prototypes_Model_Views_Primitives::Color, Brush>(
						null, 
						null,
						(source, evaluation) => { return evaluation.RegisterDependency<Prototypes_Model_Views::Container>(source, "ParentElement").ParentElement != null ? (Prototypes_Model_Views_Design::ContainerDesignMetadata.GetEditMode(evaluation.RegisterDependency<Prototypes_Model_Views::ViewElement>(source.ParentElement, "EditMode")) ? evaluation.RegisterDependency<Prototypes_IOS_Model::Popover>((Prototypes_IOS_Model::Popover)source.ParentElement, "Background").Background : Prototypes_Model_Views_Primitives::Colors.Transparent) : Prototypes_Model_Views_Primitives::Colors.Transparent; },
						(target) => { return target.Background; },
						(target, evaluation, value) => { evaluation.RegisterBoundProperty<Prototypes_Controls::ScrollableContainer>(target, null, "Background").Background = value; }
					);
					// DisplayOverlay mirrors the parent's edit mode. Validate receives a guard
					// requiring both the source and its parent to be non-null, and the inner
					// lambda also falls back to false when there is no parent.
					contentBindings[1] = DataBindingDefinition.SourceToTarget<Prototypes_Model_Views::Container, Prototypes_Controls::ScrollableContainer, bool, bool>(
						null, 
						null,
						(source, evaluation) => { return evaluation.Validate<Prototypes_Model_Views::Container, bool>(source != null && evaluation.RegisterDependency<Prototypes_Model_Views::Container>(source, "ParentElement").ParentElement != null, source, (container, context) => { return container.ParentElement != null ? Prototypes_Model_Views_Design::ContainerDesignMetadata.GetEditMode(context.RegisterDependency<Prototypes_Model_Views::ViewElement>(container.ParentElement, "EditMode")) : false; }); },
						(target) => { return target.DisplayOverlay; },
						(target, evaluation, value) => { evaluation.RegisterBoundProperty<Prototypes_Controls::ScrollableContainer>(target, null, "DisplayOverlay").DisplayOverlay = value; }
					);
					// HorizontalOffset is read from the parent through
					// Viewbox.GetHorizontalOffset, falling back to 0 when there is no parent,
					// under the same non-null guard as DisplayOverlay.
					contentBindings[2] = DataBindingDefinition.SourceToTarget<Prototypes_Model_Views::Container, Prototypes_Controls::ScrollableContainer, double, double>(
						null, 
						null,
						(source, evaluation) => { return evaluation.Validate<Prototypes_Model_Views::Container, double>(source != null && evaluation.RegisterDependency<Prototypes_Model_Views::Container>(source, "ParentElement").ParentElement != null, source, (container, context) => { return container.ParentElement != null ? Prototypes_Model_Views::Viewbox.GetHorizontalOffset(context.RegisterDependency<Prototypes_Model_Views::ViewElement>(container.ParentElement, "HorizontalOffset")) : 0d; }); },
						(target) => { return target.HorizontalOffset; },
						(target, evaluation, value) => { evaluation.RegisterBoundProperty<Prototypes_Controls::ScrollableContainer>(target, null, "HorizontalOffset").HorizontalOffset = value; }
					);
					// Same pattern as HorizontalOffset, but for the vertical axis through
					// Viewbox.GetVerticalOffset.
					contentBindings[3] = DataBindingDefinition.SourceToTarget<Prototypes_Model_Views::Container, Prototypes_Controls::ScrollableContainer, double, double>(
						null, 
						null,
						(source, evaluation) => { return evaluation.Validate<Prototypes_Model_Views::Container, double>(source != null && evaluation.RegisterDependency<Prototypes_Model_Views::Container>(source, "ParentElement").ParentElement != null, source, (container, context) => { return container.ParentElement != null ? Prototypes_Model_Views::Viewbox.GetVerticalOffset(context.RegisterDependency<Prototypes_Model_Views::ViewElement>(container.ParentElement, "VerticalOffset")) : 0d; }); },
						(target) => { return target.VerticalOffset; },
						(target, evaluation, value) => { evaluation.RegisterBoundProperty<Prototypes_Controls::ScrollableContainer>(target, null, "VerticalOffset").VerticalOffset = value; }
					);
					// The model stores the style as a string while the control takes a WPF Style,
					// so the rule is typed string to Style.
					definitions[0] = DataBindingDefinition.SourceToTarget<Prototypes_IOS_Model::Popover, Prototypes_IOS_Design_Controls::Popover, string, Style>(
						null, 
						null,
						(source, evaluation) => { return evaluation.RegisterDependency<Prototypes_IOS_Model::Popover>(source, "Style").Style; },
						(target) => { return target.Style; },
						(target, evaluation, value) => { evaluation.RegisterBoundProperty<Prototypes_IOS_Design_Controls::Popover>(target, null, "Style").Style = value; }
					);
					// The enabled state depends on the model's IsEnabled, its edit mode, and an
					// opacity computed from Opacity, IsVisible and edit mode;
					// BindingsHelper.CalculateIsEnabled combines these. The result goes into the
					// CustomAttachedProperties.IsEnabled attached property, so the owner type is
					// passed to RegisterBoundProperty instead of null.
					definitions[1] = DataBindingDefinition.SourceToTarget<Prototypes_IOS_Model::Popover, Prototypes_IOS_Design_Controls::Popover, bool, bool>(
						null, 
						null,
						(source, evaluation) => { return i.Controls.Views.BindingsHelper.CalculateIsEnabled(evaluation.RegisterDependency<Prototypes_IOS_Model::Popover>(source, "IsEnabled").IsEnabled, Prototypes_Model_Views_Design::ContainerDesignMetadata.GetEditMode(evaluation.RegisterDependency<Prototypes_IOS_Model::Popover>(source, "EditMode")), i.Controls.Views.BindingsHelper.CalculateControlOpacity(evaluation.RegisterDependency<Prototypes_IOS_Model::Popover>(source, "Opacity").Opacity, evaluation.RegisterDependency<Prototypes_IOS_Model::Popover>(source, "IsVisible").IsVisible, Prototypes_Model_Views_Design::ContainerDesignMetadata.GetEditMode(evaluation.RegisterDependency<Prototypes_IOS_Model::Popover>(source, "EditMode")), evaluation)); },
						(target) => { return Infragistics.Prototypes.Controls.CustomAttachedProperties.GetIsEnabled(target); },
						(target, evaluation, value) => { Infragistics.Prototypes.Controls.CustomAttachedProperties.SetIsEnabled(evaluation.RegisterBoundProperty<Prototypes_IOS_Design_Controls::Popover>(target, typeof(Infragistics.Prototypes.Controls.CustomAttachedProperties), "IsEnabled"), value); }
					);
					// Opacity combines five inputs: Opacity, IsVisible, IsEnabled,
					// HasDisabledParent from DesignMetadata, and edit mode. A change to any of
					// them re-evaluates the rule, since each read registers a dependency.
					definitions[2] = DataBindingDefinition.SourceToTarget<Prototypes_IOS_Model::Popover, Prototypes_IOS_Design_Controls::Popover, double, double>(
						null, 
						null,
						(source, evaluation) => { return i.Controls.Views.BindingsHelper.CalculateControlOpacity(evaluation.RegisterDependency<Prototypes_IOS_Model::Popover>(source, "Opacity").Opacity, evaluation.RegisterDependency<Prototypes_IOS_Model::Popover>(source, "IsVisible").IsVisible, evaluation.RegisterDependency<Prototypes_IOS_Model::Popover>(source, "IsEnabled").IsEnabled, Prototypes_Model_Design::DesignMetadata.GetHasDisabledParent(evaluation.RegisterDependency<Prototypes_IOS_Model::Popover>(source, "HasDisabledParent")), Prototypes_Model_Views_Design::ContainerDesignMetadata.GetEditMode(evaluation.RegisterDependency<Prototypes_IOS_Model::Popover>(source, "EditMode")), evaluation); },
						(target) => { return target.Opacity; },
						(target, evaluation, value) => { evaluation.RegisterBoundProperty<Prototypes_IOS_Design_Controls::Popover>(target, null, "Opacity").Opacity = value; }
					);
					// The model Color is assigned to the control's Brush-typed Background; the
					// rule is declared Color to Brush.
					definitions[3] = DataBindingDefinition.SourceToTarget<Prototypes_IOS_Model::Popover, Prototypes_IOS_Design_Controls::Popover, Prototypes_Model_Views_Primitives::Color, Brush>(
						null, 
						null,
						(source, evaluation) => { return evaluation.RegisterDependency<Prototypes_IOS_Model::Popover>(source, "Background").Background; },
						(target) => { return target.Background; },
						(target, evaluation, value) => { evaluation.RegisterBoundProperty<Prototypes_IOS_Design_Controls::Popover>(target, null, "Background").Background = value; }
					);
					// The only two-way rule: both the source and target getters register a
					// dependency on ArrowPosition, and each setter does too. A drag on the control
					// can write back to the model, and a model change reaches the control.
					definitions[4] = DataBindingDefinition.TwoWay<Prototypes_IOS_Model::Popover, Prototypes_IOS_Design_Controls::Popover, double, double>(
						null, 
						null,
						(source, evaluation) => { return evaluation.RegisterDependency<Prototypes_IOS_Model::Popover>(source, "ArrowPosition").ArrowPosition; },
						(target, evaluation) => { return evaluation.RegisterDependency<Prototypes_IOS_Design_Controls::Popover>(target, "ArrowPosition").ArrowPosition; },
						(source, evaluation, value) => { evaluation.RegisterBoundProperty<Prototypes_IOS_Model::Popover>(evaluation.RegisterDependency<Prototypes_IOS_Model::Popover>(source, "ArrowPosition"), null, "ArrowPosition").ArrowPosition = value; },
						(target, evaluation, value) => { evaluation.RegisterBoundProperty<Prototypes_IOS_Design_Controls::Popover>(evaluation.RegisterDependency<Prototypes_IOS_Design_Controls::Popover>(target, "ArrowPosition"), null, "ArrowPosition").ArrowPosition = value; }
					);
					// ArrowPlacement is the same PopoverArrowPlacement type on both sides, so the
					// value passes straight through.
					definitions[5] = DataBindingDefinition.SourceToTarget<Prototypes_IOS_Model::Popover, Prototypes_IOS_Design_Controls::Popover, PopoverArrowPlacement, PopoverArrowPlacement>(
						null, 
						null,
						(source, evaluation) => { return evaluation.RegisterDependency<Prototypes_IOS_Model::Popover>(source, "ArrowPlacement").ArrowPlacement; },
						(target) => { return target.ArrowPlacement; },
						(target, evaluation, value) => { evaluation.RegisterBoundProperty<Prototypes_IOS_Design_Controls::Popover>(target, null, "ArrowPlacement").ArrowPlacement = value; }
					);
					// GradientType lives on the control as an attached property of
					// IOSControlAttachedProperties, so the getter and setter go through its static
					// accessors.
					definitions[6] = DataBindingDefinition.SourceToTarget<Prototypes_IOS_Model::Popover, Prototypes_IOS_Design_Controls::Popover, GradientType, GradientType>(
						null, 
						null,
						(source, evaluation) => { return evaluation.RegisterDependency<Prototypes_IOS_Model::Popover>(source, "GradientType").GradientType; },
						(target) => { return Prototypes_IOS_Design_Controls::IOSControlAttachedProperties.GetGradientType(target); },
						(target, evaluation, value) => { Prototypes_IOS_Design_Controls::IOSControlAttachedProperties.SetGradientType(evaluation.RegisterBoundProperty<Prototypes_IOS_Design_Controls::Popover>(target, typeof(Prototypes_IOS_Design_Controls::IOSControlAttachedProperties), "GradientType"), value); }
					);
					// This converter is fetched only for definitions[7], which needs to turn a
					// model Container into a UIElement.
					converter = DataConverterCatalog.GetConverterInstance(typeof(Infragistics.Models.Presentation.RenderConverter));
					// The model's Content container passes through the render converter and is
					// assigned to the control's Child. contentBindings is passed along with it, so
					// the four rules typed Container to ScrollableContainer are attached through
					// this rule.
					definitions[7] = DataBindingDefinition.SourceToTarget<Prototypes_IOS_Model::Popover, Prototypes_IOS_Design_Controls::Popover, Prototypes_Model_Views::Container, UIElement>(
						null, 
						null,
						(source, evaluation) => { return evaluation.RegisterDependency<Prototypes_IOS_Model::Popover>(source, "Content").Content; },
						(target) => { return target.Child; },
						(target, evaluation, value) => { evaluation.RegisterBoundProperty<Prototypes_IOS_Design_Controls::Popover>(target, null, "Child").Child = value; }, 
						converter, contentBindings
					);
				}
				// Returns the cached group, whether it was just built or already existed.
				return Bindings._popoverContent;
			}
		}
	
		/// <summary>
		/// Describes Bindings as a utility data type named in the
		/// Infragistics.Prototypes.IOS.Design namespace, based on DataObject. Instance creation is
		/// routed to DataObjectImpl.ThrowCreateInstanceNotSupported, and members are supplied by
		/// Bindings.LoadTypeMembers.
		/// </summary>
		static public readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.IOS.Design",
			"Bindings",
			DataTypeKind.Utility,
			typeof(Bindings),
			typeof(Infragistics.Models.Data.DataObject),
			null,
			DataObjectImpl.ThrowCreateInstanceNotSupported,
			Bindings.LoadTypeMembers,
			null
		);
	}

}
