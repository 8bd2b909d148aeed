/*
 * Lazily builds and caches one group of seven binding definitions that connect a model slider to
 * its design-time slider control. Six of them flow one way, from model to control: the style, the
 * maximum, the minimum and three model colors that feed brush properties on the control. The value
 * binding runs both ways. Each getter lambda asks the evaluation object to register a dependency
 * on the property it reads, and each setter registers the property it writes before assigning it.
 */
using Infragistics.Prototypes.IOS.Design.Controls;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Models.Data.Bindings;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Design
{
	public static partial class Bindings
	{
		public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider> SliderContent
		{
			get
			{
				// The group is built on the first read and kept in the static field, so later
				// reads return the same instance and all seven lambdas are created only once.
				if ( _sliderContent == null )
				{
					// The array length has to match the assignments below, indices 0 through 6; a
					// slot that is never assigned would stay null.
					var bindings = new Infragistics.Models.Data.Bindings.DataBindingDefinition[7];
					// The cached field is set to the group before any slot is filled, so the group
					// receives the array while all of its entries are still null.
					_sliderContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider>( bindings );
				
					// The model getter registers "Style" on the model before reading it, and the
					// setter registers the control's "Style" as the bound property and then
					// assigns it, so the property being read and the property being written are
					// both named to the evaluation.
					bindings[ 0 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider, string, System.Windows.Style>( null, null,
						( Infragistics.Prototypes.IOS.Model.Slider o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => e.RegisterDependency( o, "Style" ).Style,
						( Infragistics.Prototypes.IOS.Design.Controls.Slider o ) => o.Style,
						( Infragistics.Prototypes.IOS.Design.Controls.Slider o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Style v ) => ( e.RegisterBoundProperty( o, null, "Style" ) ).Style = v,
						null, null
					);

					// The model and control use different names here, MaxValue and Maximum, so
					// each registered string follows the name on its own side.
					bindings[ 1 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider, double, double>( null, null,
						( Infragistics.Prototypes.IOS.Model.Slider o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => e.RegisterDependency( o, "MaxValue" ).MaxValue,
						( Infragistics.Prototypes.IOS.Design.Controls.Slider o ) => o.Maximum,
						( Infragistics.Prototypes.IOS.Design.Controls.Slider o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, double v ) => ( e.RegisterBoundProperty( o, null, "Maximum" ) ).Maximum = v,
						null, null
					);

					// Same pattern as the maximum binding: the model's MinValue maps to the
					// control's Minimum.
					bindings[ 2 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider, double, double>( null, null,
						( Infragistics.Prototypes.IOS.Model.Slider o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => e.RegisterDependency( o, "MinValue" ).MinValue,
						( Infragistics.Prototypes.IOS.Design.Controls.Slider o ) => o.Minimum,
						( Infragistics.Prototypes.IOS.Design.Controls.Slider o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, double v ) => ( e.RegisterBoundProperty( o, null, "Minimum" ) ).Minimum = v,
						null, null
					);

					// Each side reads its own Value with a registered dependency and has its own
					// setter, so a change on either the model or the control can be written back
					// to the other. Each setter also registers a dependency on the object it
					// writes to before marking Value as the bound property.
					bindings[ 3 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.TwoWay<Infragistics.Prototypes.IOS.Model.Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider, double, double>( null, null,
						( Infragistics.Prototypes.IOS.Model.Slider o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => e.RegisterDependency( o, "Value" ).Value,
						( Infragistics.Prototypes.IOS.Design.Controls.Slider o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => e.RegisterDependency( o, "Value" ).Value,
						( Infragistics.Prototypes.IOS.Model.Slider o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, double v ) => ( e.RegisterBoundProperty( e.RegisterDependency( o, "Value" ), null, "Value" ) ).Value = v,
						( Infragistics.Prototypes.IOS.Design.Controls.Slider o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, double v ) => ( e.RegisterBoundProperty( e.RegisterDependency( o, "Value" ), null, "Value" ) ).Value = v,
						null, null
					);

					// The source yields a Color while the target getter and setter use a Brush.
					// None of these lambdas converts one to the other.
					bindings[ 4 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider, System.Windows.Media.Color, System.Windows.Media.Brush>( null, null,
						( Infragistics.Prototypes.IOS.Model.Slider o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => e.RegisterDependency( o, "DecreaseBackground" ).DecreaseBackground,
						( Infragistics.Prototypes.IOS.Design.Controls.Slider o ) => o.DecreaseBackground,
						( Infragistics.Prototypes.IOS.Design.Controls.Slider o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v ) => ( e.RegisterBoundProperty( o, null, "DecreaseBackground" ) ).DecreaseBackground = v,
						null, null
					);

					// Same Color-to-Brush shape as the DecreaseBackground binding, applied to
					// IncreaseBackground.
					bindings[ 5 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider, System.Windows.Media.Color, System.Windows.Media.Brush>( null, null,
						( Infragistics.Prototypes.IOS.Model.Slider o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => e.RegisterDependency( o, "IncreaseBackground" ).IncreaseBackground,
						( Infragistics.Prototypes.IOS.Design.Controls.Slider o ) => o.IncreaseBackground,
						( Infragistics.Prototypes.IOS.Design.Controls.Slider o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v ) => ( e.RegisterBoundProperty( o, null, "IncreaseBackground" ) ).IncreaseBackground = v,
						null, null
					);

					// The last slot, index 6, fills the array. The thumb color follows the same
					// one-way Color-to-Brush shape.
					bindings[ 6 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider, System.Windows.Media.Color, System.Windows.Media.Brush>( null, null,
						( Infragistics.Prototypes.IOS.Model.Slider o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => e.RegisterDependency( o, "ThumbBackground" ).ThumbBackground,
						( Infragistics.Prototypes.IOS.Design.Controls.Slider o ) => o.ThumbBackground,
						( Infragistics.Prototypes.IOS.Design.Controls.Slider o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v ) => ( e.RegisterBoundProperty( o, null, "ThumbBackground" ) ).ThumbBackground = v,
						null, null
					);

				}
				// On every read after the first, the group is returned without being rebuilt.
				return _sliderContent;
			}
		}
	}
}
