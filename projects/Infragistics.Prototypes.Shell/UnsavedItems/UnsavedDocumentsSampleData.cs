/*
 * Sample data for the unsaved documents dialog: fills an UnsavedDocumentsViewModel with five
 * made-up unsaved items under a fixed folder, so the view has content without a real project or
 * repository.
 */
using System;
using System.Windows.Media.Imaging;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.UnsavedItems
{
    [LocalizationRequired(false)]
    public class UnsavedDocumentsSampleData : UnsavedDocumentsViewModel
    {
        public UnsavedDocumentsSampleData()
        {
            // The folder is built with the shared separator, so it matches how real paths are
            // joined elsewhere.
            Folder = "C:" + Extensions.FileExtensions.Separator + "Temp";

            for (var i = 0; i < 5; i++)
            {
                // Items get a random two-segment relative path and the names Untitled-1 to
                // Untitled-5; even i (0, 2, 4) use the home icon and odd i (1, 3) use the grid
                // image.
                UnsavedItems.Add(new UnsavedDocumentItemViewModel(this)
                    {
                        RelativePath = Extensions.FileExtensions.Separator + Guid.NewGuid() +
                                       Extensions.FileExtensions.Separator + Guid.NewGuid(),
                        Name = "Untitled-" + (i + 1),
                        ThumbnailImage = i%2 == 0
                                             ? new BitmapImage(new Uri("/Infragistics.Prototypes.Shell;component/Resources/homeIcon.png", UriKind.Relative))
                                             : new BitmapImage(new Uri("/Infragistics.Prototypes.Shell;component/Resources/grid.png", UriKind.Relative))
                    });
            }
            // Marks the folder as chosen, the flag FixFocus checks for new projects, and flags the
            // Save As path.
            IsFolderSet = true;
            InvokedFromSaveAsAction = true;
        }
    }
}
