// Stands in for Infragistics.Imaging's EncodingProperty: an option handed to an encoder (the PNG stand-in takes none).
namespace Infragistics.Imaging
{
    public class EncodingProperty
    {
    }
}
