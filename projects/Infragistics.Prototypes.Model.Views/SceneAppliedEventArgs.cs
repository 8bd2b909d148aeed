/*
 * Event data holding the scene string given to the constructor, returned unchanged by Scene.
 */
using System;

namespace Infragistics.Prototypes.Model.Views
{
    public class SceneAppliedEventArgs : EventArgs
    {
        private readonly string _scene;

        public SceneAppliedEventArgs(string scene)
        {
            _scene = scene;
        }

        public string Scene
        {
            get { return _scene; }
        }
    }
}
