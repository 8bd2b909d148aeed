/*
 * Lists operation kinds: formatting, min and max, conditionals, comparisons, logic, arithmetic,
 * enumeration and negation.
 */
#region Using declarations
#endregion

namespace Infragistics.Prototypes.Extensions
{
    public enum OperationKind
    {
        /// <summary>
        /// Members are numbered from zero in the order declared, so reordering or inserting them
        /// changes their values.
        /// </summary>
        Format,
        Max,
        Min,
        If,
        GreaterThan,
        LessThan,
        Equal,
        And,
        Or,
        Substract,
        Add,
        Multiply,
        AsEnumerable,
        Not
    }
}
