using Infragistics.Designers.Features;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    /// <summary>
    /// The feature ViewDesignerMetadata gives to templates. It adds no adorner of its own: a
    /// template is edited on the surface that TemplateEditorServices opens for it.
    /// </summary>
    public class TemplateEditAdornerProvider : AdornerProvider
    {
    }
}
