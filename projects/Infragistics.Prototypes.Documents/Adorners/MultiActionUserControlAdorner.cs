using System;
using System.ComponentModel;
using System.Windows;
using Infragistics.Prototypes.Controls.Design;
using System.Windows.Media;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// Base for adorners whose child visuals carry attached Action and Position values, so a point
    /// can be mapped to the operation of the part under it.
    /// </summary>
    public abstract class MultiActionUserControlAdorner : BaseUserControlAdorner, IMultiActionAdorner<InteractiveOperation>
    {
        #region Dependency properties

        /// <summary>
        /// Parts without a value report None, and HitTest keeps looking below them.
        /// </summary>
        public static readonly DependencyProperty ActionProperty = DependencyProperty.RegisterAttached("Action",
            typeof(InteractiveOperation), typeof(MultiActionUserControlAdorner),
            new PropertyMetadata(InteractiveOperation.None));

        /// <summary>
        /// Optional position tag of a part, returned with the hit result; null when unset.
        /// </summary>
        public static readonly DependencyProperty PositionProperty = DependencyProperty.RegisterAttached("Position",
            typeof(string), typeof(MultiActionUserControlAdorner), null);

        public static string GetPosition(DependencyObject obj)
        {
            return (string)obj.GetValue(PositionProperty);
        }

        public static void SetPosition(DependencyObject obj, string value)
        {
            obj.SetValue(PositionProperty, value);
        }

        public static InteractiveOperation GetAction(DependencyObject obj)
        {
            return (InteractiveOperation)obj.GetValue(ActionProperty);
        }

        public static void SetAction(DependencyObject obj, InteractiveOperation value)
        {
            obj.SetValue(ActionProperty, value);
        }

        #endregion Dependency properties

        #region IMultipleActionsAdorner implementation

        /// <summary>
        /// Gets the model assosiated with the adorner.
        /// </summary>
        public virtual Models.Data.DataObject TargetModel
        {
            get
            {
                return AdornedModel;
            }
        }

        /// <summary>
        /// Hit tests the elements of the adorner below the given position and returns the action mapped on them.
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public AdornerHitInfo<InteractiveOperation> HitTest(Point position)
        {
            // hit test each visual element we put action mapping on below the pointer and get the desired action
            // if not found, return none

            var action = InteractiveOperation.None;
            string position1 = null;

            DependencyObject visual = null;
            foreach (UIElement element in VisualTreeHelper.FindElementsInHostCoordinates(position, this))
            {
                // Reaching the adorner root means no part with an action was found before it; the
                // result is None with a null visual and an empty position, dropping what earlier
                // elements set.
                if (element == this) // action found was from the visual root - get out to prevent too much hitting go on
                {
                    return new AdornerHitInfo<InteractiveOperation>(InteractiveOperation.None, null, string.Empty);
                }
                action = GetAction(element);
                position1 = GetPosition(element);
                visual = element;
                // The first element with an action wins. If none has one, the last visited element
                // and its position come back with None.
                if (action != InteractiveOperation.None)
                {
                    break;
                }
            }

            return new AdornerHitInfo<InteractiveOperation>(action, visual, position1);
        }

        #endregion IMultipleActionsAdorner implementation

        #region Constructors
        /// <summary>
        /// scaleIfZoomChanges is passed to the base unchanged and defaults to false.
        /// </summary>
        protected MultiActionUserControlAdorner(IReusableAdornerProvider adornerProvider, bool scaleIfZoomChanges = false)
            : base(adornerProvider, scaleIfZoomChanges)
        {
        }

        protected MultiActionUserControlAdorner(DesignerServices services, bool scaleIfZoomChanges = false)
            : base(services, scaleIfZoomChanges)
        {
        }
        #endregion Constructors
    }
}
