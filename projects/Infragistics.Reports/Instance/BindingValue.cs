namespace Infragistics.Reports.Instance
{
    /// <summary>
    /// The value a binding gave to a property of an item instance, with its type name, for exporters that keep values
    /// typed (numbers and dates in a spreadsheet).
    /// </summary>
    public class BindingValue
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public object Value { get; set; }
    }
}
