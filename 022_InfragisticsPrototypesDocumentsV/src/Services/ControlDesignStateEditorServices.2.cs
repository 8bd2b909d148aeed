/*
 * Tells control design whether a data object was created at the current key frame. It compares the
 * object's owner key frame, as SceneEditorServices reports it, with the scene editor's current key
 * frame.
 */
using Infragistics.Prototypes.Controls.Design.Services;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class ControlDesignStateEditorServices : IStateEditorServices
    {
        readonly SceneEditorServices _sceneEditorServices;

        public ControlDesignStateEditorServices(SceneEditorServices sceneEditorServices)
        {
            _sceneEditorServices = sceneEditorServices;
        }

        public bool IsCreatedAtCurrentKeyFrame(DataObject obj)
        {
            // Unlike ContainerEditServices, this passes false as the second argument to
            // GetOwnerKeyFrame.
            return _sceneEditorServices.GetOwnerKeyFrame(obj, false) == _sceneEditorServices.CurrentKeyFrame;
        }
    }
}
