/*
 * Lazily builds and caches data binding groups that link iOS 7 prototype model objects to WPF
 * controls, one for a slider and one for a toolbar. Each getter allocates a definition array,
 * passes it to a new DataBindingGroup, fills the array's slots and caches the group for later
 * calls. In each definition, the lambda that reads the model registers a dependency on the named
 * model property before reading it. The lambda that writes the control registers the bound
 * property before assigning it.
 */
namespace Infragistics.Prototypes.IOS.Design
{
    #region Namespaces

    using System;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;
    using Infragistics.Models.Interactions;
    using Infragistics.Models.Presentation.Controls;
    using Infragistics.Models.Presentation.Data;
    using Infragistics.Prototypes.Activation;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.IOS.Design.Controls;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.View;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.IOS.Model;
    using System.Windows.Controls;

    #endregion Namespaces

    public static partial class BindingsIOS7
    {
        

		/// <summary>
		/// Cached slider group; it stays null until SliderContent is first read.
		/// </summary>
		private static DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.IOS7.Slider, global::Infragistics.Prototypes.IOS.Design.Controls.Slider> _sliderContent;	         
		public static DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.IOS7.Slider, global::Infragistics.Prototypes.IOS.Design.Controls.Slider> SliderContent		
		{			
			get			
			{				
				// Only the first read builds the group; later reads skip straight to the return.
				if (_sliderContent == null)				
				{					
					// One slot for each of the seven slider bindings filled in below; the size
					// must match the number of definitions assigned.
					DataBindingDefinition[] definitions = new DataBindingDefinition[7];
					// The group is created and cached with the array before any of its slots are
					// filled.
					_sliderContent = new DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.IOS7.Slider, global::Infragistics.Prototypes.IOS.Design.Controls.Slider>(definitions);
					// The model supplies a string and the control property is a Style; the generic
					// arguments give these two value types in that order.
					definitions[0] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.Slider, global::Infragistics.Prototypes.IOS.Design.Controls.Slider, System.String, System.Windows.Style>(
						null,
						null,
						(o, e) => e.RegisterDependency(o, "Style").Style,
						o => o.Style,
						(o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v,
						null,
						null);
					// The model's MaxValue feeds the control's Maximum, so the names differ across
					// the two sides.
					definitions[1] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.Slider, global::Infragistics.Prototypes.IOS.Design.Controls.Slider, System.Double, System.Double>(
						null,
						null,
						(o, e) => e.RegisterDependency(o, "MaxValue").MaxValue,
						o => o.Maximum,
						(o, e, v) => e.RegisterBoundProperty(o, null, "Maximum").Maximum = v,
						null,
						null);
					// The model's MinValue feeds the control's Minimum.
					definitions[2] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.Slider, global::Infragistics.Prototypes.IOS.Design.Controls.Slider, System.Double, System.Double>(
						null,
						null,
						(o, e) => e.RegisterDependency(o, "MinValue").MinValue,
						o => o.Minimum,
						(o, e, v) => e.RegisterBoundProperty(o, null, "Minimum").Minimum = v,
						null,
						null);
					// The only two-way binding here, so a value changed on either side reaches the
					// other. Both readers and both writers use a property named Value, and each
					// writer registers a dependency on Value before registering it as the bound
					// property and assigning it.
					definitions[3] = DataBindingDefinition.TwoWay<global::Infragistics.Prototypes.IOS.Model.IOS7.Slider, global::Infragistics.Prototypes.IOS.Design.Controls.Slider, System.Double, System.Double>(
						null,
						null,
						(o, e) => e.RegisterDependency(o, "Value").Value,
						(o, e) => e.RegisterDependency(o, "Value").Value,
						(o, e, v) => e.RegisterBoundProperty(e.RegisterDependency(o, "Value"), null, "Value").Value = v,
						(o, e, v) => e.RegisterBoundProperty(e.RegisterDependency(o, "Value"), null, "Value").Value = v,
						null,
						null);
					// The model's Color feeds a Brush on the control; the same Color-to-Brush
					// pairing is repeated for the increase track and the thumb.
					definitions[4] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.Slider, global::Infragistics.Prototypes.IOS.Design.Controls.Slider, System.Windows.Media.Color, System.Windows.Media.Brush>(
						null,
						null,
						(o, e) => e.RegisterDependency(o, "DecreaseBackground").DecreaseBackground,
						o => o.DecreaseBackground,
						(o, e, v) => e.RegisterBoundProperty(o, null, "DecreaseBackground").DecreaseBackground = v,
						null,
						null);
					definitions[5] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.Slider, global::Infragistics.Prototypes.IOS.Design.Controls.Slider, System.Windows.Media.Color, System.Windows.Media.Brush>(
						null,
						null,
						(o, e) => e.RegisterDependency(o, "IncreaseBackground").IncreaseBackground,
						o => o.IncreaseBackground,
						(o, e, v) => e.RegisterBoundProperty(o, null, "IncreaseBackground").IncreaseBackground = v,
						null,
						null);
					// The last slot; index 6 fills the seven-element array.
					definitions[6] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.Slider, global::Infragistics.Prototypes.IOS.Design.Controls.Slider, System.Windows.Media.Color, System.Windows.Media.Brush>(
						null,
						null,
						(o, e) => e.RegisterDependency(o, "ThumbBackground").ThumbBackground,
						o => o.ThumbBackground,
						(o, e, v) => e.RegisterBoundProperty(o, null, "ThumbBackground").ThumbBackground = v,
						null,
						null);
				}				
				// Returns the same group instance on every call after the first.
				return _sliderContent;			
			}		
		}

		/// <summary>
		/// Cached toolbar group, bound to a plain ContentControl rather than a dedicated toolbar
		/// control.
		/// </summary>
		private static DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.IOS7.Toolbar, ContentControl> _toolbarContent;	         
		public static DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.IOS7.Toolbar, ContentControl> ToolbarContent		
		{			
			get			
			{				
				if (_toolbarContent == null)				
				{					
					// Two slots, one for the style binding and one for the background binding.
					DataBindingDefinition[] definitions = new DataBindingDefinition[2];
					_toolbarContent = new DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.IOS7.Toolbar, ContentControl>(definitions);
					definitions[0] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.Toolbar, ContentControl, System.String, System.Windows.Style>(
						null,
						null,
						(o, e) => e.RegisterDependency(o, "Style").Style,
						o => o.Style,
						(o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v,
						null,
						null);
					// The model's Color feeds the control's Background Brush.
					definitions[1] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.Toolbar, ContentControl, System.Windows.Media.Color, System.Windows.Media.Brush>(
						null,
						null,
						(o, e) => e.RegisterDependency(o, "Background").Background,
						o => o.Background,
						(o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v,
						null,
						null);
				}				
				// Returns the group cached on the first call.
				return _toolbarContent;			
			}		
		}
    }
}
