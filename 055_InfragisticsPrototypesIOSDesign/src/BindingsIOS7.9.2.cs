using Infragistics.Models.Data;
using Infragistics.Models.Data.Domains;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Prototypes.IOS.Design
{
	[System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static partial class BindingsIOS7
	{
		private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton> _actionButtonContent;
		public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton> ActionButtonContent
		{
			get
			{
				if (object.ReferenceEquals(_actionButtonContent, null))
				{
						DataBindingDefinition[] definitions = new DataBindingDefinition[7];
						_actionButtonContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton>(definitions);

						definitions[0] = DataBindingDefinition.SourceToTarget<
								Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, 
								Infragistics.Prototypes.IOS.Design.Controls.ActionButton, 
								string, 
								System.Windows.Style>
							(null as Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, 
							 null as Infragistics.Prototypes.IOS.Design.Controls.ActionButton, 
							 (o, e) =>  {
								return e.RegisterDependency(o, "Style").Style;
							},
							(o) =>  {
								return o.Style;
							},
							(o, e, v) =>  {
								e.RegisterBoundProperty(o, null, "Style").Style = v;
							}); 

						definitions[1] = DataBindingDefinition.SourceToTarget<
								Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, 
								Infragistics.Prototypes.IOS.Design.Controls.ActionButton, 
								System.Windows.Media.Color, 
								System.Windows.Media.Brush>
							(null as Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, 
							 null as Infragistics.Prototypes.IOS.Design.Controls.ActionButton, 
							 (o, e) =>  {
								return e.RegisterDependency(o, "Foreground").Foreground;
							},
							(o) =>  {
								return o.Foreground;
							},
							(o, e, v) =>  {
								e.RegisterBoundProperty(o, null, "Foreground").Foreground = v;
							}); 

						definitions[2] = DataBindingDefinition.SourceToTarget<
								Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, 
								Infragistics.Prototypes.IOS.Design.Controls.ActionButton, 
								double, 
								double>
							(null as Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, 
							 null as Infragistics.Prototypes.IOS.Design.Controls.ActionButton, 
							 (o, e) =>  {
								return e.RegisterDependency(o, "FontSize").FontSize;
							},
							(o) =>  {
								return o.FontSize;
							},
							(o, e, v) =>  {
								e.RegisterBoundProperty(o, null, "FontSize").FontSize = v;
							}); 

						definitions[3] = DataBindingDefinition.SourceToTarget<
								Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, 
								Infragistics.Prototypes.IOS.Design.Controls.ActionButton, 
								string, 
								System.Windows.Media.FontFamily>
							(null as Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, 
							 null as Infragistics.Prototypes.IOS.Design.Controls.ActionButton, 
							 (o, e) =>  {
								return e.RegisterDependency(o, "FontFamily").FontFamily;
							},
							(o) =>  {
								return o.FontFamily;
							},
							(o, e, v) =>  {
								e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v;
							}); 

						definitions[4] = DataBindingDefinition.SourceToTarget<
								Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, 
								Infragistics.Prototypes.IOS.Design.Controls.ActionButton, 
								Infragistics.Prototypes.Model.Views.Controls.FontStyle, 
								System.Windows.FontWeight>
							(null as Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, 
							 null as Infragistics.Prototypes.IOS.Design.Controls.ActionButton, 
							 (o, e) =>  {
								return e.RegisterDependency(o, "FontStyle").FontStyle;
							},
							(o) =>  {
								return o.FontWeight;
							},
							(o, e, v) =>  {
								e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v;
							}); 

						definitions[5] = DataBindingDefinition.SourceToTarget<
								Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, 
								Infragistics.Prototypes.IOS.Design.Controls.ActionButton, 
								Infragistics.Prototypes.Model.Views.Controls.FontStyle, 
								System.Windows.FontStyle>
							(null as Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, 
							 null as Infragistics.Prototypes.IOS.Design.Controls.ActionButton, 
							 (o, e) =>  {
								return e.RegisterDependency(o, "FontStyle").FontStyle;
							},
							(o) =>  {
								return o.FontStyle;
							},
							(o, e, v) =>  {
								e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v;
							}); 

						definitions[6] = DataBindingDefinition.SourceToTarget<
								Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, 
								Infragistics.Prototypes.IOS.Design.Controls.ActionButton, 
								string, 
								object>
							(null as Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, 
							 null as Infragistics.Prototypes.IOS.Design.Controls.ActionButton, 
							 (o, e) =>  {
								return e.RegisterDependency(o, "Text").Text;
							},
							(o) =>  {
								return o.Content;
							},
							(o, e, v) =>  {
								e.RegisterBoundProperty(o, null, "Content").Content = v;
							}); 

					}
					return _actionButtonContent;
			}
		}


	}
}
