/*
 * Builds the move/resize adorners that the base provider pools for selected items. Each new
 * instance is created once from this provider alone and layered before it is returned; no other
 * state is kept here.
 */
using System.Windows;
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Documents.Flows.Tasks;
using Infragistics.Prototypes.Model.Flows;

namespace Infragistics.Prototypes.Documents.Flows.Adorners
{
    /// <summary>
    /// One move/resize adorner for each item the SelectionPolicy yields.
    /// </summary>
    [UsesItemPolicy(typeof(SelectionPolicy))]
    public class MoveResizeAdornerProvider : ReusableAdornerProvider<MoveResizeAdorner>
    {
        /// <summary>
        /// Accepts the general DesignerServices and hands it to the base; this provider keeps no
        /// fields of its own.
        /// </summary>
        public MoveResizeAdornerProvider(DesignerServices services) : base(services)
        {
        }

        protected override MoveResizeAdorner CreatePooledAdorner()
        {
            // The adorner receives only this provider, not the services.
            var moveResizeAdorner = new MoveResizeAdorner(this);
            // Drawn at the Toolbars z-level.
            moveResizeAdorner.SetZIndex(AdornerIndex.Toolbars);
            return moveResizeAdorner;
        }
    }
}
