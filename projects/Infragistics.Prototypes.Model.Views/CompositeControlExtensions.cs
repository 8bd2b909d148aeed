/*
 * Lets a composite's parts read and write their CompositeControl X, Y and key as instance calls;
 * each method only forwards to the matching CompositeControl static accessor.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views
{
    /// <summary>
    /// The <see cref="CompositeControl"/> extension properties of a composite's parts, as methods on the parts.
    /// </summary>
    public static class CompositeControlExtensions
    {
        public static void SetX(this DataObject obj, int value)
        {
            CompositeControl.SetX(obj, value);
        }

        public static void SetY(this DataObject obj, int value)
        {
            CompositeControl.SetY(obj, value);
        }

        public static string GetKey(this DataObject obj)
        {
            return CompositeControl.GetKey(obj);
        }

        public static void SetKey(this DataObject obj, string value)
        {
            CompositeControl.SetKey(obj, value);
        }

        public static string GetKey(this ICompositeControlPart part)
        {
            // The part must also be a DataObject; otherwise this cast throws InvalidCastException
            // before CompositeControl is reached.
            return CompositeControl.GetKey((DataObject)part);
        }
    }
}
