/*
 * Lets the user choose an import template and an Excel file, then opens the import form. When the
 * page loads, it requests every ImportTemplateRef entity sorted by name and binds the returned
 * records to the template list. Picking an existing template or creating a new one both lead to a
 * file dialog. A chosen file is attached to the template, the template's form is opened, and this
 * page is accepted and closed. Cancelling the dialog leaves the page open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Controls.Grids;
using System.Windows.Navigation;
using CALTADEX.Data;
using CALTADEX.GUI;
using CALTADEX.Storage;

namespace CALTADEX.Storage
{
    public partial class ImportOrders : Page
    {
        public ImportOrders()
        {
            InitializeComponent();
            Loaded += ImportOrders_Loaded;
        }

        private void ImportOrders_Loaded(object sender, RoutedEventArgs e)
        {
            // Templates are loaded on Loaded rather than in the constructor, so the request is
            // sent once the page is in the visual tree.
            LoadTemplates();
        }

        private void LoadTemplates()
        {
            var Req = new GetEntitiesRequest
                          {
                              APIKey = StorageCache.Current.APIKey,
                              Kind = new ImportTemplateRef(),
                              ExceptionsPanel=this,
                          };
            // The sort is by the Name field in ascending order, so the list shows templates
            // alphabetically.
            Req.Sorting.Fields.Add(new SortingField{FieldName = "Name",Direction = SortingField.SortingDirection.Ascending});
            Req.Send(delegate(GetEntitiesResponse Resp, Exception Ex)
                         {
                             // The response is handled on the UI dispatcher because it either
                             // shows an error dialog or sets ItemsSource on a control.
                             Dispatcher.BeginInvoke(delegate
                                                        {
                                                            if (Ex != null)
                                                            {
                                                                Desktop.ShowException(this, Ex, delegate
                                                                                                     {
                                                                                                });
                                                            }
                                                            else
                                                                ExistingTemplates.ItemsSource = Resp.Records;
                                                        });
                         });
        }

        private void OpenTemplateAndFile(ImportTemplateRef Ref)
        {
            var Dialog = new OpenFileDialog {
                Filter = Localization.Localize("ExcelFiles") + " (*.xls, *.xlsx)|*.xls; *.xlsx"
            };
            var Result = Dialog.ShowDialog();
            // ShowDialog returns a nullable bool, so both false and null count as a cancel, and
            // the template is left unchanged.
            if (Result == false || Result == null) return;
            Ref.XLSFile = Dialog.File;
            // The form is opened with an empty callback, and this page is accepted and closed
            // right away without waiting for the form to finish.
            Forms.OpenForm(Ref, this, delegate
                                          {
                                          });
            AcceptPage.Do(this);
            Desktop.Close(this);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        private void HyperlinkButton_Click_1(object sender, RoutedEventArgs e)
        {
            // The clicked link's DataContext is the grid row's EntityData, and the template is
            // taken from its Entity.
            var RefInfo = (sender as FrameworkElement).DataContext as GetEntitiesResponse.EntityData;
            var Ref = RefInfo.Entity as ImportTemplateRef;
            OpenTemplateAndFile(Ref);
        }

        private void HyperlinkButton_Click_2(object sender, RoutedEventArgs e)
        {
            // A new template gets a fresh Guid, and CreateData is called before the file is
            // chosen, so even a cancelled dialog has already created it in memory.
            var Ref = new ImportTemplateRef {Id = Guid.NewGuid()};
            Ref.CreateData();
            OpenTemplateAndFile(Ref);
        }

        private void CloseButton_Click_1(object sender, EventArgs e)
        {
            // Closing without a choice cancels the page before removing it, as the form menu's
            // close button does.
            CancelPage.Do(this);
            Desktop.Close(this);
        }


    }
}
