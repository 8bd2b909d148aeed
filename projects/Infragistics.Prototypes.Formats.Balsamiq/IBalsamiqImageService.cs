using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    public interface IBalsamiqImageService
    {
        /// <summary>
        /// Adds the image file that a mockup references to the project and returns its reference.
        /// </summary>
        DocRef AddImage(string fullPath);
    }
}
