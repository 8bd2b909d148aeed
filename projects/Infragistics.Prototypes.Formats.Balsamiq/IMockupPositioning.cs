using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    public interface IMockupPositioning
    {
        /// <summary>
        /// Allows the positioning controls on the canvas in the requested position.
        /// </summary>
        /// <param name="dataCollection">The children of the canvas.</param>
        /// <param name="screenSize">The size of the screen.</param>
        void AdjustControlPosition(DataCollection<Control> dataCollection, Dimensions screenSize);
    }
}
