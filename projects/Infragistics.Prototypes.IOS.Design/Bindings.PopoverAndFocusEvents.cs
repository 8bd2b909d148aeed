/*
 * Lazily builds and caches one binding group that copies values from a Popover model onto a
 * Popover control, and supplies add/remove pairs that hook an action invoker's Raise to the
 * GotFocus and LostFocus events of WatermarkedTextBox and PasswordBox. Each binding definition
 * supplies lambdas that read and write one property on each side, so the group can push model
 * values onto the control. Each focus helper that subscribes has a twin that unsubscribes, and
 * callers should pair them with the same invoker so no handler is left attached.
 */
namespace Infragistics.Prototypes.IOS.Design
{
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public static partial class Bindings
	{
	
	    /// <summary>
	    /// Type metadata of kind Bindings for this class. ThrowCreateInstanceNotSupported is passed
	    /// as the instance factory, so this type is not meant to be created through the metadata,
	    /// and LoadTypeMembers is passed as a further argument.
	    /// </summary>
	    public static readonly Infragistics.Models.Data.DataType DataTypeInstance = 
			new Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Design", "Bindings", Infragistics.Models.Data.DataTypeKind.Bindings, typeof(Infragistics.Prototypes.IOS.Design.Bindings), typeof(Infragistics.Models.Data.DataObject), null, Infragistics.Models.Data.DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Popover, Infragistics.Prototypes.IOS.Design.Controls.Popover>  PopoverContent
        {
            get
            {
                // The group is built on the first read only; later reads return the same instance.
                // The array size of six must match the number of entries filled below, so adding a
                // binding means growing it.
                if (_popoverContent == null) {
                    Infragistics.Models.Data.Bindings.DataBindingDefinition[] __items1 = new Infragistics.Models.Data.Bindings.DataBindingDefinition[6];
                    _popoverContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Popover, Infragistics.Prototypes.IOS.Design.Controls.Popover>(__items1);
                    // Maps the model's string Style onto the control's WPF Style. The getter casts
                    // to Views.Control and the setter casts to FrameworkElement to reach the
                    // property, and no converter is passed.
                    __items1[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Popover, Infragistics.Prototypes.IOS.Design.Controls.Popover, string, System.Windows.Style>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style, (o) => ((System.Windows.FrameworkElement)o).Style, (o, e, v) => ((System.Windows.FrameworkElement)e.RegisterBoundProperty(o, null, "Style")).Style = v, null, null);
                    // Maps a model Color onto the control's Background Brush. The dependency and
                    // bound property are both registered under the name "Background".
                    __items1[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Popover, Infragistics.Prototypes.IOS.Design.Controls.Popover, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (o, e) => e.RegisterDependency(o, "Background").Background, (o) => o.Background, (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v, null, null);
                    // This is the only TwoWay entry. Both directions read and write ArrowPosition
                    // as a double, and each setter registers the dependency on its object before
                    // registering the bound property.
                    __items1[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.TwoWay<Infragistics.Prototypes.IOS.Model.Popover, Infragistics.Prototypes.IOS.Design.Controls.Popover, double, double>(null, null, (o, e) => e.RegisterDependency(o, "ArrowPosition").ArrowPosition, (o, e) => e.RegisterDependency(o, "ArrowPosition").ArrowPosition, (o, e, v) => e.RegisterBoundProperty(e.RegisterDependency(o, "ArrowPosition"), null, "ArrowPosition").ArrowPosition = v, (o, e, v) => e.RegisterBoundProperty(e.RegisterDependency(o, "ArrowPosition"), null, "ArrowPosition").ArrowPosition = v, null, null);
                    // ArrowPlacement uses the same enum on both sides, so the value is copied
                    // straight across.
                    __items1[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Popover, Infragistics.Prototypes.IOS.Design.Controls.Popover, Infragistics.Prototypes.IOS.Model.PopoverArrowPlacement, Infragistics.Prototypes.IOS.Model.PopoverArrowPlacement>(null, null, (o, e) => e.RegisterDependency(o, "ArrowPlacement").ArrowPlacement, (o) => o.ArrowPlacement, (o, e, v) => e.RegisterBoundProperty(o, null, "ArrowPlacement").ArrowPlacement = v, null, null);
                    // The model's Content container feeds the control's Child UIElement. It is the
                    // only entry that passes a converter: the RenderConverter instance from the
                    // catalog.
                    __items1[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Popover, Infragistics.Prototypes.IOS.Design.Controls.Popover, Infragistics.Prototypes.Model.Views.Container, System.Windows.UIElement>(null, null, (o, e) => e.RegisterDependency(o, "Content").Content, (o) => o.Child, (o, e, v) => e.RegisterBoundProperty(o, null, "Child").Child = v, Infragistics.Models.Data.Bindings.DataConverterCatalog.GetConverterInstance(typeof(Infragistics.Models.Presentation.RenderConverter)), null);
                    // GradientType is an attached property, so it is read and written through
                    // IOSControlAttachedProperties. RegisterBoundProperty also receives that owner
                    // type instead of null.
                    __items1[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Popover, Infragistics.Prototypes.IOS.Design.Controls.Popover, Infragistics.Prototypes.IOS.Model.GradientType, Infragistics.Prototypes.IOS.Model.GradientType>(null, null, (o, e) => e.RegisterDependency(o, "GradientType").GradientType, (o) => Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.GetGradientType(o), (o, e, v) => Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.SetGradientType(e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties), "GradientType"), v), null, null);
                }
                return _popoverContent;
            }
        }
        /// <summary>
        /// Adds the invoker's Raise to GotFocus. emf removes it, and because delegates over the
        /// same method and target compare equal, removal works when the same invoker is passed.
        /// </summary>
        private static void eme(Infragistics.Prototypes.Controls.WatermarkedTextBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) 
		{
            o.GotFocus += h.Raise;
        }

        private static void emf(Infragistics.Prototypes.Controls.WatermarkedTextBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) 
		{
            o.GotFocus -= h.Raise;
        }

        /// <summary>
        /// Same pattern for LostFocus. emh undoes it.
        /// </summary>
        private static void emg(Infragistics.Prototypes.Controls.WatermarkedTextBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) 
		{
            o.LostFocus += h.Raise;
        }

        private static void emh(Infragistics.Prototypes.Controls.WatermarkedTextBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) 
		{
            o.LostFocus -= h.Raise;
        }

        /// <summary>
        /// etp through ets repeat the GotFocus and LostFocus wiring of eme through emh on the same
        /// control type.
        /// </summary>
        private static void etp(Infragistics.Prototypes.Controls.WatermarkedTextBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) 
		{
            o.GotFocus += h.Raise;
        }

        private static void etq(Infragistics.Prototypes.Controls.WatermarkedTextBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) 
		{
            o.GotFocus -= h.Raise;
        }

        private static void etr(Infragistics.Prototypes.Controls.WatermarkedTextBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) 
		{
            o.LostFocus += h.Raise;
        }

        private static void ets(Infragistics.Prototypes.Controls.WatermarkedTextBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) 
		{
            o.LostFocus -= h.Raise;
        }

        /// <summary>
        /// PasswordBox counterparts: eux and euy add and remove Raise on GotFocus, and euz and eva
        /// do the same for LostFocus.
        /// </summary>
        private static void eux(PasswordBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) 
		{
            o.GotFocus += h.Raise;
        }

        private static void euy(PasswordBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) 
		{
            o.GotFocus -= h.Raise;
        }

        private static void euz(PasswordBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) 
		{
            o.LostFocus += h.Raise;
        }

        private static void eva(PasswordBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) 
		{
            o.LostFocus -= h.Raise;
        }
	}
}
