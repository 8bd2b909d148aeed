/*
 * Provides save and cancel buttons for a form edited in place on a page, acting on the nearest
 * enclosing Page. Saving first ends any StringLink still in edit mode, then validates the page and
 * counts errors on a later dispatcher pass. With no errors, it stores the DataRef's object and, on
 * success, marks the reference as no longer new or changed around accepting the page. Cancelling
 * reverts the reference's data before cancelling the page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Controls.Grids;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    public partial class InplaceFormMenu : UserControl
    {
        public InplaceFormMenu()
        {
            InitializeComponent();
        }

        private void SaveButton_Click_1(object sender, EventArgs e)
        {
            var CurrentPage = this.FindParentOfType<Page>();
            CurrentPage.Focus();
            // Edits still open in StringLink controls are ended first, so their values are
            // included in validation and in the saved object.
            var ValidationRefs = CurrentPage.AllChildren<StringLink>();
            foreach(var ValidationRef in ValidationRefs)
                if (ValidationRef.IsEditing)
                {
                    ValidationRef.EndEdit();                    
                }
            DependencyObjectHelper.ValidateAll(CurrentPage);
            // As in the form menu, errors are counted on a later dispatcher pass so the summaries
            // reflect the ValidateAll call.
            Dispatcher.BeginInvoke(delegate
            {
                var Summaries = CurrentPage.AllChildren<ValidationSummary>();
                var ErrorsCount = 0;
                foreach (var Summary in Summaries)
                    ErrorsCount += Summary.Errors.Count;
                if (ErrorsCount > 0)
                {
                    return;
                }
                SavePage.Do(CurrentPage);
                var Ref = CurrentPage.DataContext as DataRef;
                if(Ref != null)
                    StorageCache.Current.Save(Ref.Object, delegate(Exception Exception)
                        {
                            Dispatcher.BeginInvoke(delegate
                                {
                                    if (Exception == null)
                                    {
                                        // IsNew is cleared before AcceptPage, so accept handling
                                        // already sees the record as stored. IsChanged is cleared
                                        // afterwards, so changes raised while accepting do not
                                        // leave the reference marked as changed.
                                        Ref.IsNew = false;
                                        AcceptPage.Do(CurrentPage);
                                        Ref.IsChanged = false;
                                    }
                                    else
                                        Desktop.ShowException(this, Exception, delegate
                                            {
                                            });
                                });
                        });
            });
        }    

        private void CancelButton_Click_1(object sender, EventArgs e)
        {
            var Page = this.FindParentOfType<Page>();
            // Unlike save, cancel expects the page's DataContext to be a DataRef and uses it
            // without a null check.
            var Ref = Page.DataContext as DataRef;
            Ref.CancelData();
            CancelPage.Do(Page);
        }
    }
}
