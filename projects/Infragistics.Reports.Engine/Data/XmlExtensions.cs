using System.Xml.Linq;

namespace Infragistics.Reports.Engine.Data
{
    /// <summary>
    /// Provides extension methods for xml manipulation.
    /// </summary>
    internal static class XmlExtensions
    {
        /// <summary>
        /// Returns the new child, not the parent, so calls can be chained down the tree.
        /// </summary>
        internal static XElement AddElement(this XElement parent, string elementTag)
        {
            var elem = new XElement(elementTag);
            parent.Add(elem);
            return elem;
        }
    }
}
