/*
 * Tells whether two values match, first by reference identity, then by IViewValue equality when
 * both sides implement that interface; EqualValues falls back to the default equality comparer for
 * T.
 */
using System;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Operations;
using System.Collections.Generic;
using Infragistics.Models.Data;
namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    public static class ValueComparer
    {
        
        public static bool EqualValues<T>(T value1, T value2)
        {
            return (ValueComparer.SameItem(value1, value2) || EqualityComparer<T>.Default.Equals(value1, value2));
        }
        
        public static bool SameItem(object item1, object item2)
        {
            if ((item1 == item2))
            {
                return true;
            }
            // IViewValue equality applies only when both items implement it; if just one does, or
            // only one item is null, the result is false.
            IViewValue equatableItem1 = (item1 as IViewValue);
            if ((equatableItem1 != null))
            {
                IViewValue equatableItem2 = (item2 as IViewValue);
                if ((equatableItem2 != null))
                {
                    return equatableItem1.Equals(equatableItem2);
                }
            }
            return false;
        }
    }
}
