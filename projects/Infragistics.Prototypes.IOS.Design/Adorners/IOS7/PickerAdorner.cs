/*
 * Adorns a picker control in the designer with an editable list box whose items are bound to the
 * adorned model's Items collection. Clicking an item starts designing the control at the click
 * point. If that control is already the one being designed, the click only moves the design
 * position there. Double-clicking on text forces edit mode. EnableAdorner and DisableAdorner
 * switch whether the list box receives mouse input.
 */
using System.Windows;
using System.Windows.Input;
using Infragistics.Designers.Features;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design.Adorners.IOS7
{
    public class PickerAdorner : PickerAdornerBase
    {
        #region Fields
        /// <summary>
        /// Set as the base ContentControl's content; it supplies the EditingListBox.
        /// </summary>
        private readonly PickerAdornerContent _pickerAdornerContent;

        private readonly ViewDesignerServices _services;
        #endregion

        #region Constructors

        public PickerAdorner(ViewDesignerServices services)
            : base(services)
        {
            _pickerAdornerContent = new PickerAdornerContent();
            ContentControl.Content = _pickerAdornerContent;

            _services = services;

            // The handlers are attached once here, not in Configure, so configuring the adorner
            // again for another model adds no duplicate handlers.
            EditingListBox.ItemDoubleClick += ItemDoubleClick;
            EditingListBox.ItemMouseLeftButtonDown += ItemMouseLeftButtonDown;
        }

        #endregion
       
        #region Properties

        public ExtendedListBox EditingListBox
        {
            get { return _pickerAdornerContent.EditingListBox; }
        }

        #endregion

        #region Methods

        public override void EnableAdorner()
        {
            base.EnableAdorner();

            // Hit testing is on only while the adorner is enabled; a disabled adorner's list box
            // lets clicks pass through to what lies beneath.
            EditingListBox.IsHitTestVisible = true;
        }

        public override void DisableAdorner()
        {
            base.DisableAdorner();

            EditingListBox.IsHitTestVisible = false;
        }

        public override void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);

            // Binds ItemsSource to the model's Items property through the registered property
            // name, so the list follows the model's items. Each Configure call replaces the
            // previous binding.
            _pickerAdornerContent.EditingListBox.SetBinding(ExtendedListBox.ItemsSourceProperty, new System.Windows.Data.Binding
                                                           {
                                                               Source = AdornedModel,
                                                               Path = new System.Windows.PropertyPath(Infragistics.Prototypes.Model.Views.Controls.ItemsControl<Model.PickerItem, Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>.ItemsProperty.Name)
                                                           });
        }

        private void ItemMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseEventArgs)
        {
            // If no cell manager exists, or it has another control selected, the adorned model is
            // selected on its own and designing starts at the click point in root-visual
            // coordinates. Otherwise the designer only moves to that point.
            if (_services.ControlDesignServices.CellManager == null ||
                           _services.ControlDesignServices.CellManager.GetSelectedControl() != AdornedModel)
            {
                _services.SelectionServices.SelectOnly(AdornedModel);
                _services.ControlDesignServices.StartDesigningControlInPosition(AdornedModel,
                                                                                mouseEventArgs.GetPosition(
                                                                                    Application.Current.RootVisual));
            }
            else
            {
                _services.ControlDesignServices.MoveTo(mouseEventArgs.GetPosition(Application.Current.RootVisual));
            }
        }

        private void ItemDoubleClick(object sender, MouseButtonEventArgs mouseEventArgs)
        {
            System.Windows.Controls.Control control = sender as System.Windows.Controls.Control;
            // Hit-tests every element under the pointer within the clicked item; GetPosition(null)
            // gives the host-relative point that FindElementsInHostCoordinates expects.
            var targets = System.Windows.Media.VisualTreeHelper.FindElementsInHostCoordinates(mouseEventArgs.GetPosition(null), control);

            foreach (var target in targets)
            {
                // Only a double-click that lands on a TextBlock forces editing. The event is then
                // marked handled so it goes no further; other hits are ignored.
                if (target is System.Windows.Controls.TextBlock)
                {
                    _services.ControlDesignServices.ForceEdit();
                    mouseEventArgs.Handled = true;
                    return;
                }
            }
        }
        #endregion
    }
}
