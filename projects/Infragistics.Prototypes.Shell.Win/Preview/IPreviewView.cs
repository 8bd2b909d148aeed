namespace Infragistics.Prototypes.Shell.Win.Preview
{
    /// <summary>
    /// The window that shows a running prototype; the host places it beside the main window.
    /// </summary>
    public interface IPreviewView
    {
        int Top { get; set; }

        int Left { get; set; }
    }
}
