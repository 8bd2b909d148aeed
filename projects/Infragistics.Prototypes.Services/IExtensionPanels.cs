/*
 * Declares one read-only WPF Panel property for implementers to supply.
 */
using System.Windows.Controls;


namespace Infragistics.Prototypes.Services
{
    public interface IExtensionPanels
    {
        Panel BottomPanel { get; }
    }
}
