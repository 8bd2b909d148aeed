using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// Defines a set of services required by the property editor.
    /// </summary>
    public interface IPropertyEditorServices
    {
        /// <summary>
        /// This is the interface's only member, so an implementation has to supply nothing else.
        /// </summary>
        DesignerServices DesignerServices { get; }
    }
}
