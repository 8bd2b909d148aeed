/*
 * Re-lays out a section after its items have been measured. Each item's own measurer runs first,
 * and then the displacement manager moves that item's top to follow growth above it. Once all
 * items are done, the manager adjusts the section's height. This work happens only when the
 * section is flagged as needing measurement, is split, or is a continuation; otherwise nothing
 * changes and false is returned.
 */
namespace Infragistics.Reports.Engine.Controls
{
    /// <summary>
    /// Represents a measurer for <see cref="Instance.Section"/> report items.
    /// </summary>
    internal class SectionMeasurer : IReportItemMeasurer
    {
        #region Members

        private readonly Instance.Section _section;
        private readonly IControlModelManager _controlModel;
        private readonly DisplacementManagerForMeasuring _displacementManager;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of section measurer.
        /// </summary>
        /// <param name="item">The related measurable class.</param>
        /// <param name="controlModel">Control model already instantiated.</param>
        [ControlMeasurerFactory(typeof(Instance.Section))]
        public static IReportItemMeasurer SectionMeasurerFactory(Instance.ReportItem item, IControlModelManager controlModel)
        {
            // Any item type other than Section raises InvalidCastException at this cast.
            return new SectionMeasurer((Instance.Section)item, controlModel);
        }

        public SectionMeasurer(Instance.Section section, IControlModelManager controlModel)
        {
            _section = section;
            _controlModel = controlModel;
            // This constructor owns a new displacement manager and registers the section with it
            // before any measuring. The constructor below reuses a caller's manager and does not
            // register the section.
            _displacementManager = new DisplacementManagerForMeasuring();
            _displacementManager.NotifyNewInstanceToMeasure(_section);
        }

        public SectionMeasurer(
            Instance.Section section,
            IControlModelManager controlModel,
            DisplacementManagerForMeasuring displacementManager)
        {
            _section = section;
            _controlModel = controlModel;
            _displacementManager = displacementManager;
        }

        #endregion

        #region IReportItemMeasurer Implementation

        public bool MeasureAndRelayout()
        {
            var hasChanged = false;

            if (_section.MeasuringRequired || _section.SplittedItem || _section.Continuation)
            {
                //// This code is just to trigger measuring.
                foreach (var reportItem in _section.Items)
                {
                    var measurer = _controlModel.ControlModel.GetMeasurer(reportItem);
                    // The non-short-circuit |= means every item is still measured after one has
                    // reported a change.
                    hasChanged |= measurer.MeasureAndRelayout();
                    _displacementManager.AdjustControlTop(reportItem);
                }
                // The container height is adjusted once, after all item tops have been moved.
                _displacementManager.AdjustContainerHeight();
            }

            return hasChanged;
        }

        #endregion
    }
}
