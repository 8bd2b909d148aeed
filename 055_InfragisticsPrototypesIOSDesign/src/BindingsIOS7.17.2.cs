#pragma warning disable
namespace Infragistics.Prototypes.IOS.Design
{
	using Infragistics.Models;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Bindings;
	using Infragistics.Models.Data.Bindings.Evaluation;
	using Infragistics.Models.Data.Sources;
	using Infragistics.Models.Internal;
	using Infragistics.Prototypes.Extensions;
	using Infragistics.Prototypes.Controls.Design;
	using Infragistics.Prototypes.IOS;
	using Infragistics.Prototypes.IOS.Model.Commands;
	using Infragistics.Prototypes.IOS.Model.Commands.Lob;
	using Infragistics.Prototypes.IOS.Model.Contracts;
	using Infragistics.Prototypes.IOS.Model.Contracts.Lob;
	using Infragistics.Prototypes.IOS.Model.Internal;
	using Infragistics.Prototypes.IOS.Model.IOS7;
	using Infragistics.Prototypes.IOS.Model.Collections;
	using Infragistics.Prototypes.Data.Sources.Lob;
	using Infragistics.Prototypes.Controls;
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static partial class BindingsIOS7
	{
		#region Static Fields
		private static DataBindingGroup<PageControlButtons, Infragistics.Prototypes.Controls.UniformStretchPanel> _pageControlButtonsContent;

		#endregion // Static Fields

		#region Properties
		public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.PageControlButtons, Infragistics.Prototypes.Controls.UniformStretchPanel> PageControlButtonsContent
		{
			get
			{
				if (_pageControlButtonsContent == null)
				{
					DataBindingDefinition[] defs = new DataBindingDefinition[2];
					_pageControlButtonsContent = new DataBindingGroup<PageControlButtons, Infragistics.Prototypes.Controls.UniformStretchPanel>(defs);
					DataBindingDefinition[] itemDefs = new DataBindingDefinition[5];
					DataBindingGroup<PageControlItem, System.Windows.Controls.RadioButton> itemGroup = new DataBindingGroup<PageControlItem, System.Windows.Controls.RadioButton>(itemDefs);
					#region Binding 0.1 for Style
					// This is the code for binding 0.1
					itemDefs[0] = DataBindingDefinition.SourceToTarget<PageControlItem, System.Windows.Controls.RadioButton, string, System.Windows.Style>(
					    	null,
					    	null,
					    	(o, e) => e.RegisterDependency(o, "Style").Style, 
					    	o => o.Style, 
					    	(o, e, v) =>  
					    	{
					    		e.RegisterBoundProperty(o, null, "Style").Style = v;
					    	}, 
					    	null,
					    	null
					    	);
					#endregion // Binding 0.1 for Style
					
					#region Binding 0.2 for Content
					// This is the code for binding 0.2
					itemDefs[1] = DataBindingDefinition.SourceToTarget<PageControlItem, System.Windows.Controls.RadioButton, string, object>(
					    	null,
					    	null,
					    	(o, e) => e.RegisterDependency(o, "Text").Text, 
					    	o => o.Content, 
					    	(o, e, v) =>  
					    	{
					    		e.RegisterBoundProperty(o, null, "Content").Content = v;
					    	}, 
					    	null,
					    	null
					    	);
					#endregion // Binding 0.2 for Content
					
					#region Binding 0.3 for Opacity
					// This is the code for binding 0.3
					itemDefs[2] = DataBindingDefinition.SourceToTarget<PageControlItem, System.Windows.Controls.RadioButton, double, double>(
					    	null,
					    	null,
					    	(o, e) => e.RegisterDependency(o, "Opacity").Opacity, 
					    	o => o.Opacity, 
					    	(o, e, v) =>  
					    	{
					    		e.RegisterBoundProperty(o, null, "Opacity").Opacity = v;
					    	}, 
					    	null,
					    	null
					    	);
					#endregion // Binding 0.3 for Opacity
					
					#region Binding 0.4 for IsSelected
					// This is the code for binding 0.4
					itemDefs[3] = DataBindingDefinition.TwoWay<PageControlItem, System.Windows.Controls.RadioButton, bool, bool?>(
					    	null,
					    	null,
					    	(o, e) => e.RegisterDependency(o, "IsSelected").IsSelected, 
					    	(o, e) => e.RegisterDependency(o, "IsChecked").IsChecked, 
					    	(o, e, v) =>  
					    	{
					    		e.RegisterBoundProperty(e.RegisterDependency(o, "IsSelected"), null, "IsSelected").IsSelected = v;
					    	}, 
					    	(o, e, v) =>  
					    	{
					    		e.RegisterBoundProperty(e.RegisterDependency(o, "IsChecked"), null, "IsChecked").IsChecked = v;
					    	}, 
					    	null,
					    	null
					    	);
					#endregion // Binding 0.4 for IsSelected
					
					#region Binding 0.5 for Background
					// This is the code for binding 0.5
					itemDefs[4] = DataBindingDefinition.SourceToTarget<PageControlItem, System.Windows.Controls.RadioButton, System.Windows.Media.Color, System.Windows.Media.Brush>(
					    	null,
					    	null,
					    	(o, e) => e.Validate(
					    	o != null && e.RegisterDependency(o, "PageControlButtons").PageControlButtons != null,
					    	o, 
					    	(item, context) => context.RegisterDependency(item.PageControlButtons, "ButtonsColor").ButtonsColor), 
					    	o => o.Background, 
					    	(o, e, v) =>  
					    	{
					    		e.RegisterBoundProperty(o, null, "Background").Background = v;
					    	}, 
					    	null,
					    	null
					    	);
					#endregion // Binding 0.5 for Background
					

					#region Binding 0.0.1.1 for Style
					// This is the code for binding 0.0.1.1
					defs[0] = DataBindingDefinition.SourceToTarget<PageControlButtons, Infragistics.Prototypes.Controls.UniformStretchPanel, string, System.Windows.Style>(
					    	null,
					    	null,
					    	(o, e) => e.RegisterDependency(o, "Style").Style, 
					    	o => o.Style, 
					    	(o, e, v) =>  
					    	{
					    		e.RegisterBoundProperty(o, null, "Style").Style = v;
					    	}, 
					    	null,
					    	null
					    	);
					#endregion // Binding 0.0.1.1 for Style
					
					#region Binding 0.0.1.2 for Children
					// This is the code for binding 0.0.1.2
					defs[1] = DataBindingDefinition.SourceItems<PageControlButtons, Infragistics.Prototypes.Controls.UniformStretchPanel>(
					    	(o, e) => e.RegisterDependency(o, "Items").Items, 
					    	(o, e) => e.RegisterBoundProperty(e.RegisterDependency(o, "Children"), null, "Children").Children, 
					    	itemGroup,
					    	null
					    	);
					#endregion // Binding 0.0.1.2 for Children
					
				}
				return _pageControlButtonsContent;
			}
		}

		#endregion // Properties
	}
}
#pragma warning restore
