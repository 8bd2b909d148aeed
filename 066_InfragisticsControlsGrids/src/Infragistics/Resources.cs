/*
 * Exposes a single lookup that passes a resource name straight through to `SR.GetString` and
 * returns its text.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Infragistics
{
    internal static class Resources
    {
        public static string GetString(string resourceName)
        {
            return global::SR.GetString(resourceName);
        }
    }
}
