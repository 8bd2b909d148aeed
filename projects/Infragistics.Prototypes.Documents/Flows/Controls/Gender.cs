/*
 * Lists four gender values, including no information and both.
 */
namespace Infragistics.Prototypes.Documents.Flows.Controls
{
    public enum Gender
    {
        NoInfo, Female, Male, Both
    }
}
