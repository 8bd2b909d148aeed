namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Acts the same as a standard state connector but enforces the arrow visibility to be
    /// at the front of any layering.
    /// </summary>
    public class BasedOnConnector : Connector
    {
        /// <summary>
        /// Gets the layer index.
        /// </summary>
        public override int ZIndex
        {
            // A fixed layer of 10 keeps it above all other connectors, which use layers 0 or 1,
            // even when they are highlighted.
            get { return 10; }
        }
    }
}
