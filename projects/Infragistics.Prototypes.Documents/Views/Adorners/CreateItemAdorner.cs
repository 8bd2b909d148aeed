/*
 * Shows arrow handles beside a cell for creating a copied item to the right of or below it. The
 * template supplies two arrow elements, and each is bound to a CreateItemTask action.
 * UpdateVisualState shows or hides each arrow from the insert directions reported by the cell
 * manager, then places it relative to the cell bounds.
 */
using Infragistics.Prototypes.Documents.Views.Adorners;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Tasks;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public class CreateItemAdorner : CellMultiActionAdorner<CreateItemTask.Action>
    {
        public CreateItemAdorner(DesignerServices services)
            : base(services)
        {
            // Registers CreateItemTask as the task this adorner's actions drive.
            AddTask(typeof(CreateItemTask));
            SetZIndex(AdornerIndex.Actions);
        }

        internal FrameworkElement RightArrow { get; set; }

        internal FrameworkElement DownArrow { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Template parts are looked up by name and tied to the copy actions once the template
            // has been applied; UpdateVisualState uses them.
            RightArrow = (FrameworkElement)GetTemplateChild("RightArrow");
            SetAction(RightArrow, CreateItemTask.Action.CopyRight);
            DownArrow = (FrameworkElement)GetTemplateChild("DownArrow");
            SetAction(DownArrow, CreateItemTask.Action.CopyDown);
        }

        protected override void UpdateVisualState(Rect cellBounds)
        {
            CellDirections cellDirections = Services.ControlDesignServices.CellManager.GetInsertDirections();

            // Right or Back insert directions both show the right arrow.
            if (cellDirections.HasFlag(CellDirections.Right) || cellDirections.HasFlag(CellDirections.Back))
            {
                RightArrow.Visibility = Visibility.Visible;
                // Places the right arrow 4 units past the cell's right edge, with its top at half
                // the cell height plus half the arrow height. For example, a 100×40 cell and a
                // 16-high arrow give left 104 and top 28.
                Canvas.SetLeft(RightArrow, cellBounds.Width + 4);
                Canvas.SetTop(RightArrow, cellBounds.Height/2 + RightArrow.Height/2);
            }
            else
            {
                RightArrow.Visibility = Visibility.Collapsed;
            }

            if (cellDirections.HasFlag(CellDirections.Down) || cellDirections.HasFlag(CellDirections.Forward))
            {
                DownArrow.Visibility = Visibility.Visible;
                // Places the down arrow so its right edge is 4 units inside the cell's right edge,
                // 4 units below the cell. For example, a cell 100 wide and 40 high with a 16-wide
                // arrow gives left 80 and top 44.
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
