using System.Windows;
using Infragistics.Prototypes.Model.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Services.Blocks;
using Infragistics.Prototypes.Model.Services.Interactions;
using Infragistics.Prototypes.Model.Services.Triggers;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Types;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.VirtualMachine;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Access;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Documents.Views.Services;
using System.Windows.Controls;
using Infragistics.Prototypes.Model.Views.Selection;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Converters.Color;
using Infragistics.Prototypes.Model.Primitives.Quantities;

namespace Infragistics.Prototypes.IOS.Design.ControlInitializing
{
	/// <summary>
	/// Adds nothing to the base initializing actions, so scope bars get the base behaviour.
	/// </summary>
	public class ScopeBarInitializingActions : ControlInitializingActions
	{
		public ScopeBarInitializingActions()
		{
		}
    }
}
