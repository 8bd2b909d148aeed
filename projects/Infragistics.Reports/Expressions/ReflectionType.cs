namespace Infragistics.Reports.Expressions
{
    using System;

    /// <summary>
    /// The type of an expression's value, over a CLR type.
    /// </summary>
    internal sealed class ReflectionType
    {
        public ReflectionType(Type type)
        {
            this.Type = type;
        }

        public Type Type { get; private set; }

        public static ReflectionType GetBoolType()
        {
            return new ReflectionType(typeof(bool));
        }

        public override string ToString()
        {
            return this.Type.Name;
        }
    }
}
