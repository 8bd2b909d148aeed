/*
 * Supplies the control-name view model that the designer uses for container list items, returning
 * a ContainerListItemNameViewModel in place of whatever the base initializing actions would give.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Converters;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;
using Infragistics.Prototypes.IOS.Design.Services;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

using Infragistics.Prototypes.Model.Views.Controls.Shapes;

using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Services;
using System.Windows;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Controls.Converters;
using Colors = System.Windows.Media.Colors;
using DoubleCollection = System.Windows.Media.DoubleCollection;
using Path = System.Windows.Shapes.Path;
using Rect = System.Windows.Rect;

namespace Infragistics.Prototypes.IOS.Design.ControlInitializing
{
    /// <summary>
    /// Implements the IOS functionality behind the logic of <see cref="ContainerListItem"/>
    /// </summary>
    public class ContainerListItemInitializingActions : ControlInitializingActions
    {
        public override ControlNameViewModel GetControlNameViewModel(Control model)
        {
            // A new view model is built on each call and tied to the given control through its
            // Control property; no instance is cached or shared, and a null model is passed
            // through as it stands.
            return new ContainerListItemNameViewModel
                   {
                       Control = model
                   };
        }
    }
}
