/*
 * Holds three sharing flags that are set once in the constructor, because the setters are private.
 * By default, annotations are shown, and interaction highlighting and code generation are off.
 */
namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Share OPtions
    /// </summary>
    public class ShareOptions
    {
        public ShareOptions(bool showAnnotations = true, bool highlightInteractions = false, bool enableCodeGen = false)
        {
            this.EnableCodeGen = enableCodeGen;
            this.HighlightInteractions = highlightInteractions;
            this.ShowAnnotations = showAnnotations;
        }

        public bool EnableCodeGen { get; private set; }

        public bool HighlightInteractions { get; private set; }

        public bool ShowAnnotations { get; private set; }
    }
}
