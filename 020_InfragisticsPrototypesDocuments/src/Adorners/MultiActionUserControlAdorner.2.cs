/*
 * Tags parts of a user-control adorner with an attached interactive operation and an attached
 * position string, then hit-tests a point to report which tagged part lies under it. Templates or
 * subclasses set Action and Position on their child elements. HitTest reads those values back from
 * the elements found at the host point. TargetModel exposes the adorned model unless a subclass
 * overrides it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents.Adorners
{
    public abstract class MultiActionUserControlAdorner : BaseUserControlAdorner, IMultiActionAdorner<InteractiveOperation>
    {
        /// <summary>
        /// Defaults to None, so HitTest passes over any element that was never tagged and keeps
        /// looking.
        /// </summary>
        public static readonly DependencyProperty ActionProperty = DependencyProperty.RegisterAttached("Action", typeof(InteractiveOperation), typeof(MultiActionUserControlAdorner),
            new PropertyMetadata(InteractiveOperation.None));

        /// <summary>
        /// Registered with no metadata, so an untagged element reports a null position.
        /// </summary>
        public static readonly DependencyProperty PositionProperty = DependencyProperty.RegisterAttached("Position", typeof(string), typeof(MultiActionUserControlAdorner), null);

        protected MultiActionUserControlAdorner(IReusableAdornerProvider adornerProvider, bool scaleIfZoomChanges = false)
            : base(adornerProvider, scaleIfZoomChanges)
        {

        }

        protected MultiActionUserControlAdorner(DesignerServices services, bool scaleIfZoomChanges = false)
            : base(services, scaleIfZoomChanges)
        {

        }
        public virtual DataObject TargetModel
        {
            get
            {
                return AdornedModel;
            }
        }

        #region Position

        public static string GetPosition(DependencyObject obj)
        {
            return (string)obj.GetValue(PositionProperty);
        }

        public static void SetPosition(DependencyObject obj, string value)
        {
            obj.SetValue(PositionProperty, value);
        }

        #endregion



        #region IMultiActionAdorner Members

        public static InteractiveOperation GetAction(DependencyObject obj)
        {
            return (InteractiveOperation)obj.GetValue(ActionProperty);
        }

        public static void SetAction(DependencyObject obj, InteractiveOperation value)
        {
            obj.SetValue(ActionProperty, value);
        }


        /// <summary>
        /// Walks the elements at the host point in the order FindElementsInHostCoordinates returns
        /// them. Reaching the adorner itself before any tagged element yields None, a null element
        /// and an empty position. Otherwise the first element whose Action is not None wins. If no
        /// element is tagged, the last element visited is returned with None and its position. If
        /// no element is found at all, the result is None with a null element and a null position.
        /// </summary>
        public AdornerHitInfo<InteractiveOperation> HitTest(Point position)
        {
            InteractiveOperation operation = InteractiveOperation.None;
            string positionValue = null;
            DependencyObject element = null;

            foreach (var hitTestResult in VisualTreeHelper.FindElementsInHostCoordinates(position, this))
            {
                if (hitTestResult == this)
                {
                    return new AdornerHitInfo<InteractiveOperation>(InteractiveOperation.None,
                        null, string.Empty);
                }
                operation = GetAction(hitTestResult);
                positionValue = GetPosition(hitTestResult);
                element = hitTestResult;

                if (operation != InteractiveOperation.None)
                {
                    break;
                }
            }

            return new AdornerHitInfo<InteractiveOperation>(operation, element, positionValue);
        }

        #endregion
    }
}
