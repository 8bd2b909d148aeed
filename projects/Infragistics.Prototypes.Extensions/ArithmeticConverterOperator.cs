/*
 * Four arithmetic operations, numbered zero to three in declaration order.
 */
#region Usings


#endregion

namespace Infragistics.Prototypes.Extensions
{
    public enum ArithmeticConverterOperator
    {
        Addition,
        Substraction,
        Multiplication,
        Division,
    }
}
