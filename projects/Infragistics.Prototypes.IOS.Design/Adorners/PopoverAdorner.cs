/*
 * Scroll-bar adorner for popovers. It raises OperationBegan when the designer's focused task
 * switches to one of its own tasks, and OperationEnded when focus moves to any other task. It also
 * places the scroll bar origin at the popover's top or bottom edge, depending on the arrow
 * placement.
 */
using System;
using System.Linq;
using Infragistics.Designers.Tools;
using System.Windows.Controls.Primitives;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents;
using System.Windows.Media;
using System.Windows;

namespace Infragistics.Prototypes.IOS.Design.Adorners
{
    public class PopoverAdorner : ScrollBarAdorner
    {
        #region Events
        public event EventHandler OperationBegan;

        public event EventHandler OperationEnded;
        #endregion

        #region Constructors

        public PopoverAdorner(DesignerServices services) : base(services)
        {
            // Subscribed once at construction, so the adorner receives every focus change of the
            // main tool for as long as it lives.
            Services.MainTool.FocusedTaskChanged += FocusedTaskChanged;
        }

        #endregion

        #region Methods
        public void FocusedTaskChanged(object sender, FocusedTaskChangedEventArgs e)
        {
            // OperationEnded fires for any focus change to a task that is not one of this
            // adorner's, including a move between two unrelated tasks.
            bool selected = Tasks.Any(task => e.NewFocusedTask == task);

            if (selected)
            {
                if (OperationBegan != null)
                    OperationBegan.Invoke(this, EventArgs.Empty);
            }
            else
            {
                if (OperationEnded != null)
                    OperationEnded.Invoke(this, EventArgs.Empty);
            }
        }

        protected override Point GetScrollBarOriginFromVisual(RangeBase scrollBar)
        {
            // The scroll bar's point (0,0), mapped into the adorned visual, gives the X offset; Y
            // depends on the arrow placement.
            var transform = scrollBar.TransformToVisual(this.AdornedVisual);
            Point translate = new Point(0, 0);
            Point scrollBarOrigin = transform.Transform(new Point(0, 0));

            Infragistics.Prototypes.IOS.Model.Popover popover = this.AdornedModel as Infragistics.Prototypes.IOS.Model.Popover;
            if (popover != null)
            {
                // Top keeps Y at 0. Bottom sets Y to the visual height minus the scroll bar
                // height, so 200 and 30 give 170. Other placements, or a model that is not a
                // Popover, return (0,0).
                switch (popover.ArrowPlacement)
                {
                    case Model.PopoverArrowPlacement.Top:
                        translate = new Point(scrollBarOrigin.X, 0);
                        break;
                    case Model.PopoverArrowPlacement.Bottom:
                        translate = new Point(scrollBarOrigin.X, this.AdornedVisual.RenderSize.Height - scrollBar.RenderSize.Height);
                        break;
                }
            }
            return translate;
        }

        #endregion
    }
}
