/*
 * Connector reported as shared that also exposes pointer offsets derived from its extent, and
 * re-raises change notifications for both whenever the base update runs.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public class SharedConnector : Connector
    {
        public override bool IsShared
        {
            get
            {
                return true;
            }
        }

        public int ConnectorPointerTop
        {
            get
            {
                int width = this.EndY - this.Y;
                // Example: Y 10, EndY 50 and a pointer width of 10 give 40 - 5 = 35.
                return width - Flow.SharedConnectorPointerWidth / 2;
            }
        }

        public int ConnectorPointerLeft
        {
            get
            {
                int width = this.EndX - this.X;

                // When EndX does not exceed X, the offset is one pointer width instead of a
                // negative value.
                if (width <= 0)
                {
                    return Flow.SharedConnectorPointerWidth;
                }
                return width - Flow.SharedConnectorPointerWidth;
            }
        }

        internal override void Update()
        {
            base.Update();
            RaisePropertyChanged("ConnectorPointerTop", "ConnectorPointerLeft");
        }
    }
}
