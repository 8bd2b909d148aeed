/*
 * Supplies the state that the UndoRedoStateManager base works with, for the polyline adorner
 * provider. GetState captures the control point indices selected on the provider's active adorner,
 * and SetState reapplies them. The static Register builds a manager and calls the base Register on
 * it.
 */
using System.Linq;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views
{
    public class UndoRedoPolylineEditionManager : UndoRedoStateManager<System.Collections.Generic.IEnumerable<int>>
    {
        #region Constructor
        public UndoRedoPolylineEditionManager( DesignerServices services, PolylineEditionAdornerProvider polylineAdornerProvider )
            : base( services )
        {
            this._adornerProvider = polylineAdornerProvider;
        }
        #endregion
                 
        #region Methods
        public static void Register( DesignerServices services, PolylineEditionAdornerProvider polylineAdornerProvider )
        {
            ( new UndoRedoPolylineEditionManager( services, polylineAdornerProvider ) ).Register( );
        }
        #endregion

        #region Methods overrides
        /// <summary>
        /// Copies the selection with ToList, so later selection changes cannot alter a saved state.
        /// When no adorner is active, it returns a single -1 as a marker.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<int> GetState( )
        {
            if ( null != this._adornerProvider.ActiveAdorner )
            {
                return this._adornerProvider.ActiveAdorner.SelectedControlPoints.ToList( );
            }
            return new System.Collections.Generic.List<int>( ) { -1 };
        }

        /// <summary>
        /// Does nothing if no adorner is active when the state is restored. An empty state makes no
        /// calls and leaves the current selection as it is.
        /// </summary>
        protected override void SetState( System.Collections.Generic.IEnumerable<int> state )
        {
            if ( null != this._adornerProvider.ActiveAdorner )
            {                
                var first = true;
                foreach ( var value in state )
                {
                    // The first saved index replaces the selection and the others are added to it;
                    // the -1 marker is passed through like any other value.
                    this._adornerProvider.ActiveAdorner.SelectControlPoint( value, !first );
                    first = false;
                }
            }
        }
        #endregion

        #region Fields
        private readonly PolylineEditionAdornerProvider _adornerProvider;
        #endregion
    }
}
