/*
 * Supplies a picker definition whose value assignments set the mock type property of the picked
 * element to this definition's Description.
 */
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	public class MockElementControlPickerDefinition : ElementControlPickerDefinition
	{
		public override Dictionary<DataProperty, object> ValueAssignments
		{
			get
			{
				// Each read builds a new dictionary, so changes a caller makes do not carry over
				// to later reads.
				var valueAssignments = new Dictionary<DataProperty, object>();

				valueAssignments.Add(MockBase.MockTypeProperty, Description);

				return valueAssignments;
			}
		}
	}
}
