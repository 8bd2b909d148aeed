namespace Infragistics.Prototypes.IOS.Design
{
    using System;
    using System.CodeDom.Compiler;
    
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;

    
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static partial class Bindings
	{
		
		#region Properties
		
		#region PageControlButtonsContent
		
		private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.PageControlButtons, Infragistics.Prototypes.Controls.UniformStretchPanel> _pageControlButtonsContent;
		
		public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.PageControlButtons, Infragistics.Prototypes.Controls.UniformStretchPanel> PageControlButtonsContent
		{
			get
			{
				if (Bindings._pageControlButtonsContent == null)
				{
                    var definitions = new Infragistics.Models.Data.Bindings.DataBindingDefinition[2];
                    Bindings._pageControlButtonsContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.PageControlButtons, Infragistics.Prototypes.Controls.UniformStretchPanel>(definitions);

                    var itemDefinitions = new Infragistics.Models.Data.Bindings.DataBindingDefinition[5];
                    var itemGroup = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.PageControlItem, System.Windows.Controls.RadioButton>(itemDefinitions);

                    itemDefinitions[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.PageControlItem, System.Windows.Controls.RadioButton, string, System.Windows.Style>(
                        null, null,
                        (o, e) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.PageControlItem>(o, "Style")).Style,
                        o => ((System.Windows.FrameworkElement)o).Style,
                        (o, e, v) => ((System.Windows.FrameworkElement)e.RegisterBoundProperty<System.Windows.Controls.RadioButton>(o, null, "Style")).Style = v,
                        null, null
                    );
                    itemDefinitions[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.PageControlItem, System.Windows.Controls.RadioButton, string, System.Object>(
                        null, null,
                        (o, e) => ((Infragistics.Prototypes.IOS.Model.ButtonBarItem)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.PageControlItem>(o, "Text")).Text,
                        o => (System.Object)((System.Windows.Controls.ContentControl)o).Content,
                        (o, e, v) => ((System.Windows.Controls.ContentControl)e.RegisterBoundProperty<System.Windows.Controls.RadioButton>(o, null, "Content")).Content = v,
                        null, null
                    );
                    itemDefinitions[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.PageControlItem, System.Windows.Controls.RadioButton, double, double>(
                        null, null,
                        (o, e) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.PageControlItem>(o, "Opacity")).Opacity,
                        o => ((System.Windows.UIElement)o).Opacity,
                        (o, e, v) => ((System.Windows.UIElement)e.RegisterBoundProperty<System.Windows.Controls.RadioButton>(o, null, "Opacity")).Opacity = v,
                        null, null
                    );
                    itemDefinitions[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.TwoWay<Infragistics.Prototypes.IOS.Model.PageControlItem, System.Windows.Controls.RadioButton, bool, bool?>(
                        null, null,
                        (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.ItemBase)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.PageControlItem>(o, "IsSelected")).IsSelected,
                        (o, e) => ((System.Windows.Controls.Primitives.ToggleButton)e.RegisterDependency<System.Windows.Controls.RadioButton>(o, "IsChecked")).IsChecked,
                        (o, e, v) => ((Infragistics.Prototypes.Model.Views.Controls.ItemBase)e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Model.PageControlItem>(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.PageControlItem>(o, "IsSelected"), null, "IsSelected")).IsSelected = v,
                        (o, e, v) => ((System.Windows.Controls.Primitives.ToggleButton)e.RegisterBoundProperty<System.Windows.Controls.RadioButton>(e.RegisterDependency<System.Windows.Controls.RadioButton>(o, "IsChecked"), null, "IsChecked")).IsChecked = v,
                        null, null
                    );
                    itemDefinitions[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.PageControlItem, System.Windows.Controls.RadioButton, System.Windows.Media.Color, System.Windows.Media.Brush>(
                        null, null,
                        (o, e) => e.Validate<Infragistics.Prototypes.IOS.Model.PageControlItem, System.Windows.Media.Color>(
                            o != null && e.RegisterDependency<Infragistics.Prototypes.IOS.Model.PageControlItem>(o, "PageControlButtons").PageControlButtons != null,
                            o,
                            (o2, e2) => e2.RegisterDependency<Infragistics.Prototypes.IOS.Model.PageControlButtons>(o2.PageControlButtons, "ButtonsColor").ButtonsColor),
                        o => ((System.Windows.Controls.Control)o).Background,
                        (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty<System.Windows.Controls.RadioButton>(o, null, "Background")).Background = v,
                        null, null
                    );

                    definitions[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.PageControlButtons, Infragistics.Prototypes.Controls.UniformStretchPanel, string, System.Windows.Style>(
                        null, null, 
                        (o, e) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.PageControlButtons>(o, "Style")).Style,
                        o => ((System.Windows.FrameworkElement)o).Style, 
                        (o, e, v) => ((System.Windows.FrameworkElement)e.RegisterBoundProperty<Infragistics.Prototypes.Controls.UniformStretchPanel>(o, null, "Style")).Style = v,
                        null, null
                    );
                    definitions[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceItems<Infragistics.Prototypes.IOS.Model.PageControlButtons, Infragistics.Prototypes.Controls.UniformStretchPanel>(
                        (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.ItemsControl<Infragistics.Prototypes.IOS.Model.ButtonBarItem, Infragistics.Prototypes.IOS.Model.ButtonBarItemEventArgs>)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.PageControlButtons>(o, "Items")).Items, 
                        (o, e) => ((System.Windows.Controls.Panel)e.RegisterBoundProperty<Infragistics.Prototypes.Controls.UniformStretchPanel>(e.RegisterDependency<Infragistics.Prototypes.Controls.UniformStretchPanel>(o, "Children"), null, "Children")).Children,
                        itemGroup,
                        null
                    );
		        }
				
				return Bindings._pageControlButtonsContent;
			}
		}
		
		#endregion // PageControlButtonsContent
		#endregion // Properties
	}
}
