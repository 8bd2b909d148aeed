/*
 * Holds sharing display choices that are set once through the constructor: annotations are shown
 * by default, while interaction highlighting and code generation are off.
 */
namespace Infragistics.Prototypes.Services
{
    public class ShareOptions
    {
        public ShareOptions(bool showAnnotations = true, bool highlightInteractions = false, bool enableCodeGen = false)
        {
            EnableCodeGen = enableCodeGen;
            HighlightInteractions = highlightInteractions;
            ShowAnnotations = showAnnotations;
        }

        public bool EnableCodeGen { get; private set; }

        public bool HighlightInteractions { get; private set; }

        public bool ShowAnnotations { get; private set; }
    }
}
