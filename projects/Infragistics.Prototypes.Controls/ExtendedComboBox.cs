/*
 * A ComboBox with its own default style, two dependency properties with null defaults, and an
 * ItemMouseLeftButtonDown event. The event reports left-button presses on the ComboBoxItem
 * containers this control generates. A handler is added to each container when it is created and
 * is removed in ClearContainerForItemOverride.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Prototypes.Controls
{
    public class ExtendedComboBox : ComboBox
    {
        public ExtendedComboBox()
        {
            DefaultStyleKey = typeof(ExtendedComboBox);
        }


        #region UnselectedContent Property

        public static readonly DependencyProperty UnselectedContentProperty =
            DependencyProperty.Register("UnselectedContent", typeof(UIElement), typeof(ExtendedComboBox), new PropertyMetadata(null));


        public UIElement UnselectedContent
        {
            get { return (UIElement)GetValue(UnselectedContentProperty); }
            set { SetValue(UnselectedContentProperty, value); }
        }

        #endregion //UnselectedContent Property

        #region SelectedTemplate Property
        public static readonly DependencyProperty SelectedTemplateProperty =
            DependencyProperty.Register("SelectedTemplate", typeof(DataTemplate), typeof(ExtendedComboBox), new PropertyMetadata(null));

        public DataTemplate SelectedTemplate
        {
            get { return (DataTemplate)GetValue(SelectedTemplateProperty); }
            set { SetValue(SelectedTemplateProperty, value); }
        }
        #endregion //SelectedTemplate Property


        #region ItemMouseLeftButtonDown Event



        public event EventHandler<MouseButtonEventArgs> ItemMouseLeftButtonDown;

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);

            var comboBoxItem = item as ComboBoxItem;
            if (comboBoxItem != null)
            {
                // Uses the same handler method that GetContainerForItemOverride added, so this
                // call matches the earlier AddHandler.
                comboBoxItem.RemoveHandler(UIElement.MouseLeftButtonDownEvent, (MouseButtonEventHandler)MouseLeftButtonDownEventHandler);
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            var container = base.GetContainerForItemOverride();

            var comboBoxItem = container as ComboBoxItem;
            if (comboBoxItem != null)
            {
                // Passing handledEventsToo as true means the press is still reported after the
                // ComboBoxItem has already marked it handled.
                comboBoxItem.AddHandler(UIElement.MouseLeftButtonDownEvent, (MouseButtonEventHandler)MouseLeftButtonDownEventHandler, /*handledEventsToo=*/true);
            }

            return container;
        }

        private void MouseLeftButtonDownEventHandler(object sender, MouseButtonEventArgs args)
        {
            if (ItemMouseLeftButtonDown != null)
            {
                // The sender passed on is the item container that received the press, not this
                // combo box.
                ItemMouseLeftButtonDown(sender, args);
            }
        }

        #endregion //ItemMouseLeftButtonDown Event
    }
}
