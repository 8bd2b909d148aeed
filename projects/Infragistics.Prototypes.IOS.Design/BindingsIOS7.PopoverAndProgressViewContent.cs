/*
 * Builds two lazily cached binding groups, one linking the popover model to its design control and
 * one linking the progress view model to its control. On first read, each getter fills an array of
 * binding definitions, wraps it in a typed DataBindingGroup, stores it in a static field and
 * returns it; later reads return the stored group. In each definition, a reading delegate calls
 * RegisterDependency with the model property name, and a writing delegate calls
 * RegisterBoundProperty with the control property name. SourceToTarget definitions carry one
 * reading and one writing delegate; TwoWay definitions carry two of each.
 */
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Presentation;
using Inf = Infragistics;
using Infragistics.Prototypes.Extensions;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using System.Windows.Markup;
using System.Windows.Threading;

namespace Infragistics.Prototypes.IOS.Design
{
	public static partial class BindingsIOS7
	{

/// <summary>
		/// Property that represents DataBindingGroup for <see cref="Infragistics.Prototypes.IOS.Model.IOS7.Popover"/> usercontrol.
		/// </summary>
		public static DataBindingGroup<Inf.Prototypes.IOS.Model.IOS7.Popover, Inf.Prototypes.IOS.Design.Controls.IOS7.Popover> PopoverContent
		{
			get
			{
				// The group is built only while the field is null, so every later read shares one
				// instance.
				if (_popoverContent == null)
				{
					// In the reading delegates, casts to base model types such as Views.Control or
					// Model.Popover reach properties those types declare. The model's Content is
					// written to the control's Child and is the only binding here that takes a
					// converter, the RenderConverter from the catalog. The ArrowPosition TwoWay
					// entry has four delegates: the first reads the model and the second reads the
					// control, then the third writes the model and the fourth writes the control.
					// Both writers register the dependency before marking the bound property.
					var bindings = new DataBindingDefinition[] {
	

		DataBindingDefinition.SourceToTarget(null as Inf.Prototypes.IOS.Model.IOS7.Popover, null as Inf.Prototypes.IOS.Design.Controls.IOS7.Popover,
				(o, e) => 
					((Inf.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style, 
				o => 
					((FrameworkElement)o).Style, 
				(o, e, v) => 
					((FrameworkElement)e.RegisterBoundProperty(o, null, "Style")).Style = v, 
					null as IDataConverter ),
		 	
		DataBindingDefinition.SourceToTarget(null as Inf.Prototypes.IOS.Model.IOS7.Popover, null as Inf.Prototypes.IOS.Design.Controls.IOS7.Popover,
				(o, e) => 
					((Inf.Prototypes.IOS.Model.Popover)e.RegisterDependency(o, "Background")).Background, 
				o => 
					o.Background, 
				(o, e, v) => 
					e.RegisterBoundProperty(o, null, "Background").Background = v, 
					null as IDataConverter ),
		 	
		DataBindingDefinition.TwoWay(null as Inf.Prototypes.IOS.Model.IOS7.Popover, null as Inf.Prototypes.IOS.Design.Controls.IOS7.Popover,
				(o, e) => 
					((Inf.Prototypes.IOS.Model.Popover)e.RegisterDependency(o, "ArrowPosition")).ArrowPosition, 
				(o, e) => 
					e.RegisterDependency(o, "ArrowPosition").ArrowPosition,
				(o, e, v) => 
					((Inf.Prototypes.IOS.Model.Popover)e.RegisterBoundProperty(e.RegisterDependency(o, "ArrowPosition"), null, "ArrowPosition")).ArrowPosition = v,
				(o, e, v) => 
					e.RegisterBoundProperty(e.RegisterDependency(o, "ArrowPosition"), null, "ArrowPosition").ArrowPosition = v, 
					null as IDataConverter ),
		 	
		DataBindingDefinition.SourceToTarget(null as Inf.Prototypes.IOS.Model.IOS7.Popover, null as Inf.Prototypes.IOS.Design.Controls.IOS7.Popover,
				(o, e) => 
					((Inf.Prototypes.IOS.Model.Popover)e.RegisterDependency(o, "ArrowPlacement")).ArrowPlacement, 
				o => 
					o.ArrowPlacement, 
				(o, e, v) => 
					e.RegisterBoundProperty(o, null, "ArrowPlacement").ArrowPlacement = v, 
					null as IDataConverter ),
		 	
		DataBindingDefinition.SourceToTarget(null as Inf.Prototypes.IOS.Model.IOS7.Popover, null as Inf.Prototypes.IOS.Design.Controls.IOS7.Popover,
				(o, e) => 
					((Inf.Prototypes.IOS.Model.Popover)e.RegisterDependency(o, "Content")).Content, 
				o => 
					o.Child, 
				(o, e, v) => 
					e.RegisterBoundProperty(o, null, "Child").Child = v, 
					DataConverterCatalog.GetConverterInstance(typeof(RenderConverter)) )

};

					// The group is typed on the model and control types, which lets the lambdas
					// use members such as Background or Child without casts.
					_popoverContent = 
			new DataBindingGroup<Inf.Prototypes.IOS.Model.IOS7.Popover, Inf.Prototypes.IOS.Design.Controls.IOS7.Popover>(bindings);
				

				}

				// Returns the group just built or the one cached by an earlier read.
				return _popoverContent;
			}
		}
/// <summary>
		/// Property that represents DataBindingGroup for <see cref="Infragistics.Prototypes.IOS.Model.IOS7.ProgressView"/> usercontrol.
		/// </summary>
		public static DataBindingGroup<Inf.Prototypes.IOS.Model.IOS7.ProgressView, Inf.Prototypes.IOS.Design.Controls.ProgressView> ProgressViewContent
		{
			get
			{
				// Same lazy pattern as the popover group, with its own field, so each group is
				// built on its own first read.
				if (_progressViewContent == null)
				{
					// Model and control names differ in three places: ProgressColor feeds
					// ProgressBrush, TrackColor feeds TrackBrush, and the model ProgressBar's
					// Foreground is written through the WPF Control base. Value is the only TwoWay
					// entry. Its control side is cast to RangeBase, the WPF base class that
					// declares Value, so edits made on the control can flow back into the model's
					// ProgressBar Value.
					var bindings = new DataBindingDefinition[] {
	

		DataBindingDefinition.SourceToTarget(null as Inf.Prototypes.IOS.Model.IOS7.ProgressView, null as Inf.Prototypes.IOS.Design.Controls.ProgressView,
				(o, e) => 
					((Inf.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style, 
				o => 
					((FrameworkElement)o).Style, 
				(o, e, v) => 
					((FrameworkElement)e.RegisterBoundProperty(o, null, "Style")).Style = v, 
					null as IDataConverter ),
		 	
		DataBindingDefinition.SourceToTarget(null as Inf.Prototypes.IOS.Model.IOS7.ProgressView, null as Inf.Prototypes.IOS.Design.Controls.ProgressView,
				(o, e) => 
					((Inf.Prototypes.Model.Views.Controls.ProgressBar)e.RegisterDependency(o, "Foreground")).Foreground, 
				o => 
					((Control)o).Foreground, 
				(o, e, v) => 
					((Control)e.RegisterBoundProperty(o, null, "Foreground")).Foreground = v, 
					null as IDataConverter ),
		 	
		DataBindingDefinition.TwoWay(null as Inf.Prototypes.IOS.Model.IOS7.ProgressView, null as Inf.Prototypes.IOS.Design.Controls.ProgressView,
				(o, e) => 
					((Inf.Prototypes.Model.Views.Controls.ProgressBar)e.RegisterDependency(o, "Value")).Value, 
				(o, e) => 
					((RangeBase)e.RegisterDependency(o, "Value")).Value,
				(o, e, v) => 
					((Inf.Prototypes.Model.Views.Controls.ProgressBar)e.RegisterBoundProperty(e.RegisterDependency(o, "Value"), null, "Value")).Value = v,
				(o, e, v) => 
					((RangeBase)e.RegisterBoundProperty(e.RegisterDependency(o, "Value"), null, "Value")).Value = v, 
					null as IDataConverter ),
		 	
		DataBindingDefinition.SourceToTarget(null as Inf.Prototypes.IOS.Model.IOS7.ProgressView, null as Inf.Prototypes.IOS.Design.Controls.ProgressView,
				(o, e) => 
					((Inf.Prototypes.IOS.Model.ProgressView)e.RegisterDependency(o, "ProgressColor")).ProgressColor, 
				o => 
					o.ProgressBrush, 
				(o, e, v) => 
					e.RegisterBoundProperty(o, null, "ProgressBrush").ProgressBrush = v, 
					null as IDataConverter ),
		 	
		DataBindingDefinition.SourceToTarget(null as Inf.Prototypes.IOS.Model.IOS7.ProgressView, null as Inf.Prototypes.IOS.Design.Controls.ProgressView,
				(o, e) => 
					((Inf.Prototypes.IOS.Model.ProgressView)e.RegisterDependency(o, "TrackColor")).TrackColor, 
				o => 
					o.TrackBrush, 
				(o, e, v) => 
					e.RegisterBoundProperty(o, null, "TrackBrush").TrackBrush = v, 
					null as IDataConverter )

};

					// Builds the typed group from the five definitions above.
					_progressViewContent = 
			new DataBindingGroup<Inf.Prototypes.IOS.Model.IOS7.ProgressView, Inf.Prototypes.IOS.Design.Controls.ProgressView>(bindings);
				

				}

				// Returns the cached progress view group.
				return _progressViewContent;
			}
		}
	}
}
