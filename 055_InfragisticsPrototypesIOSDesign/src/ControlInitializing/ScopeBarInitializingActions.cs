/*
 * Initialization actions for the scope bar. The class declares only an empty constructor and no
 * overrides, so every call goes to the ControlInitializingActions base class.
 */
using System.Windows;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Documents.Views.Services;
using System.Windows.Controls;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.IOS.Design.ControlInitializing
{
	public class ScopeBarInitializingActions : ControlInitializingActions
	{
		/// <summary>
		/// An empty parameterless constructor, so creating this object runs only the base
		/// constructor.
		/// </summary>
		public ScopeBarInitializingActions()
		{
		}
    }
}
