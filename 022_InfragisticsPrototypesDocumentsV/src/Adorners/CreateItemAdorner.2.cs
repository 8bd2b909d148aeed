/*
 * Shows two arrow handles beside a cell, one to its right and one below it. Each arrow is tagged
 * with a CreateItemTask action: copy right for the right arrow and copy down for the other. The
 * arrows are shown or hidden according to the insert directions that the cell manager reports.
 * OnApplyTemplate fetches both arrows from the template and binds their actions, and
 * UpdateVisualState then places them relative to the cell bounds. UpdateVisualState uses both
 * arrow properties directly, so it relies on the template having been applied first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Documents.Views.Tasks;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Designers;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public class CreateItemAdorner : CellMultiActionAdorner<CreateItemTask.Action>
    {
        public CreateItemAdorner(DesignerServices services)
            : base(services)
        {
            AddTask(typeof(Tasks.CreateItemTask));
            SetZIndex(AdornerIndex.TemplateColumnDelimiters);
        }

        internal FrameworkElement RightArrow { get; set; }

        internal FrameworkElement DownArrow { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            RightArrow = (FrameworkElement)GetTemplateChild("RightArrow");
            SetAction(RightArrow, CreateItemTask.Action.CopyRight);

            DownArrow = (FrameworkElement)GetTemplateChild("DownArrow");
            SetAction(DownArrow, CreateItemTask.Action.CopyDown);
        }

        protected override void UpdateVisualState(Rect cellBounds)
        {
            var directions = Services.ControlDesignServices.CellManager.GetInsertDirections();

            // Either the Right or the RightDown flag is enough to show the right arrow. It sits 4
            // units past the cell's right edge, with its top at half the cell height plus half the
            // arrow height: a cell 40 high and an arrow 10 high give a top of 25.
            if (directions.HasFlag(CellDirections.Right) || directions.HasFlag(CellDirections.RightDown))
            {
                RightArrow.Visibility = Visibility.Visible;
                Canvas.SetLeft(RightArrow, cellBounds.Width + 4);
                Canvas.SetTop(RightArrow, (cellBounds.Height / 2) + (RightArrow.Height / 2));
            }
            else
            {
                RightArrow.Visibility = Visibility.Collapsed;
            }

            if (directions.HasFlag(CellDirections.Down) || directions.HasFlag(CellDirections.DownRight))
            {
                DownArrow.Visibility = Visibility.Visible;
                // The down arrow is right-aligned 4 units inside the cell's right edge and sits 4
                // units below its bottom: a cell 100 wide and an arrow 10 wide give a left of 86.
                Canvas.SetLeft(DownArrow, cellBounds.Width - DownArrow.Width - 4);
                Canvas.SetTop(DownArrow, cellBounds.Height + 4);
            }
            else
            {
                DownArrow.Visibility = Visibility.Collapsed;
            }
        }
    }
}
