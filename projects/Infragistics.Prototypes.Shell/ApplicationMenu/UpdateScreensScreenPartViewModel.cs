/*
 * Builds the display row for one screen part: its name without extension, plus one child row per
 * linked document, each with a shortened path for display.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public class UpdateScreensScreenPartViewModel : ViewModelBase
    {
        public UpdateScreensScreenPartViewModel(DocRef screenPartReference, IEnumerable<DocRef> screenPartLinkedDocuments)
        {
            this.LinkedDocuments = new ObservableCollection<UpdateScreensLinkedDocViewModel>();
            this.ScreenPartName = screenPartReference.FileNameWithoutExtension;
            foreach (DocRef linked in screenPartLinkedDocuments)
            {
                this.LinkedDocuments.Add(new UpdateScreensLinkedDocViewModel()
                {
                    RelativePath = this.GetRelativePath(screenPartReference, linked),
                    Location = linked.FullName,
                    Name = linked.FileNameWithoutExtension
                });
            }
        }

        public string ScreenPartName { get; set; }
        public ObservableCollection<UpdateScreensLinkedDocViewModel> LinkedDocuments { get; set; }

        /// <summary>
        /// The root is the screen part's full name with every occurrence of its Source text
        /// removed. Every occurrence of that root is then removed from the linked name, not only a
        /// leading one. If the rest splits on the separator into four or more segments, say a, b, c
        /// and d, the result is three dots, separator, c, separator, d. With three or fewer
        /// segments it is three dots followed by the whole rest.
        /// </summary>
        private string GetRelativePath(DocRef screenPartReference, DocRef linkedDocument)
        {
            string rootPath = screenPartReference.FullName.Replace(screenPartReference.Source, string.Empty);
            string trimmedPath = linkedDocument.FullName.Replace(rootPath, string.Empty);
            string[] segments = trimmedPath.Split(new string[] { FileExtensions.Separator }, StringSplitOptions.None);

            string path = "...";
            if (segments.Length > 3)
            {
                for (int index = segments.Length - 2; index < segments.Length; index++)
                {
                    path += FileExtensions.Separator + segments[index];
                }
            }
            else
            {
                path += trimmedPath;
            }
            return path;
        }
    }
}
