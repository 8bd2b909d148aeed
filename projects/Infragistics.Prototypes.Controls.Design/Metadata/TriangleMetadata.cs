/*
 * Design metadata for triangles, which always load defaults as for non-interactive creation.
 */
namespace Infragistics.Prototypes.Controls.Design.Metadata
{
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls.Shapes;

    public class TriangleMetadata : ViewElementMetadata<Triangle>
    {
        public TriangleMetadata(Triangle control, IDesignManagerHelper helper)
            : base(control, helper)
        {
        }
        
        /// <summary>
        /// The caller's flag is replaced by false, so a triangle gets the same record defaults and
        /// sample data however it was created.
        /// </summary>
        public override void LoadDefault(Infragistics.Prototypes.Model.Views.Control control, bool duringInteractiveCreation)
        {
            base.LoadDefault(control, false);
        }
    }
}
