namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public class SwitchToStateViewModel : StateBoundViewModel
    {
        /// <summary>
        /// Always true for this type, whatever the base returns.
        /// </summary>
        public override bool IsSwitchTo
        {
            get
            {
                return true;
            }
        }
    }
}
