#pragma warning disable 108, 114

namespace Infragistics.Prototypes.IOS.Design
{
    using Windows = System.Windows;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;
    using Infragistics.Prototypes.IOS.Model.IOS7;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Primitives;
    using Infragistics.Prototypes.IOS.Design.Controls;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Infragistics.Prototypes.IOS.Model;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Controls.Views.Bindings;
    using Slider = Infragistics.Prototypes.IOS.Model.IOS7.Slider;
    using Toolbar = Infragistics.Prototypes.IOS.Model.IOS7.Toolbar;
    using Color = System.Windows.Media.Color;
    
    public static partial class BindingsIOS7
    {
    	public static DataBindingGroup<Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider> SliderContent
    	{
    		get
    		{
    			// A null field means the group has not been built yet, so the seven definitions
    			// are created only on the first read.
    			if (_sliderContent == null)
    			{
    				var group = new DataBindingDefinition[7];
    				// The array is handed to the group before its slots are filled, so the group
    				// is created with all seven slots still null.
    				_sliderContent = new DataBindingGroup<Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider>(group);
    				group[0] = DataBindingDefinition.SourceToTarget<Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider, string, System.Windows.Style>(null, null,
    					(o, e) => (e.RegisterDependency(o, "Style")).Style,
    					o => (o).Style,
    					(o, e, v) => (e.RegisterBoundProperty(o, null, "Style")).Style = v);
    				// The model's MaxValue feeds the control's Maximum, and MinValue feeds Minimum
    				// below, so the source and target names differ here.
    				group[1] = DataBindingDefinition.SourceToTarget<Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider, double, double>(null, null,
    					(o, e) => (e.RegisterDependency(o, "MaxValue")).MaxValue,
    					o => (o).Maximum,
    					(o, e, v) => (e.RegisterBoundProperty(o, null, "Maximum")).Maximum = v);
    				group[2] = DataBindingDefinition.SourceToTarget<Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider, double, double>(null, null,
    					(o, e) => (e.RegisterDependency(o, "MinValue")).MinValue,
    					o => (o).Minimum,
    					(o, e, v) => (e.RegisterBoundProperty(o, null, "Minimum")).Minimum = v);
    				// Value is the only two-way definition in this group. Both writers wrap the
    				// object in RegisterDependency before RegisterBoundProperty, unlike the
    				// one-way writers, which register only the bound property.
    				group[3] = DataBindingDefinition.TwoWay<Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider, double, double>(null, null,
    					(o, e) => (e.RegisterDependency(o, "Value")).Value,
    					(o, e) => (e.RegisterDependency(o, "Value")).Value,
    					(o, e, v) => (e.RegisterBoundProperty(e.RegisterDependency(o, "Value"), null, "Value")).Value = v,
    					(o, e, v) => (e.RegisterBoundProperty(e.RegisterDependency(o, "Value"), null, "Value")).Value = v);
    				// The type arguments declare a Color source and a Brush target, yet the source
    				// and target lambdas both read DecreaseBackground directly; slots 5 and 6
    				// follow the same pattern.
    				group[4] = DataBindingDefinition.SourceToTarget<Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider, Color, Brush>(null, null,
    					(o, e) => (e.RegisterDependency(o, "DecreaseBackground")).DecreaseBackground,
    					o => o.DecreaseBackground,
    					(o, e, v) => e.RegisterBoundProperty(o, null, "DecreaseBackground").DecreaseBackground = v);
    				group[5] = DataBindingDefinition.SourceToTarget<Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider, Color, Brush>(null, null,
    					(o, e) => (e.RegisterDependency(o, "IncreaseBackground")).IncreaseBackground,
    					o => o.IncreaseBackground,
    					(o, e, v) => e.RegisterBoundProperty(o, null, "IncreaseBackground").IncreaseBackground = v);
    				group[6] = DataBindingDefinition.SourceToTarget<Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider, Color, Brush>(null, null,
    					(o, e) => (e.RegisterDependency(o, "ThumbBackground")).ThumbBackground,
    					o => o.ThumbBackground,
    					(o, e, v) => e.RegisterBoundProperty(o, null, "ThumbBackground").ThumbBackground = v);
    			}
    
    			// Later calls skip the block above and return the group cached on the first call.
    			return _sliderContent;
    		}
    	}
    
    	public static DataBindingGroup<Toolbar, System.Windows.Controls.ContentControl> ToolbarContent
    	{
    		get
    		{
    			if (_toolbarContent == null)
    			{
    				// The toolbar group has just two slots: its style and its computed background.
    				var group = new DataBindingDefinition[2];
    				_toolbarContent = new DataBindingGroup<Toolbar, System.Windows.Controls.ContentControl>(group);
    				group[0] = DataBindingDefinition.SourceToTarget<Toolbar, ContentControl, string, System.Windows.Style>(null, null,
    					(o, e) => (e.RegisterDependency(o, "Style")).Style,
    					o => (o).Style,
    					(o, e, v) => (e.RegisterBoundProperty(o, null, "Style")).Style = v);
    				// The background comes from BindingsHelper.CalculateColor, which takes both
    				// IsEnabled and Background. Each of the two is passed through
    				// RegisterDependency before the two values are combined.
    				group[1] = DataBindingDefinition.SourceToTarget<Toolbar, ContentControl, Color, Brush>(null, null,
    					(o, e) => BindingsHelper.CalculateColor((e.RegisterDependency(o, "IsEnabled")).IsEnabled, (e.RegisterDependency(o, "Background")).Background),
    					o => (o).Background,
    					(o, e, v) => (e.RegisterBoundProperty(o, null, "Background")).Background = v);
    			}
    
    			return _toolbarContent;
    		}
    	}
    }
}
