namespace Infragistics.Prototypes.Extensions.Behaviors
{
    /// <summary>
    /// The clip shape of ShareItemClipBehavior: four circles for a library, one for an item.
    /// </summary>
    public enum ClipBehavior
    {
        Library,
        Item
    }
}
