/*
 * Abstracts reading and writing plain text on the native clipboard.
 */
namespace Infragistics.Prototypes.Services
{
    public interface INativeClipboardServices
    {
        bool ContainsText { get; }

        void SetText(string text);

        string GetText();
    }
}
