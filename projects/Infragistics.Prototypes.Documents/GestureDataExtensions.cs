using Infragistics.Designers.Features;
using Infragistics.Designers.Input;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>
    /// The adorner a gesture hit, as the designers' tasks and policies ask for it.
    /// </summary>
    public static class GestureDataExtensions
    {
        public static IAdorner GetHitAdorner(this GestureData gesture)
        {
            return gesture.Adorner;
        }

        /// <summary>The hit adorner when it is a <typeparamref name="T"/>; otherwise null.</summary>
        public static T GetHitAdorner<T>(this GestureData gesture) where T : class
        {
            return gesture.Adorner as T;
        }
    }
}
