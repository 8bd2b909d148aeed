namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// Provides services for <see cref="PropertyEditor"/>.
    /// </summary>
    public interface IPropertyEditorServices
    {
        /// <summary>
        /// Gets <see cref="DesignerServices"/> instance.
        /// </summary>
        DesignerServices DesignerServices { get; }
    }
}
