/*
 * Fifteen operation kinds covering formatting, resource lookup, comparison, logic, arithmetic and
 * enumeration, numbered from zero.
 */
#region Usings


#endregion

namespace Infragistics.Prototypes.Extensions
{
    public enum OperationKind
    {
        Format,
        FindResource,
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
