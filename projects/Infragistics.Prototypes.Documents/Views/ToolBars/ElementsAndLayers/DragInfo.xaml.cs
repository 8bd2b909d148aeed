/*
 * Holds the state shown while items are dragged: the drop target name, how many items move, the
 * name of a single item, whether the target accepts the drop and whether the move changes
 * container. Each value is a dependency property registered without metadata, so setting one runs
 * no callback and only refreshes whatever is bound to it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ElementsAndLayers
{
    public partial class DragInfo : UserControl
    {
        public DragInfo()
        {
            InitializeComponent();
            // The control is its own binding source, so its markup can bind straight to these
            // properties; a DataContext assigned to this element later would replace it.
            this.DataContext = this;
        }

        #region DropTargetName

        /// <summary>
        /// With no metadata the default is null until a target name is set.
        /// </summary>
        public static readonly DependencyProperty DropTargetNameProperty = DependencyProperty.Register("DropTargetName", typeof(string), typeof(DragInfo), null);

        public string DropTargetName
        {
            get { return (string)GetValue(DropTargetNameProperty); }
            set { SetValue(DropTargetNameProperty, value); }
        }


        #endregion // DropTargetName

        #region AmountOfItemsToMove

        /// <summary>
        /// Null metadata leaves the int default in place, so the count starts at 0.
        /// </summary>
        public static readonly DependencyProperty AmountOfItemsToMoveProperty = DependencyProperty.Register("AmountOfItemsToMove", typeof(int), typeof(DragInfo), null);

        public int AmountOfItemsToMove
        {
            get { return (int)GetValue(AmountOfItemsToMoveProperty); }
            set { SetValue(AmountOfItemsToMoveProperty, value); }
        }


        #endregion // AmountOfItemsToMove

        #region SingleItemName

        public static readonly DependencyProperty SingleItemNameProperty = DependencyProperty.Register("SingleItemName", typeof(string), typeof(DragInfo), null);

        public string SingleItemName
        {
            get { return (string)GetValue(SingleItemNameProperty); }
            set { SetValue(SingleItemNameProperty, value); }
        }


        #endregion // SingleItemName

        #region ValidDropTarget

        /// <summary>
        /// Defaults to false, so the target reads as invalid until this is set.
        /// </summary>
        public static readonly DependencyProperty ValidDropTargetProperty = DependencyProperty.Register("ValidDropTarget", typeof(bool), typeof(DragInfo), null);

        public bool ValidDropTarget
        {
            get { return (bool)GetValue(ValidDropTargetProperty); }
            set { SetValue(ValidDropTargetProperty, value); }
        }


        #endregion // ValidDropTarget

        #region MoveToDifferentContainer

        /// <summary>
        /// Also defaults to false until set.
        /// </summary>
        public static readonly DependencyProperty MoveToDifferentContainerProperty = DependencyProperty.Register("MoveToDifferentContainer", typeof(bool), typeof(DragInfo), null);

        public bool MoveToDifferentContainer
        {
            get { return (bool)GetValue(MoveToDifferentContainerProperty); }
            set { SetValue(MoveToDifferentContainerProperty, value); }
        }


        #endregion // MoveToDifferentContainer
    }
}
