using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Designers.Features;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// A base class used for adorners with actions.
    /// </summary>
    /// <typeparam name="T">The type of the actions.</typeparam>
    public abstract class MultiActionAdorner<T> : BaseControlAdorner, IMultiActionAdorner<T>
    {
        /// <summary>
        /// Because this is static inside a generic class, each closed T registers its own "Action"
        /// property, so actions set by one T are invisible to another.
        /// </summary>
        private static readonly DependencyProperty _ActionProperty = 
            DependencyProperty.RegisterAttached("Action", typeof(T), typeof(MultiActionAdorner<T>), new PropertyMetadata(default(T)));
        private static readonly DependencyProperty _PositionProperty =
            DependencyProperty.RegisterAttached("Position", typeof(string), typeof(MultiActionAdorner<T>), null);

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiActionAdorner&lt;T&gt;"/> type.
        /// </summary>
        protected MultiActionAdorner()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiActionAdorner&lt;T&gt;"/> type.
        /// </summary>
        /// <param name="adornerProvider">The adorner provider that instantiated the adorner.</param>
        /// <param name="scaleIfZoomChanges">Whether the adorner should be scaled when the zoom changes. Default to <see langword="false"/>.</param>
        protected MultiActionAdorner(IReusableAdornerProvider adornerProvider, bool scaleIfZoomChanges = false) : base(adornerProvider, scaleIfZoomChanges)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiActionAdorner&lt;T&gt;"/> type.
        /// </summary>
        /// <param name="services">The designer services.</param>
        /// <param name="scaleIfZoomChanges">Whether the adorner should be scaled when the zoom changes. Default to <see langword="false"/>.</param>
        protected MultiActionAdorner(DesignerServices services, bool scaleIfZoomChanges = false) : base(services, scaleIfZoomChanges)
        {
        }
        /// <summary>
        /// The model that should be modified with the adorner's actions.
        /// </summary>
        public virtual DataObject TargetModel
        {
            get { return AdornedModel; }

        }

        /// <summary>
        /// Getter for the position property.
        /// </summary>
        /// <param name="obj">the element which has the property</param>
        /// <returns>the position</returns>
        public static string GetPosition(DependencyObject obj)
        {
            return (string)obj.GetValue(_PositionProperty);
        }

        /// <summary>
        /// Getter for the action property.
        /// </summary>
        /// <param name="obj">the element which has the property</param>
        /// <returns>the action</returns>
        public static T GetAction(DependencyObject obj)
        {
            return (T)obj.GetValue(_ActionProperty);
        }

        /// <summary>
        /// Performs a hit test on the adorner to determine on which action the user is hitting.
        /// </summary>
        /// <param name="position">The position at which the user is hitting</param>
        /// <returns>The hit info</returns>
        public AdornerHitInfo<T> HitTest(Point position)
        {
            T action = default(T);
            string positionString = null;
            DependencyObject hitObject = null;

            // Hits arrive topmost first. An element without a local action still records its
            // position and object, and the search goes on to the elements below it.
            foreach (UIElement element in VisualTreeHelper.FindElementsInHostCoordinates(position, this))
            {
                if (element == this)
                    return new AdornerHitInfo<T>(default(T), null, string.Empty);
                
                action = GetAction(element);
                positionString = GetPosition(element);
                hitObject = element;

                // ReadLocalValue tells an explicitly set action apart from the default, which
                // matters when default(T) is itself a valid action.
                if (element.ReadLocalValue(_ActionProperty) != DependencyProperty.UnsetValue)
                    break;
            }

            // When the loop ends without finding a local action, the last element scanned is
            // returned with the default action.
            return new AdornerHitInfo<T>(action, hitObject, positionString);
        }

        /// <summary>
        /// Setter for the position property.
        /// </summary>
        /// <param name="obj">the element which has the property</param>
        /// <param name="value">the value</param>
        protected static void SetPosition(DependencyObject obj, string value)
        {
            obj.SetValue(_PositionProperty, value);
        }

        /// <summary>
        /// Setter for the action property.
        /// </summary>
        /// <param name="obj">the element which has the property</param>
        /// <param name="value">the value</param>
        protected static void SetAction(DependencyObject obj, T value)
        {
            obj.SetValue(_ActionProperty, value);
        }
    }
}
