/*
 * Drops down a delivery task type picker next to a given element, with the option to create a new
 * type. Show creates the hosting Popup on first use, stores the callback and places the popup
 * under the element. A pickup selection or a finished new-type form closes the popup and passes
 * the reference to the callback. Escape closes it without calling back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
   public partial class DeliveryTaskTypePopup : UserControl
   {
      Action<DeliveryTaskTypeRef> OnComplete;
      Popup Popup;

      public DeliveryTaskTypePopup()
      {
         InitializeComponent();
         TaskTypePickup.OnSelectionComplete += TaskTypePickup_OnSelectionComplete;
         Loaded += DeliveryTaskTypePopup_Loaded;
      }

      private void DeliveryTaskTypePopup_Loaded(object sender, RoutedEventArgs e)
      {
         // Loads the full list with an empty query and asks the pickup to focus the first result.
         TaskTypePickup.SetFocusOnFirstResultAsPossible = true;
         TaskTypePickup.Update("");
      }

      public void Show(UIElement BaseElement, Action<DeliveryTaskTypeRef> OnComplete)
      {
         if (Popup == null)
         {
            Popup = new Popup();
            Popup.Child = this;
         }
         else if (Popup.IsOpen)
         {
            return;
         }

         this.OnComplete = OnComplete;

         Desktop.SetDesktop(this, BaseElement);
         Point P = BaseElement.TransformToVisual(Application.Current.RootVisual).Transform(new Point(0, 0));
         Popup.HorizontalOffset = P.X;
         // Puts the popup at the element's bottom-left in root coordinates: an element at (40,100)
         // that is 24 high gives (40,124).
         Popup.VerticalOffset = P.Y + BaseElement.DesiredSize.Height;
         Popup.IsOpen = true;
      }

      private void AddTaskButton_Click(object sender, EventArgs e)
      {
         // The popup closes before the form opens; the callback runs only when the form completes.
         Popup.IsOpen = false;
         var NewTaskType = new DeliveryTaskType
         {
            Id = Guid.NewGuid(),
         };

         Forms.OpenForm(NewTaskType, this, () =>
         {
            if (OnComplete != null)
            {
               OnComplete((DeliveryTaskTypeRef)NewTaskType.GetRef());
            }
         });
      }

      void TaskTypePickup_OnSelectionComplete(GuidDataRef Ref)
      {
         Popup.IsOpen = false;
         if (OnComplete != null)
         {
            OnComplete((DeliveryTaskTypeRef)Ref);
         }
      }

      private void Grid_KeyDown(object sender, KeyEventArgs e)
      {
         if (e.Key == Key.Escape)
         {
            e.Handled = true;
            Popup.IsOpen = false;
         }
      }
   }
}
