/*
 * Adds a settable TemporaryImageSource flag and a way to ask for values that depend on SourcePath,
 * such as NameWithoutExtension, to be updated. The helper behind that calculated name returns
 * empty text when no path is set.
 */
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using Infragistics.Models.Data;

    public partial class Image
    {
        public bool TemporaryImageSource { get; set; }

        public void UpdateImageDependencies()
        {
            this.UpdateDependencies("SourcePath", true);
        }

        private static string GetNameWithoutExtension(DocRef path)
        {
            return path != null ? path.FileNameWithoutExtension : string.Empty;
        }
    }
}
