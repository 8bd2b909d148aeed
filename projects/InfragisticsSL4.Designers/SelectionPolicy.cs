/*
 * Turns selection changes reported by the injected selection service into policy item change
 * notifications, and exposes the current selection as this policy's items. The handler is attached
 * only between activation and deactivation, so OnActivated and OnDeactivated must be called in
 * pairs; activating twice in a row would attach it twice.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;

using Infragistics.Designers.Services;
using Infragistics.Models.Data;


namespace Infragistics.Designers
{
    /// <summary>
    /// Represents a selection policy.
    /// </summary>
    [Export]
    public class SelectionPolicy : ItemPolicy
    {
        #region Constructor

        [ImportingConstructor]
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionPolicy"/> class.
        /// </summary>
        /// <param name="selectionServices">The selection services.</param>
        public SelectionPolicy( ISelectionServices selectionServices ) : base()
        {
            _selectionServices = selectionServices;
        }

        #endregion

        #region Methods

        protected override void OnActivated()
        {
            _selectionServices.SelectionChanged += OnSelectionChanged;
        }

        protected override void OnDeactivated()
        {
            // Detaching stops notifications after deactivation and drops the service's reference
            // to this policy.
            _selectionServices.SelectionChanged -= OnSelectionChanged;
        }

        private void OnSelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            // The added and removed items pass through unchanged, with this policy as the source.
            this.OnPolicyItemsChanged( new PolicyItemsChangedEventArgs( this, e.AddedItems, e.RemovedItems ) );
        }

        #endregion

        #region Properties

        public override IEnumerable<DataObject> PolicyItems
        {
            get
            {
                // A copy is returned, so callers can keep enumerating it while the selection
                // changes.
                return new List<DataObject>( _selectionServices.Selection );
            }
        }

        #endregion

        #region Member Variables

        private readonly ISelectionServices _selectionServices;

        #endregion
    }
}
