/*
 * Lays out one report section over one or more processing steps. The constructor keeps only the
 * child controls whose definition rectangles overlap the section, sorted by top. Each ProcessItem
 * call builds a new section instance for the given boundaries. It first resumes the child
 * processors left suspended by the previous step, in the order of a snapshot of their indices, and
 * then continues with the next unstarted control in the sorted list. A child that reports
 * Suspended is stored by index and resumed on the next call. The DisplacementManagerForProcessing
 * is told about the new section instance and each visible child, computes control tops and adjusts
 * the final height.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Reports.Engine.Controls
{
	/// <summary>
	/// Performs the measurement and processing of a Section.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// The measurement process returns the section instance.
	/// </para>
	/// </remarks>
	internal class SectionProcessor : IReportItemProcessor
	{
		#region Constants
		/// <summary>
		/// Slack in pixels. It is added to each step's bottom so a control ending exactly on the
		/// boundary still fits, and it is the smallest height a next control needs before it is
		/// started.
		/// </summary>
		private const double Epsilon = 0.01;
		#endregion

		#region Members

		private readonly IControlModelManager                           _controlModel;
		private readonly IReportItemProcessorHost                       _processorHost;
		private readonly DisplacementManagerForProcessing               _displacementManager;
		private readonly Section									    _sectionDefinition;
		private readonly Rectangle                                      _sectionDefinitionRectangle;
		/// <summary>
		/// Holds the visible children sorted by definition top. An index into this array is also
		/// the key used by _sectionControlsRectangles and _suspendedProcessors.
		/// </summary>
		private readonly ReportItem[]									_sectionControlsToProcess;
		/// <summary>
		/// Definition rectangles parallel to _sectionControlsToProcess, computed once so later
		/// steps reuse them.
		/// </summary>
		private readonly Rectangle[]                                    _sectionControlsRectangles;

		/// <summary>
		/// Child processors that returned Suspended, keyed by control index. An entry is replaced
		/// while the child stays suspended and removed once it reports Finished.
		/// </summary>
		private readonly Dictionary<int, IReportItemProcessor>			_suspendedProcessors			= new Dictionary<int, IReportItemProcessor>();

		/// <summary>
		/// Status after the last ProcessItem call. Before the first call it holds the enum's
		/// default value.
		/// </summary>
		private ProcessingStatus										_processingStatus;
		/// <summary>
		/// Boundaries of the current step. AddCurrentControlInstance grows them downward when a
		/// child ends below them.
		/// </summary>
		private Rectangle												_currentStepBoundaries;
		private Instance.Section										_currentInstanceSection;
		/// <summary>
		/// Snapshot of the suspended indices taken at the start of each step, so entries added or
		/// removed during the step do not change what gets resumed.
		/// </summary>
		private int[]													_sectionControlsToRestore;

		/// <summary>
		/// Index of the last control started in the sorted pass, or -1 before any. It persists
		/// across steps, so a later step continues right after it.
		/// </summary>
		private int														_lastProcessedControlIndex		= -1;
		/// <summary>
		/// Position reached in _sectionControlsToRestore. It is reset to -1 at the start of every
		/// step.
		/// </summary>
		private int														_lastRestoredControlIndex		= -1;
		private int														_currentControlIndex;
		private ReportItem												_currentControlDefinition;
		private Rectangle                                               _currentControlInstanceRectangle;

		private IReportItemProcessor									_currentControlProcessor;					
		private Instance.ReportItem										_currentControlInstance;

		#endregion

		#region Constructor
		public SectionProcessor(Section section, IReportItemProcessorHost processorHost, IControlModelManager controlModel)
		{
		    DataContract.NotNull(section, "section");
            DataContract.NotNull(processorHost, "processorHost");

		    // _processorHost must be assigned before GetRectangle(_sectionDefinition) runs,
		    // because a section's rectangle reads ContentWidth through the host.
		    _processorHost          = processorHost;
            _controlModel           = controlModel;
		    _displacementManager    = new DisplacementManagerForProcessing();

		    _sectionDefinition      = section;
		    // The section's right edge is the report content width, not its definition right, and
		    // IsVisible tests children against this rectangle, so it must be set before the filter
		    // below.
		    _sectionDefinitionRectangle = GetRectangle(_sectionDefinition);

		    _sectionControlsToProcess = section.Children.OfType<ReportItem>()
		        .Where(IsVisible)
		        .OrderBy(GetTop)
		        .ToArray();

            _sectionControlsRectangles = _sectionControlsToProcess.Select(GetRectangle).ToArray();
		}

		#endregion

        #region IReportItemProcessor Members

	    public IReportItemProcessorHost ProcessorHost
	    {
            get { return _processorHost; }
        }

        public ReportItem ReportItemDefinition
        {
            get { return _sectionDefinition; }
		}

		public ProcessingStatus ProcessingStatus
		{
			get { return _processingStatus; }
		}

		/// <summary>
		/// Sets the cancellation flag that the loop in ProcessItem checks before each control.
		/// </summary>
		public void Cancel()
		{
			_controlModel.CancelationStatus.Cancel();
		}

        /// <summary>
        /// Runs one step: it initializes a fresh section instance, adds children until canceled or
        /// until MoveToNextControlToProcess declines, then sets ProcessingStatus. Callers call
        /// again with new boundaries while the status is Suspended.
        /// </summary>
        public Instance.ReportItem ProcessItem(Rectangle boundaries)
		{
		    try
		    {
                InitializeCurrentProcessingStep(boundaries);

		        while (!ReportIsCanceled && MoveToNextControlToProcess())
		        {
		            AddCurrentControlInstance();
		        }

                FinalizeCurrentProcessingStep();

		        return _currentInstanceSection;
		    }
		    catch (InternalEngineException)
		    {
		        // Engine exceptions from children are rethrown unchanged so their type and error
		        // survive.
		        throw;
		    }
		    catch (Exception ex)
		    {
		        // Any other failure is wrapped in an InternalProcessorException carrying a
		        // critical error for this section.
		        var engineError = new ReportItemProcessorEngineError(ReportItemDefinition, ErrorSeverity.Critical);
		        throw new InternalProcessorException(engineError.Message, ex);
		    }
		}

		#endregion

		#region Processor factories
		/// <summary>
		/// Each section type gets its own factory attribute, and all of them build the same
		/// processor. The cast throws if the item is not of the attributed type.
		/// </summary>
		[ControlProcessorFactory(typeof(Section))]
		internal static IReportItemProcessor SectionProcessorFactory(ReportItem item, IReportItemProcessorHost host, IControlModelManager controlModel)
		{
			return new SectionProcessor((Section)item, host, controlModel);
		}

		[ControlProcessorFactory(typeof(DetailSection))]
		internal static IReportItemProcessor DetailSectionProcessorFactory(ReportItem item, IReportItemProcessorHost host, IControlModelManager controlModel)
		{
			return new SectionProcessor((DetailSection)item, host, controlModel);
		}

		[ControlProcessorFactory(typeof(ReportSection))]
		internal static IReportItemProcessor ReportSectionProcessorFactory(ReportItem item, IReportItemProcessorHost host, IControlModelManager controlModel)
		{
			return new SectionProcessor((ReportSection)item, host, controlModel);
		}

		[ControlProcessorFactory(typeof(ReportHeaderSection))]
		internal static IReportItemProcessor ReportHeaderSectionProcessorFactory(ReportItem item, IReportItemProcessorHost host, IControlModelManager controlModel)
		{
			return new SectionProcessor((ReportHeaderSection)item, host, controlModel);
		}

		[ControlProcessorFactory(typeof(ReportFooterSection))]
		internal static IReportItemProcessor ReportFooterSectionProcessorFactory(ReportItem item, IReportItemProcessorHost host, IControlModelManager controlModel)
		{
			return new SectionProcessor((ReportFooterSection)item, host, controlModel);
		}

		[ControlProcessorFactory(typeof(GroupSection))]
		internal static IReportItemProcessor GrouptSectionProcessorFactory(ReportItem item, IReportItemProcessorHost host, IControlModelManager controlModel)
		{
			return new SectionProcessor((GroupSection)item, host, controlModel);
		}

		[ControlProcessorFactory(typeof(GroupHeaderSection))]
		internal static IReportItemProcessor GrouptHeaderSectionProcessorFactory(ReportItem item, IReportItemProcessorHost host, IControlModelManager controlModel)
		{
			return new SectionProcessor((GroupHeaderSection)item, host, controlModel);
		}

		[ControlProcessorFactory(typeof(GroupFooterSection))]
		internal static IReportItemProcessor GroupFooterSectionProcessorFactory(ReportItem item, IReportItemProcessorHost host, IControlModelManager controlModel)
		{
			return new SectionProcessor((GroupFooterSection)item, host, controlModel);
		}

		[ControlProcessorFactory(typeof(PageSection))]
		internal static IReportItemProcessor PageSectionProcessorFactory(ReportItem item, IReportItemProcessorHost host, IControlModelManager controlModel)
		{
			return new SectionProcessor((PageSection)item, host, controlModel);
		}

		[ControlProcessorFactory(typeof(PageHeaderSection))]
		internal static IReportItemProcessor PageHeaderSectionProcessorFactory(ReportItem item, IReportItemProcessorHost host, IControlModelManager controlModel)
		{
			return new SectionProcessor((PageHeaderSection)item, host, controlModel);
		}

		[ControlProcessorFactory(typeof(PageFooterSection))]
		internal static IReportItemProcessor PageFooterSectionProcessorFactory(ReportItem item, IReportItemProcessorHost host, IControlModelManager controlModel)
		{
			return new SectionProcessor((PageFooterSection)item, host, controlModel);
		}
		#endregion

		#region Helper methods
		/// <summary>
		/// Instance geometry in pixels: right and bottom are position plus size.
		/// </summary>
		private static double GetLeft(Instance.ReportItem controlInstance)
		{
			return controlInstance.PositionXInPx;
		}
		private static double GetRight(Instance.ReportItem controlInstance)
		{
			return controlInstance.PositionXInPx + controlInstance.WidthInPx;
		}
		private static double GetTop(Instance.ReportItem controlInstance)
		{
			return controlInstance.PositionYInPx;
		}
		private static double GetBottom(Instance.ReportItem controlInstance)
		{
			return controlInstance.PositionYInPx + controlInstance.HeightInPx;
		}

		private static Rectangle GetRectangle(Instance.ReportItem controlInstance)
		{
            return new Rectangle
            {
                Left    = GetLeft(controlInstance),
                Top     = GetTop(controlInstance),
                Right   = GetRight(controlInstance),
                Bottom  = GetBottom(controlInstance)
            };
		}

		/// <summary>
		/// A section spans from its left to the content width; any other control uses its
		/// DefinitionRect as is.
		/// </summary>
		private Rectangle GetRectangle(ReportItem controlDefinition)
		{
            var section = controlDefinition as Section;
		    if (section != null)
            {
                return new Rectangle
                {
                    Left    = GetLeft(section),
                    Top     = GetTop(section),
                    Right   = ContentWidth,
                    Bottom  = GetBottom(section)
                };
            }
            else
            {
                return new Rectangle
                {
                    Left    = GetLeft(controlDefinition),
                    Top     = GetTop(controlDefinition),
                    Right   = GetRight(controlDefinition),
                    Bottom  = GetBottom(controlDefinition)
                };  
            }
		}

		/// <summary>
		/// Controls lying wholly outside the section's rectangle are dropped from processing for
		/// good.
		/// </summary>
		private bool IsVisible(ReportItem item)
		{
            return _sectionDefinitionRectangle.Overlaps(GetRectangle(item));
		}

	    private static double GetLeft(ReportItem controlDefinition)
	    {
	        return controlDefinition.DefinitionRect.Left;
	    }

	    private static double GetRight(ReportItem controlDefinition)
	    {
	        return controlDefinition.DefinitionRect.Right;
	    }

	    private static double GetTop(ReportItem controlDefinition)
	    {
	        return controlDefinition.DefinitionRect.Top;
	    }

	    private static double GetBottom(ReportItem controlDefinition)
	    {
	        return controlDefinition.DefinitionRect.Bottom;
	    }

	    /// <summary>
	    /// Called at the start of every ProcessItem call, before any control is moved to or added.
	    /// </summary>
	    private void InitializeCurrentProcessingStep(Rectangle boundaries)
		{
			DataContract.NotNull(boundaries, "boundaries");

			_currentStepBoundaries = boundaries;
			_sectionControlsToRestore = _suspendedProcessors.Keys.ToArray();
			_lastRestoredControlIndex = -1;

            // Height starts at the definition height minus the displacement manager's accumulated
            // progress, for example 200 − 120 = 80. HeaderAndFooter is false only for page, report
            // header and report footer sections. Continuation is true when the previous step ended
            // Suspended.
            _currentInstanceSection = new Instance.Section(_sectionDefinition)
			{
				PositionXInPx	= _currentStepBoundaries.Left,
				PositionYInPx	= _currentStepBoundaries.Top,
				WidthInPx		= _currentStepBoundaries.Width,
                HeightInPx      = _sectionDefinitionRectangle.Height - _displacementManager.AccumulatedDefinitionProgress,

				HeaderAndFooter	= !(_sectionDefinition is PageSection) && 
				                  !(_sectionDefinition is ReportHeaderSection) && 
				                  !(_sectionDefinition is ReportFooterSection),

				Continuation    = _processingStatus == ProcessingStatus.Suspended,
			};

			// Bindings are resolved here, before MoveToNextControlToProcess and
			// FinalizeCurrentProcessingStep read the instance's Visible flag.
			_processorHost.ResolveBindings(_currentInstanceSection);

		    _displacementManager.NotifyNewInstanceToProcess(_currentInstanceSection);
		}

		/// <summary>
		/// The step is Finished when the instance is hidden, or when no child is suspended and the
		/// last sorted index has been started. For example, with 3 controls and the last index at 2
		/// and none suspended, the status is Finished. With no controls, -1 ≥ -1 also gives
		/// Finished.
		/// </summary>
		private void FinalizeCurrentProcessingStep()
		{
			_processingStatus = (!_currentInstanceSection.Visible) ||
				((_suspendedProcessors.Count == 0) && (_lastProcessedControlIndex >= (_sectionControlsToProcess.Length - 1))) ?
				ProcessingStatus.Finished : ProcessingStatus.Suspended;
			_currentInstanceSection.SplittedItem = _processingStatus == ProcessingStatus.Suspended;

            _displacementManager.AdjustContainerHeight();
		}

		private bool MoveToNextControlToProcess()
		{
			// A hidden section adds no children, except a PageSection, which still processes them.
			if (!_currentInstanceSection.Visible && !(_sectionDefinition is PageSection))
			{
				return false;
			}

			// Resuming goes on while positions remain in the snapshot. For example, with snapshot
			// {2} and the last started index at 4, the first call resumes control 2 and leaves 4
			// unchanged; the next call finds position 0 + 1 out of range and moves on to control
			// 5.
			var isRestoringControlBeingProcessed =	_sectionControlsToRestore.Length > 0 &&
													0 <= _lastRestoredControlIndex + 1 &&
													_lastRestoredControlIndex + 1 < _sectionControlsToRestore.Length;

			// Only the counter of the pass in use moves forward: the first value is the next
			// snapshot position, and the second is the next sorted index.
			var nextMainLoopControlIndex    = isRestoringControlBeingProcessed ? _lastRestoredControlIndex + 1 : _lastRestoredControlIndex;
			var nextRestoringLoopControlIndex = isRestoringControlBeingProcessed ? _lastProcessedControlIndex : _lastProcessedControlIndex + 1;
			var nextIndex = isRestoringControlBeingProcessed ? _sectionControlsToRestore[nextMainLoopControlIndex] : nextRestoringLoopControlIndex;

			if(_sectionControlsToProcess.Length <= 0 || nextIndex < 0 || nextIndex >= _sectionControlsToProcess.Length)
			{
				return false;
			}

			var nextControl			= _sectionControlsToProcess[nextIndex];
            var nextControlRectangle = _sectionControlsRectangles[nextIndex];
		    // Continuation is passed on so the displacement manager can compute the top of a
		    // resumed control differently from a new one.
		    var nextControlBoundaries = GetControlBoundaries(nextIndex, isRestoringControlBeingProcessed);

		    // hide the item if not enough space was found in this step for its top to be processed AND any other
		    // controls have already been added
            if (_currentInstanceSection.Items.Any() && nextControlBoundaries.Height < Epsilon)
                return false;

            // A new control whose top lies below the bottom of any still-suspended control waits
            // for a later step. For example, if a suspended control spans 0..50 and the next top
            // is 60, nothing more is started now.
            if (_suspendedProcessors.Any() && nextControlRectangle.Top > _suspendedProcessors.Keys.Min(i => _sectionControlsRectangles[i].Bottom))
		        return false;

			// A resumed control keeps its stored processor, while a new control gets one from the
			// host.
			IReportItemProcessor processor =	isRestoringControlBeingProcessed ?
								_suspendedProcessors[nextIndex] :
								_processorHost.GetReportItemProcessorFor(nextControl, true);

			Instance.ReportItem instance = processor.ProcessItem(nextControlBoundaries);
			// A null instance ends the step without advancing any index, so the same control is
			// tried again on the next call.
			if(instance == null)
			{
				return false;
			}

			// Indices and the current control state are committed only after the child produced an
			// instance.
			_lastRestoredControlIndex = nextMainLoopControlIndex;
			_lastProcessedControlIndex = nextRestoringLoopControlIndex;
			_currentControlIndex = nextIndex;

			_currentControlProcessor = processor;
			_currentControlDefinition = nextControl;
			_currentControlInstance = instance;
		    _currentControlInstanceRectangle = GetRectangle(_currentControlInstance);

			return true;
		}

		/// <summary>
		/// Gets a value indicating whether the report generation has been canceled.
		/// </summary>
		private bool ReportIsCanceled
		{
			get
			{
				return _controlModel.CancelationStatus.IsCanceled; ;
			}
		}

		/// <summary>
		/// Records the instance that MoveToNextControlToProcess just produced into the section and
		/// into the step's bookkeeping.
		/// </summary>
		private void AddCurrentControlInstance()
		{		
			// Z-order follows declaration order among all children, not the sorted top order.
			_currentControlInstance.ZIndex = GetOriginalControlZIndex(_currentControlDefinition);

			if (_currentControlInstance.Visible)
			{
				_currentInstanceSection.Items.Add(_currentControlInstance);
                _currentInstanceSection.MeasuringRequired |= MeasuringRequiered(_currentControlDefinition);
			}

		    // The section height grows to the child's bottom even when the child is hidden.
		    _currentInstanceSection.HeightInPx = Math.Max(_currentInstanceSection.HeightInPx,
		                                                  _currentControlInstance.InstanceRect.Bottom);

		    // The step boundary grows by the overflow plus Epsilon so later controls still fit.
		    // For example, a height of 300 and a child bottom of 320 grow it by 20.01.
		    if (_currentControlInstanceRectangle.Bottom > _currentStepBoundaries.Height)
                _currentStepBoundaries.ResizeBy(0, _currentControlInstanceRectangle.Bottom - _currentStepBoundaries.Height + Epsilon);

            // update processor
			switch (_currentControlProcessor.ProcessingStatus)
			{
				// Statuses other than Finished and Suspended leave the dictionary unchanged.
				case ProcessingStatus.Finished:
					if (_suspendedProcessors.ContainsKey(_currentControlIndex))
					{
						_suspendedProcessors.Remove(_currentControlIndex);
					}
					break;

				case ProcessingStatus.Suspended:
					_suspendedProcessors[_currentControlIndex] = _currentControlProcessor;
					break;
			}

			_currentInstanceSection.RequiresPostProcessing |= _currentControlInstance.RequiresPostProcessing;

			// Only visible children feed the displacement manager's height adjustment.
			if (_currentControlInstance.Visible)
				_displacementManager.NotifyControlMeasures(_currentControlInstance);
		}

		/// <summary>
		/// Tables, and labels with CanGrow, mark the section as needing measurement.
		/// </summary>
		private static bool MeasuringRequiered(ReportItem item)
		{
            var l = item as Label;
			var t = item as Table;

			return t != null || (l != null && l.CanGrow);
		}

		/// <summary>
		/// Gets the position of the definition among the section's ReportItem children. If the
		/// definition is not found, FirstOrDefault yields 0.
		/// </summary>
		private int GetOriginalControlZIndex(ReportItem controlDefinition)
		{
			return _sectionDefinition.Children
				.OfType<ReportItem>()
				.Select((control, index) => control == controlDefinition ? index : -1)
				.FirstOrDefault(i => i >= 0);
		}

		/// <summary>
		/// Left comes from the definition, right from the step, top from the displacement manager,
		/// and bottom is the step height plus Epsilon.
		/// </summary>
		private Rectangle GetControlBoundaries(int currentControlIndex, bool continuation)
		{
            return new Rectangle
            {
                Left    = _sectionControlsRectangles[currentControlIndex].Left,
                Right   = _currentStepBoundaries.Right,
                Top     = _displacementManager.ComputeControlTop(_sectionControlsToProcess[currentControlIndex], continuation),
                Bottom  = _currentStepBoundaries.Height + Epsilon
            };
		}

	    /// <summary>
	    /// The design surface width is used when DesignTimeSettings exist, otherwise the oriented
	    /// page width, minus each margin clamped at zero. For example, 816 − 96 − 96 = 624.
	    /// </summary>
	    private double ContentWidth
	    {
            get
            {
                var marginLeft = _processorHost.ReportDefinition.Margin == null ? 0 :
                                 Math.Max(0, _processorHost.ReportDefinition.Margin.Left.InPixels);

                var marginRight = _processorHost.ReportDefinition.Margin == null ? 0 :
                                 Math.Max(0, _processorHost.ReportDefinition.Margin.Right.InPixels);

                var actualWidth = _processorHost.ReportDefinition.DesignTimeSettings != null ?
                                    _processorHost.ReportDefinition.DesignTimeSettings.DesignSurfaceWidth.InPixels :
                                    _processorHost.ReportDefinition.PageSettings.OrientedWidth.InPixels;

                return actualWidth - marginLeft - marginRight;
            }
	    }
		#endregion
	}
}
