/*
 * Declares one operation: given a source control as an XElement, the DataObject it is being
 * converted into and fallback bounds, it returns the Bounds that converted model should use.
 */
using System.Xml.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    public interface IBoundAdjustmentPolicy
    {
        /// <summary>
        /// Converts to balsamiq input(<see cref="XElement"/>) to target's model(<see cref="DataObject"/>).
        /// </summary>
        /// <param name="control">The input balsamiq control.</param>
        /// <param name="targetControl">The target control.</param>
        /// <param name="defaultBounds">The default bounds.</param>
        /// <returns></returns>
        Bounds ToModelsBounds(XElement control, DataObject targetControl, Bounds defaultBounds);
    }
}
