/*
 * Builds the row for one screen part in the delete confirmation list: its name without extension,
 * plus a child row for each linked document with a shortened path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Shell.ProjectHome.Popups
{
    public class ScreenpartsListScreenPartViewModel : ViewModelBase
    {
        public ScreenpartsListScreenPartViewModel(DocRef screenPartReference, IEnumerable<DocRef> screenPartLinkedDocuments )
        {
            this.LinkedDocuments = new ObservableCollection<ScreenpartsListLinkedDocViewModel>();
            this.ScreenPartName = screenPartReference.FileNameWithoutExtension;
            foreach (DocRef docRef in screenPartLinkedDocuments)
            {
                this.LinkedDocuments.Add(new ScreenpartsListLinkedDocViewModel()
                {
                    RelativePath = this.GetRelativePath(screenPartReference, docRef),
                    Location = docRef.FullName,
                    Name = docRef.FileNameWithoutExtension
                });
            }
        }

        public string ScreenPartName { get; set; }
        public ObservableCollection<ScreenpartsListLinkedDocViewModel> LinkedDocuments { get; set; }

        /// <summary>
        /// The screen part's root is its full name with every occurrence of Source taken out, and
        /// that root is removed from anywhere in the linked document's full name. If what remains
        /// splits on the separator into at most three segments, the whole remainder follows three
        /// dots. Otherwise only the last two segments remain, so a, b, c, d gives three dots,
        /// separator, c, separator, d.
        /// </summary>
        private string GetRelativePath(DocRef screenPartReference, DocRef linkedDocument)
        {
            string result = "...";
            string normalizedPath =
                    linkedDocument.FullName.Replace(
                        screenPartReference.FullName.Replace(screenPartReference.Source, string.Empty),
                        string.Empty);
            string[] list = normalizedPath.Split(new string[] { FileExtensions.Separator }, StringSplitOptions.None);
            if (list.Length <= 3)
            {
                result += normalizedPath;
            }
            else
            {
                for (int i = list.Length - 2; i < list.Length; i++)
                {
                    result += FileExtensions.Separator + list[i];
                }
            }
            return result;
        }
    }
}
