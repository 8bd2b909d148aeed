/*
 * Builds and caches a single group of data bindings that links the model slider to the design-time
 * slider control. On first access, the getter fills seven binding definitions. Six of them copy
 * model values one way onto the control: style, maximum, minimum and the three background colours.
 * The binding for the current value runs in both directions.
 */
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Design
{
    using Slider = Infragistics.Prototypes.IOS.Model.Slider;
    using Color = System.Windows.Media.Color;
#pragma warning disable 0169
#pragma warning disable 0649
	public static partial class Bindings
    {
        #region Slider

		/// <summary>
		/// Stays null until the first read of SliderContent, then holds the same group for every
		/// later read.
		/// </summary>
		private static Infragistics.Models.Data.Bindings.DataBindingGroup<Slider, Controls.Slider> _sliderContent;

        /// <summary>
        /// Gets the DataBindingGroup for the type 'Infragistics.Prototypes.IOS.Design.Controls.Slider' and the Content member.
        /// </summary>
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<Slider, Controls.Slider> SliderContent
        {
            get
            {
				// The group is built only once. Later reads skip this block and return the cached
				// instance.
				if (_sliderContent == null)
				{
					// The size must match the seven definitions filled below. An extra slot would
					// stay null, and an eighth entry would throw IndexOutOfRangeException.
					Infragistics.Models.Data.Bindings.DataBindingDefinition[] bindings = new Infragistics.Models.Data.Bindings.DataBindingDefinition[7];
					// The array is handed to the group before its entries are assigned, and the
					// slots are then filled in place on that same array.
					_sliderContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Slider, Controls.Slider>(bindings);
					// The source side registers a dependency on the model's Style before reading
					// it. The setter registers the control's Style as the bound property before
					// assigning, and the plain lambda reads the control's current Style.
					bindings[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Slider, Controls.Slider, string, Style>(null, null, (o, e) => { return e.RegisterDependency<Slider>(o, @"Style").Style; }, (o) => { return o.Style; }, (o, e, v) => { e.RegisterBoundProperty<Controls.Slider>(o, null, @"Style").Style = v; }, null, null);
					// Model and control names differ here: MaxValue on the model feeds Maximum on
					// the control, and binding 2 pairs MinValue with Minimum.
					bindings[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Slider, Controls.Slider, double, double>(null, null, (o, e) => { return e.RegisterDependency<Slider>(o, @"MaxValue").MaxValue; }, (o) => { return o.Maximum; }, (o, e, v) => { e.RegisterBoundProperty<Controls.Slider>(o, null, @"Maximum").Maximum = v; }, null, null);
					bindings[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Slider, Controls.Slider, double, double>(null, null, (o, e) => { return e.RegisterDependency<Slider>(o, @"MinValue").MinValue; }, (o) => { return o.Minimum; }, (o, e, v) => { e.RegisterBoundProperty<Controls.Slider>(o, null, @"Minimum").Minimum = v; }, null, null);
					// Both sides register a dependency on Value, and each setter registers the
					// bound property on its own side. This lets a change on either slider be
					// written to the other.
					bindings[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.TwoWay<Slider, Controls.Slider, double, double>(null, null, (o, e) => { return e.RegisterDependency<Slider>(o, @"Value").Value; }, (o, e) => { return e.RegisterDependency<Controls.Slider>(o, @"Value").Value; }, (o, e, v) => { e.RegisterBoundProperty<Slider>(e.RegisterDependency<Slider>(o, @"Value"), null, @"Value").Value = v; }, (o, e, v) => { e.RegisterBoundProperty<Controls.Slider>(e.RegisterDependency<Controls.Slider>(o, @"Value"), null, @"Value").Value = v; }, null, null);
					// The model side holds a Color while the control side holds a Brush. The same
					// pairing is used for IncreaseBackground and ThumbBackground.
					bindings[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Slider, Controls.Slider, Color, System.Windows.Media.Brush>(null, null, (o, e) => { return e.RegisterDependency<Slider>(o, @"DecreaseBackground").DecreaseBackground; }, (o) => { return o.DecreaseBackground; }, (o, e, v) => { e.RegisterBoundProperty<Controls.Slider>(o, null, @"DecreaseBackground").DecreaseBackground = v; }, null, null);
					bindings[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Slider, Controls.Slider, Color, System.Windows.Media.Brush>(null, null, (o, e) => { return e.RegisterDependency<Slider>(o, @"IncreaseBackground").IncreaseBackground; }, (o) => { return o.IncreaseBackground; }, (o, e, v) => { e.RegisterBoundProperty<Controls.Slider>(o, null, @"IncreaseBackground").IncreaseBackground = v; }, null, null);
					bindings[6] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Slider, Controls.Slider, Color, System.Windows.Media.Brush>(null, null, (o, e) => { return e.RegisterDependency<Slider>(o, @"ThumbBackground").ThumbBackground; }, (o) => { return o.ThumbBackground; }, (o, e, v) => { e.RegisterBoundProperty<Controls.Slider>(o, null, @"ThumbBackground").ThumbBackground = v; }, null, null);
				}
				// Every caller gets the same cached group instance.
				return _sliderContent;
            }
        }


#pragma warning restore 0169
#pragma warning restore 0649
        #endregion Slider
	}
}
