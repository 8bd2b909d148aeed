using System.Collections.Generic;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    public class MockElementControlPickerDefinition : ElementControlPickerDefinition
    {
        /// <summary>
        /// Returns a <see cref="Dictionary{TKey, TValue}"/> of <see cref="DataProperty"/> and an item to be used as a value assignment.
        /// </summary>
        public override Dictionary<DataProperty, object> ValueAssignments
        { 
            get 
            {
                // Each read builds a new dictionary, so callers can change it freely; its one
                // entry makes Description the mock type.
                Dictionary<DataProperty, object> assignments = new Dictionary<DataProperty, object>();
                assignments.Add(MockBase.MockTypeProperty, this.Description);
                return assignments; 
            }
        }
    }
}
