namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Provides services to access the native clipboard
    /// </summary>
    public interface INativeClipboardServices
    {
         /// <summary>
         /// Plain text only. ContainsText lets a caller check for text before calling GetText.
         /// </summary>
         void SetText(string text);

        string GetText();

        bool ContainsText { get; }
    }
}
