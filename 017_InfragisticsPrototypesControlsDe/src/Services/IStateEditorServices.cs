using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Controls.Design.Services
{
    /// <summary>
    /// Provides services for editing states.
    /// </summary>
    public interface IStateEditorServices
    {
        /// <summary>
        /// Indicates whether the specified object was created at the current key frame.
        /// </summary>
        bool IsCreatedAtCurrentKeyFrame(DataObject obj);
    }
}
