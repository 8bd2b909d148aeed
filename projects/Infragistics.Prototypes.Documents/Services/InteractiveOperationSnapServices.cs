using System;
using System.Windows.Input;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Documents.Services
{
    /// <summary>
    /// The snapping happens at bounds relative the the current control's designer services
    /// </summary>
    public class AppliedSnapResult
    {
        /// <summary>
        /// Gets or sets the visual indicators.
        /// </summary>
        /// <value>The visual indicators.</value>
        public System.Windows.UIElement VisualIndicators { get; set; }
        /// <summary>
        /// Gets or sets the operations.
        /// </summary>
        /// <value>The operations.</value>
        public Alignment.SnapOperationRepository AppliedOperations { get; set; }
        /// <summary>
        /// Gets or sets the constrained bounds.
        /// </summary>
        /// <value>The constrained bounds.</value>
        public Bounds ConstrainedBounds { get; set; }
    }

    /// <summary>
    /// Snaps the bounds of one interactive element at a time, just before each of its bounds
    /// updates. The latest snap result is committed when the snap ends.
    /// </summary>
    public class InteractiveOperationSnapServices
    {
        #region Members

        private readonly ISnapServices _snapServices;
        private readonly SnapAdornerProvider _provider;
        private readonly DesignerServices _services;
        private IInteractiveSnapElement _currentElement;
        private AppliedSnapResult _snapResult;

        private static readonly ILog _Log = LogFactory.GetLogger(typeof(InteractiveOperationSnapServices));

        #endregion Members

        #region Constructor

        public InteractiveOperationSnapServices(DesignerServices services, ISnapServices snapServices, SnapAdornerProvider provider)
        {
            _services = services;
            _snapServices = snapServices;
            _provider = provider;
        }

        #endregion
        #region Methods

        #region Public

        /// <summary>
        /// Begins the snap of the specified element.
        /// </summary>
        /// <param name="element">The element.</param>
        public void BeginSnap(IInteractiveSnapElement element)
        {
            // Starting a new snap while one is active ends the old one first. That commits its
            // last snap result and raises SnapEnded for it.
            if (_currentElement != null)
            {
                _Log.Error("Snap not properly ended, condition not satisfied: _currentElement == null");
                // To ensure that there are no snaps left, no _currentLine, etc.
                EndSnap();
            }

            _currentElement = element;
            _currentElement.BeforeBoundsUpdate += BeforeBoundsUpdate;

            if (SnapBegan != null)
            {
                SnapBegan(this, new EventArgsFor<InteractiveOperation>(_currentElement.Operation));
            }
        }

        /// <summary>
        /// Ends the snap.
        /// </summary>
        public void EndSnap()
        {
            if (_currentElement != null)
            {
                var operation = _currentElement.Operation;

                _currentElement.BeforeBoundsUpdate -= BeforeBoundsUpdate;
                // The handler is detached before committing, so bounds updates caused by the
                // commit are not snapped again.
                _currentElement = null;

                // Commit the last known valid snapping
                if (_snapResult != null)
                {
                    _snapServices.CommitOperations(_snapResult.AppliedOperations, _snapResult.ConstrainedBounds);
                    _snapResult = null;
                }

                if (SnapEnded != null)
                {
                    SnapEnded(this, new EventArgsFor<InteractiveOperation>(operation));
                }
            }
        }

        #endregion

        #region Private

        void BeforeBoundsUpdate(object sender, EventArgs e)
        {
            // Holding Ctrl or the Windows/Command modifier turns snapping off. Indicators are
            // cleared and the element keeps its unsnapped bounds.
            if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Windows)) > 0)
            {
                _snapResult = null;
                _provider.ClearSnaps();
                return;
            }

            var element = (IInteractiveSnapElement)sender;

            // If the operation is not allowed to snap, return to the calling method with the original bounds
            if (!element.EnableSnapping)
            {
                return;
            }

            var constrainedBounds = element.NewBounds;

            // Figure out if the op regards only one model.
            var singleAffectedOperand = element.AffectedModels != null && element.AffectedModels.Count == 1 ? System.Linq.Enumerable.First(element.AffectedModels) : null;

            if (singleAffectedOperand != null)
            {
                constrainedBounds = _snapServices.RemoveAutosizeFromBounds(singleAffectedOperand, element.NewBounds);
            }

            // Replaced on every update and null when nothing snaps, so EndSnap commits only the
            // result of the latest update.
            _snapResult = _snapServices.ConstrainBoundsUpdate(element.AffectedModels, constrainedBounds, element.Operation, element.CurrentMousePosition);

            if (_snapResult != null)
            {
                Bounds correctedBounds = _snapServices.AddAutosizeToBounds(singleAffectedOperand, _snapResult.ConstrainedBounds, element.NewBounds);
                // Writing NewBounds back is how the snapped position reaches the running
                // operation.
                element.NewBounds = correctedBounds;
                // Indicators are placed using bounds adjusted to the element's parent.
                _provider.ShowSnaps(_snapResult.VisualIndicators, _snapServices.AdjustToParent(element, _snapResult.ConstrainedBounds));
            }
            else
            {
                _provider.ClearSnaps();
            }
        }

        #endregion Private

        #endregion Methods

        #region Events

        /// <summary>
        /// Occurs when any snap is started.
        /// </summary>
        public event EventHandler<EventArgsFor<InteractiveOperation>> SnapBegan;

        /// <summary>
        /// Occurs when any snap is ended.
        /// </summary>
        public event EventHandler<EventArgsFor<InteractiveOperation>> SnapEnded;

        #endregion Events
    }
}
