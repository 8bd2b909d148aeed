namespace Infragistics.Reports.Expressions
{
    /// <summary>
    /// Picks the culture that values of the item being bound are formatted in.
    /// </summary>
    public interface ICultureResolver
    {
        ILocalizableItem CurrentItem { get; set; }
    }

    /// <summary>
    /// An item whose values are formatted in a culture of its own.
    /// </summary>
    public interface ILocalizableItem
    {
    }
}
