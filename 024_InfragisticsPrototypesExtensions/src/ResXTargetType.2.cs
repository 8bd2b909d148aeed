/*
 * Lists the types a ResX value can target: string or Uri.
 */
#region Usings
using System;
#endregion

namespace Infragistics.Prototypes.Extensions
{
    public enum ResXTargetType
    {
        String,
        Uri,
    }
}
