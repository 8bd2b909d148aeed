/*
 * Extends ComboBox with ItemMouseLeftButtonDown, which is raised when the left mouse button goes
 * down on a generated item container and has that container as sender. GetContainerForItemOverride
 * attaches the handler to each new ComboBoxItem, and ClearContainerForItemOverride detaches it.
 * SelectedTemplate and UnselectedContent are stored as dependency properties but are not read in
 * this class.
 */
#pragma warning disable 1591

namespace Infragistics.Prototypes.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    [TemplatePart(Name = "ContentPresenter", Type = typeof(ContentPresenter))]
    [TemplatePart(Name = "DropDownToggle", Type = typeof(ComboBoxItem))]
    public class ExtendedComboBox : ComboBox
    {
        #region Dependency Properties
        public static readonly DependencyProperty UnselectedContentProperty = DependencyProperty.Register("UnselectedContent", typeof(UIElement), typeof(ExtendedComboBox), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedTemplateProperty = DependencyProperty.Register("SelectedTemplate", typeof(DataTemplate), typeof(ExtendedComboBox), new PropertyMetadata(null));
        #endregion

        #region Events
        #region ItemMouseLeftButtonDown Public Event

        public event EventHandler<MouseButtonEventArgs> ItemMouseLeftButtonDown;

        #endregion //ItemMouseLeftButtonDown
        #endregion

        public ExtendedComboBox()
            : base()
        {
            this.DefaultStyleKey = typeof(ExtendedComboBox);
        }

        #region Public Properties

        public DataTemplate SelectedTemplate
        {
            get { return (DataTemplate)this.GetValue(SelectedTemplateProperty); }
            set { this.SetValue(SelectedTemplateProperty, value); }
        }

        public UIElement UnselectedContent
        {
            get { return (UIElement)this.GetValue(UnselectedContentProperty); }
            set { this.SetValue(UnselectedContentProperty, value); }
        }
        #endregion

        #region Methods
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);

            // The handler is removed only when item, the data object, is itself a ComboBoxItem.
            ComboBoxItem cbi = item as ComboBoxItem;
            if (cbi != null)
            {
                cbi.RemoveHandler(UIElement.MouseLeftButtonDownEvent, (MouseButtonEventHandler)this.MouseLeftButtonDownEventHandler);
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            DependencyObject result = base.GetContainerForItemOverride();

            ComboBoxItem cbi = result as ComboBoxItem;
            if (cbi != null)
            {
                // Passing true for handledEventsToo makes the handler run even when a handler on
                // the item has already marked the press handled.
                cbi.AddHandler(UIElement.MouseLeftButtonDownEvent, (MouseButtonEventHandler)this.MouseLeftButtonDownEventHandler, true);
            }

            return result;
        }

        private void MouseLeftButtonDownEventHandler(object sender, MouseButtonEventArgs args)
        {
            // Copying the event to a local means an unsubscribe between the null check and the
            // call cannot leave a null delegate to invoke.
            EventHandler<MouseButtonEventArgs> handler = this.ItemMouseLeftButtonDown;
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        #endregion
    }
}

#pragma warning restore 1591
