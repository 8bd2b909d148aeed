/*
 * Returns a ScreenpartContentNameViewModel bound to the given element in place of the base naming
 * view model.
 */
using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services.ControlInit
{
    public class ScreenpartInstanceInit : ControlInit
    {
        public override ControlNameViewModel GetControlNameViewModel(ViewElement model)
        {
            return new ScreenpartContentNameViewModel { Control = model };
        }
    }
}
