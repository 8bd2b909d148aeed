namespace Infragistics.Reports
{
    using System.Runtime.CompilerServices;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;

    /// <summary>
    /// Sets a property of a report item (the target path) from an expression (the source).
    /// </summary>
    public class Binding : DataObject
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "Binding", DataTypeKind.Entity, typeof(Binding), typeof(DataObject), null, t => new Binding(), DataMembers.Of("Source", "Target"), null);

        private static readonly ConditionalWeakTable<Binding, object> Expressions = new ConditionalWeakTable<Binding, object>();

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            DataMembers.Write(this, writer);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty property, bool createDefaultInstance)
        {
            object value;
            return DataMembers.TryGet(this, property, out value) ? value : base.GetValue(property, createDefaultInstance);
        }

        protected override void SetValue(DataProperty property, object value)
        {
            if (!DataMembers.TrySet(this, property, value))
            {
                base.SetValue(property, value);
            }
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
