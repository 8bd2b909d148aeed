/*
 * Asks whether an object was created at the current key frame.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Controls.Design.Services
{
	public interface IStateEditorServices
	{
		bool IsCreatedAtCurrentKeyFrame(DataObject obj);
	}
}
