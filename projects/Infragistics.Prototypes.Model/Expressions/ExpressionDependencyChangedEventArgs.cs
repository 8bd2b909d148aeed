/*
 * Event data naming the calculated DataProperty whose inputs changed; ExpressionDependencyListener
 * raises it, and ToString labels it for diagnostics.
 */
using Infragistics.Models.Data;
using System;

namespace Infragistics.Prototypes.Model.Expressions
{
    public class ExpressionDependencyChangedEventArgs : EventArgs
    {
        public DataProperty CalculatedProperty { get; private set; }

        public ExpressionDependencyChangedEventArgs(DataProperty calculatedProperty)
        {
            this.CalculatedProperty = calculatedProperty;
        }

		public override string ToString()
		{
			return "ExpressionDependencyChanged: " + this.CalculatedProperty.Name;
		}
    }
}
