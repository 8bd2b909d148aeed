/*
 * Enumerates rendering styles; with no explicit values, Runtime is 0 and each later member adds
 * one.
 */
namespace Infragistics.Prototypes.Services
{
    public enum RenderStyle
    {
        Runtime,
        ViewDesigner,
        FlowDesigner,
        VersionsDesigner,
        Preview,
        DeviceDependent,
        Interactive,
        Design,
        Wpf,
        Default,
        OS,
        View,
        Designer
    }
}
