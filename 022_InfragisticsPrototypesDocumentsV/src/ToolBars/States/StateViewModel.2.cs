/*
 * View model for a state node. It holds the screen file, scene and scene instance it stands for,
 * reports itself as a state, and draws above other nodes while it is dragged.
 */
using System.Reactive.Linq;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// View model that represents a state.
    /// </summary>
    public class StateViewModel : TargetViewModel
    {
        public Infragistics.Prototypes.Model.Files.File Screen { get; set; }

        public Scene Scene { get; set; }
        public SceneInstance SceneTarget { get; set; }

        public override int ZIndex
        {
            get
            {
                // Paint the dragged state above the rest
                return this.IsDragged ? 100 : base.ZIndex;
            }
        }

        public override bool IsState
        {
            get { return true; }
        }

        public override void Dispose()
        {
            // Base disposal runs first and releases triggers and links; the state's own references
            // are cleared after it.
            base.Dispose();

            this.SceneTarget = null;
            this.Scene = null;
            this.Screen = null;
        }
    }
}
