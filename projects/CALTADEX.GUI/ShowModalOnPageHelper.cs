/*
 * Overlays a modal page on a page whose content is a Grid and stores the modal in the ModalPage
 * attached property. The callback handed to AcceptPage.Set removes the modal from the grid, clears
 * the property and then calls OnCompleted if one was given.
 */
using System.Windows;
using System.Windows.Controls;
using System;
namespace CALTADEX.GUI
{
    public static class ShowModalOnPageHelper
    {
        public static readonly DependencyProperty ModalPage = DependencyProperty.RegisterAttached("ModalPage", typeof (Page), typeof (Page), new PropertyMetadata(null));

        public static void ShowModalOnPage(this Page P, Page Modal, Action OnCompleted)
        {
            P.SetValue(ModalPage, Modal);
            AcceptPage.Set(Modal, () =>
                {
                    var owner = (Grid)P.Content;
                    // Removes the modal this callback was installed for, and clears the stored
                    // value only if it still refers to that modal.
                    owner.Children.Remove(Modal);
                    if (P.GetValue(ModalPage) == Modal) P.SetValue(ModalPage, null);
                    if (OnCompleted != null) OnCompleted();
                });
            var parent = (Grid)P.Content;
            parent.Children.Add(Modal);
            // Spanning every row and column makes the modal cover the whole grid.
            Grid.SetRowSpan(Modal, Math.Max(1, parent.RowDefinitions.Count));
            Grid.SetColumnSpan(Modal, Math.Max(1, parent.ColumnDefinitions.Count));
        }
    }
}
