/*
 * Implements IStateEditorServices on top of SceneEditorServices, answering whether an object
 * belongs to the current key frame.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design.Services;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class ControlDesignStateEditorServices : IStateEditorServices
    {
        private readonly SceneEditorServices _sceneEditorServices;

        public ControlDesignStateEditorServices(SceneEditorServices sceneEditorServices)
        {
            _sceneEditorServices = sceneEditorServices;
        }

        /// <summary>
        /// True only when GetOwnerKeyFrame, called with false, returns a key frame that compares
        /// equal by == to CurrentKeyFrame.
        /// </summary>
        public bool IsCreatedAtCurrentKeyFrame(DataObject obj)
        {
            return _sceneEditorServices.GetOwnerKeyFrame(obj, false) == _sceneEditorServices.CurrentKeyFrame;
        }
    }
}
