/*
 * Fills an UnsavedDocumentsViewModel with fixed sample content: a folder path, five unsaved items
 * and two flags. The items get random relative paths, numbered names and alternating thumbnails.
 * The flags mark the folder as set and the dialog as opened from a Save As action.
 */
using System;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Shell.UnsavedItems
{
    using Infragistics.UX.Logging;
    using System.Windows;
    using System.Windows.Media.Imaging;

    [LocalizationRequired(false)]
    public class UnsavedDocumentsSampleData : UnsavedDocumentsViewModel
    {
        public UnsavedDocumentsSampleData()
        {
            // Builds the folder from the shared separator, so it reads as C: then separator then
            // Temp on any platform the separator targets.
            this.Folder = "C:" + FileExtensions.Separator + "Temp";
            // Five items, i = 0..4, are named Untitled-1 to Untitled-5. Even i (0, 2, 4) get
            // homeIcon.png and odd i (1, 3) get grid.png. Each relative path is two fresh Guids
            // joined by the separator.
            for (int i = 0; i < 5; ++i)
            {
                this.UnsavedItems.Add(new UnsavedDocumentItemViewModel(this)
                                          {
                                              RelativePath =
                                                  FileExtensions.Separator + Guid.NewGuid() + FileExtensions.Separator +
                                                  Guid.NewGuid(),
                                              Name = "Untitled-" + (i + 1),
                                              ThumbnailImage =
                                                  (i % 2 == 0
                                                       ? new BitmapImage(
                                                             new Uri(
                                                                 "/Infragistics.Prototypes.Shell;component/Resources/homeIcon.png",
                                                                 UriKind.Relative))
                                                       : new BitmapImage(
                                                             new Uri(
                                                                 "/Infragistics.Prototypes.Shell;component/Resources/grid.png",
                                                                 UriKind.Relative)))
                                          });
            }

            // With IsFolderSet true, FixFocus in the window does not fall back to DummyTextBox
            // just because the project is new.
            this.IsFolderSet = true;
            this.InvokedFromSaveAsAction = true;
        }
    }
}
