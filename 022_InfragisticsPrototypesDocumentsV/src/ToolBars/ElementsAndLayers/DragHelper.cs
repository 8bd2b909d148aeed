/*
 * A user control that shows the state of a drag through five dependency properties: the drop
 * target's name, whether that target is valid, how many items are moving, the name of a single
 * item, and whether the move goes to a different container. The constructor makes the control its
 * own DataContext, so its markup binds straight to these properties. The converter turns the item
 * count into a Visibility, so an element shows only when several items move at once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ElementsAndLayers
{
    public partial class DragInfo : UserControl
    {
        #region DependecyProperties

        public string DropTargetName
        {
            get
            {
                return (string)GetValue(DropTargetNameProperty);
            }
            set
            {
                SetValue(DropTargetNameProperty, value);
            }
        }

        public bool ValidDropTarget
        {
            get
            {
                return (bool)GetValue(ValidDropTargetProperty);
            }
            set
            {
                SetValue(ValidDropTargetProperty, value);
            }
        }

        public int AmountOfItemsToMove
        {
            get
            {
                return (int)GetValue(AmountOfItemsToMoveProperty);
            }
            set
            {
                SetValue(AmountOfItemsToMoveProperty, value);
            }
        }

        public string SingleItemName
        {
            get
            {
                return (string)GetValue(SingleItemNameProperty);
            }
            set
            {
                SetValue(SingleItemNameProperty, value);
            }
        }

        public bool MoveToDifferentContainer
        {
            get
            {
                return (bool)GetValue(MoveToDifferentContainerProperty);
            }
            set
            {
                SetValue(MoveToDifferentContainerProperty, value);
            }
        }


        #endregion

        /// <summary>
        /// All five properties are registered with null metadata, so none has a change callback,
        /// and each starts at its type's default: null for the strings, false for the flags and 0
        /// for the count.
        /// </summary>
        public static readonly DependencyProperty DropTargetNameProperty = DependencyProperty.Register("DropTargetName", typeof(string), typeof(DragInfo), null);
        public static readonly DependencyProperty AmountOfItemsToMoveProperty = DependencyProperty.Register("AmountOfItemsToMove", typeof(int), typeof(DragInfo), null);
        public static readonly DependencyProperty SingleItemNameProperty = DependencyProperty.Register("SingleItemName", typeof(string), typeof(DragInfo), null);
        public static readonly DependencyProperty ValidDropTargetProperty = DependencyProperty.Register("ValidDropTarget", typeof(bool), typeof(DragInfo), null);
        public static readonly DependencyProperty MoveToDifferentContainerProperty = DependencyProperty.Register("MoveToDifferentContainer", typeof(bool), typeof(DragInfo), null);

        public DragInfo()
        {
            InitializeComponent();

            // This is set after InitializeComponent, and it replaces any DataContext the control
            // would inherit. Bindings in its markup then resolve against these properties instead
            // of an outer view model.
            DataContext = this;
        }
    }

    public class AmountOfItemsVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is unboxed directly, so the bound value must be a boxed int.
            int amountOfItemsToMove = (int)value;

            // For example, a count of 0 or 1 gives Collapsed, and a count of 2 gives Visible.
            return amountOfItemsToMove > 1 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter works one way only, so a two-way binding through it throws.
            throw new NotSupportedException();
        }
    }
}
