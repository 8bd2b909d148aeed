using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;

using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.IOS.Model.IOS7;
using Infragistics.Prototypes.IOS.Design.Controls;
using NavigationButton = Infragistics.Prototypes.IOS.Model.IOS7.NavigationButton;

namespace Infragistics.Prototypes.IOS.Design
{
    /// <summary>
    /// Contains a generated class containing data binding groups.
    /// </summary>
    public static partial class BindingsIOS7
    {
        private static DataBindingGroup<NavigationButton, Controls.NavigationButton> _navigationButtonContent;

        /// <summary>
        /// Gets the 'NavigationButtonContent' data binding group instance.
        /// </summary>
        public static DataBindingGroup<NavigationButton, Controls.NavigationButton>NavigationButtonContent
        {
            get
            {
                if (_navigationButtonContent == null)
                {
                    DataBindingDefinition[] defArray0 = new DataBindingDefinition[10];
						_navigationButtonContent = new DataBindingGroup<NavigationButton, Controls.NavigationButton>(defArray0);
						defArray0[0] = DataBindingDefinition.SourceToTarget<NavigationButton, Controls.NavigationButton, string, Style>(
								null, // const
								null, // const
								(o, e) => { return e.RegisterDependency<NavigationButton>(o, "Style").Style; }, // src get multi
								o => { return ((FrameworkElement)o).Style; }, // tar get single
								(o, e, v) => { e.RegisterBoundProperty<Controls.NavigationButton>(o, null, "Style").Style = v; } // tar set single
							);
						defArray0[1] = DataBindingDefinition.SourceToTarget<NavigationButton, Controls.NavigationButton, string, object>(
								null, // const
								null, // const
								(o, e) => { return e.RegisterDependency<NavigationButton>(o, "Text").Text; }, // src get multi
								o => { return ((System.Windows.Controls.ContentControl)o).Content; }, // tar get single
								(o, e, v) => { e.RegisterBoundProperty<Controls.NavigationButton>(o, null, "Content").Content = v; } // tar set single
							);
						defArray0[2] = DataBindingDefinition.SourceToTarget<NavigationButton, Controls.NavigationButton, NavigationButtonDirection, NavigationButtonDirection>(
								null, // const
								null, // const
								(o, e) => { return e.RegisterDependency<NavigationButton>(o, "Direction").Direction; }, // src get multi
								o => { return ((Controls.NavigationButton)o).Direction; }, // tar get single
								(o, e, v) => { e.RegisterBoundProperty<Controls.NavigationButton>(o, null, "Direction").Direction = v; } // tar set single
							);
						defArray0[3] = DataBindingDefinition.SourceToTarget<NavigationButton, Controls.NavigationButton, Color, Brush>(
								null, // const
								null, // const
								(o, e) => { return e.RegisterDependency<NavigationButton>(o, "Foreground").Foreground; }, // src get multi
								o => { return ((System.Windows.Controls.Control)o).Foreground; }, // tar get single
								(o, e, v) => { e.RegisterBoundProperty<Controls.NavigationButton>(o, null, "Foreground").Foreground = v; } // tar set single
							);
						defArray0[4] = DataBindingDefinition.SourceToTarget<NavigationButton, Controls.NavigationButton, Color, Brush>(
								null, // const
								null, // const
								(o, e) => { return e.RegisterDependency<NavigationButton>(o, "Background").Background; }, // src get multi
								o => { return ((System.Windows.Controls.Control)o).Background; }, // tar get single
								(o, e, v) => { e.RegisterBoundProperty<Controls.NavigationButton>(o, null, "Background").Background = v; } // tar set single
							);
						defArray0[5] = DataBindingDefinition.SourceToTarget<NavigationButton, Controls.NavigationButton, Color, Brush>(
								null, // const
								null, // const
								(o, e) => { return e.RegisterDependency<NavigationButton>(o, "BorderColor").BorderColor; }, // src get multi
								o => { return ((System.Windows.Controls.Control)o).BorderBrush; }, // tar get single
								(o, e, v) => { e.RegisterBoundProperty<Controls.NavigationButton>(o, null, "BorderBrush").BorderBrush = v; } // tar set single
							);
						defArray0[6] = DataBindingDefinition.SourceToTarget<NavigationButton, Controls.NavigationButton, double, double>(
								null, // const
								null, // const
								(o, e) => { return e.RegisterDependency<NavigationButton>(o, "FontSize").FontSize; }, // src get multi
								o => { return ((System.Windows.Controls.Control)o).FontSize; }, // tar get single
								(o, e, v) => { e.RegisterBoundProperty<Controls.NavigationButton>(o, null, "FontSize").FontSize = v; } // tar set single
							);
						defArray0[7] = DataBindingDefinition.SourceToTarget<NavigationButton, Controls.NavigationButton, string, FontFamily>(
								null, // const
								null, // const
								(o, e) => { return e.RegisterDependency<NavigationButton>(o, "FontFamily").FontFamily; }, // src get multi
								o => { return ((System.Windows.Controls.Control)o).FontFamily; }, // tar get single
								(o, e, v) => { e.RegisterBoundProperty<Controls.NavigationButton>(o, null, "FontFamily").FontFamily = v; } // tar set single
							);
						defArray0[8] = DataBindingDefinition.SourceToTarget<NavigationButton, Controls.NavigationButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontWeight>(
								null, // const
								null, // const
								(o, e) => { return e.RegisterDependency<NavigationButton>(o, "FontStyle").FontStyle; }, // src get multi
								o => { return ((System.Windows.Controls.Control)o).FontWeight; }, // tar get single
								(o, e, v) => { e.RegisterBoundProperty<Controls.NavigationButton>(o, null, "FontWeight").FontWeight = v; } // tar set single
							);
						defArray0[9] = DataBindingDefinition.SourceToTarget<NavigationButton, Controls.NavigationButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontStyle>(
								null, // const
								null, // const
								(o, e) => { return e.RegisterDependency<NavigationButton>(o, "FontStyle").FontStyle; }, // src get multi
								o => { return ((System.Windows.Controls.Control)o).FontStyle; }, // tar get single
								(o, e, v) => { e.RegisterBoundProperty<Controls.NavigationButton>(o, null, "FontStyle").FontStyle = v; } // tar set single
							);
                }
                return _navigationButtonContent;
            }
        }
    }
}
