/*
 * Provides the save and close toolbar that sits inside a form page. Both buttons act on the
 * nearest enclosing Page rather than on the toolbar itself. Saving validates the page, counts the
 * errors on a later dispatcher pass, then stores the page's data object and accepts the page once
 * storage reports success. Closing cancels the page and then removes it from the desktop.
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
    public partial class FormMenu : UserControl
    {
        public FormMenu()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Exposes the inner content control, so the page's own buttons or fields can be placed
        /// inside the menu.
        /// </summary>
        public object MenuContent
        {
            get { return FormMenuContentControl.Content; }
            set { FormMenuContentControl.Content = value; }
        }
        void SaveButton_Click(object sender, EventArgs e)
        {
            var CurrentPage = this.FindParentOfType<Page>();
            // Focusing the page moves focus off any editor, so values bound on lost focus are
            // written before validation reads them.
            CurrentPage.Focus();
            DependencyObjectHelper.ValidateAll(CurrentPage);
            // The error count is deferred to a later dispatcher pass so that validation summaries
            // updated by ValidateAll are read after they change.
            Dispatcher.BeginInvoke(delegate
            {
                var Summaries = CurrentPage.AllChildren<ValidationSummary>();
                var ErrorsCount = 0;
                foreach (var Summary in Summaries)
                    ErrorsCount += Summary.Errors.Count;
                if (ErrorsCount > 0)
                {
                    // Any error in any summary on the page stops the save, and the page stays
                    // open.
                    return;
                }
                SavePage.Do(CurrentPage);
                // If the page's DataContext is not a DataRef, SavePage still runs but nothing is
                // stored and the page is not accepted.
                var Ref = CurrentPage.DataContext as DataRef;
                if (Ref != null)
                    StorageCache.Current.Save(Ref.Object, delegate(Exception Exception)
                        {
                            // The save callback is marshalled back onto the UI dispatcher before
                            // it touches the page or shows an error.
                            Dispatcher.BeginInvoke(delegate
                                                       {
                                                           if (Exception == null)
                                                               AcceptPage.Do(CurrentPage);
                                                           else
                                                               Desktop.ShowException(this, Exception, delegate
                                                                   {
                                                                   });
                                                       });
                        });
            });
        }

        void CloseButton_Click(object sender, EventArgs e)
        {
            var CurrentPage = this.FindParentOfType<Page>();
            // The page is cancelled before it is closed, so any cancel handling runs while the
            // page is still on the desktop.
            CancelPage.Do(CurrentPage);
            Desktop.Close(CurrentPage);
        }
    }
}
