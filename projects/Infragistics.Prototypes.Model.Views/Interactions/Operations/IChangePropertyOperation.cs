/*
 * Exposes a property change's property, its view new value and scene old and new values, with a
 * custom equality test.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
	public interface IChangePropertyOperation
	{
		DataProperty Property { get; }
		object ViewNewValue { get; }
		object SceneOldValue { get; }
		object SceneNewValue { get; }

		bool EqualValues(object a, object b);
	}
}
