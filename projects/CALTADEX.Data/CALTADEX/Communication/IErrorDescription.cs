/*
 * Contract for objects that can give a text description of an error.
 */
namespace CALTADEX.Communication
{
    public interface IErrorDescription
    {
        string GetErrorDescription();

    }

}
