/*
 * Adds nothing to ControlInit, so a scope bar uses the base initialization unchanged.
 */
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
namespace Infragistics.Prototypes.IOS.Design.ControlInit 
{
	public class ScopeBarInit : Infragistics.Prototypes.Documents.Views.Services.ControlInit.ControlInit
	{

	}
}
