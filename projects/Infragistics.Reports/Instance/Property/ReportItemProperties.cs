namespace Infragistics.Reports.Instance.Property
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Reads the values the bindings of an item instance set, kept typed for exporters.
    /// </summary>
    public static class ReportItemProperties
    {
        public static IEnumerable<BindingValue> GetBindingValues(ReportItem item)
        {
            return item.GetBindingValues(false);
        }
    }

    /// <summary>
    /// Marks item instances that an exporter draws as a shape instead of writing into a cell.
    /// </summary>
    public static class ConvertToShape
    {
        private static readonly ConditionalWeakTable<ReportItem, object> Marked = new ConditionalWeakTable<ReportItem, object>();

        public static bool GetConvert(ReportItem item)
        {
            object value;
            return Marked.TryGetValue(item, out value);
        }

        public static void SetConvert(ReportItem item, bool convert)
        {
            Marked.Remove(item);
            if (convert)
            {
                Marked.Add(item, true);
            }
        }
    }
}
