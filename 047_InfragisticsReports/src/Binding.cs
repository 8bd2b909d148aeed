namespace Infragistics.Reports
{
    using System.Runtime.CompilerServices;
    using Infragistics.Models.Data;

    /// <summary>
    /// Sets a property of a report item (the target path) from an expression (the source).
    /// </summary>
    public class Binding : DataObject
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "Binding", DataTypeKind.Entity, typeof(Binding), typeof(DataObject), null, t => new Binding(), null, null);

        private static readonly ConditionalWeakTable<Binding, object> Expressions = new ConditionalWeakTable<Binding, object>();

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Gets or sets the expression the value comes from.
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Gets or sets the path of the property the value goes to.
        /// </summary>
        public string Target { get; set; }

        /// <summary>
        /// Gets the parsed expression kept with a binding, or null.
        /// </summary>
        public static object GetExpression(Binding binding)
        {
            object expression;
            return Expressions.TryGetValue(binding, out expression) ? expression : null;
        }

        /// <summary>
        /// Keeps the parsed expression of a binding.
        /// </summary>
        public static void SetExpression(Binding binding, object expression)
        {
            Expressions.Remove(binding);
            Expressions.Add(binding, expression);
        }
    }
}
