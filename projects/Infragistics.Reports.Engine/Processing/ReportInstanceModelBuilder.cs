using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Reports.Expressions;
using Infragistics.Reports.Logging;

namespace Infragistics.Reports.Engine.Processing
{
    using NR = Infragistics.Reports;

	/// <summary>
	/// INTERNAL USE ONLY
	/// Component responsible for constructing a precise instance model of a report.
	/// </summary>
	[Export(typeof(IEngineService))]
	[ExportMetadata("ServiceType", typeof(IReportInstanceModelBuilder))]
	internal class ReportInstanceModelBuilder :
		ServiceModelFacade<IReportInstanceModelBuilder>, IReportInstanceModelBuilder
	{
		static readonly ILogger Logger = LogManager.GetLogger("Engine");

		/// **** FIELDS ****
		readonly IPendingMember<ReportSection> _rootMember;
		readonly IList<ReportSection> _orderedReportSectionsList;

		IReportItemProcessorHost _reportItemProcessorHost;
		GroupTraversal<ReportSection> _groupTraversal;

        /// ***** CONSTRUCTOR *****
		[ImportingConstructor]
        public ReportInstanceModelBuilder(IServiceModelManager serviceModel)
            : base(serviceModel)
        {
			// The ordered section list is built before the root member, because PendingMember
			// fills its queues from it inside its constructor.
			_orderedReportSectionsList = GetOrderedReportSectionsList();
			_rootMember = new PendingMember(ReportModel.ReportDefinition.Groups, _orderedReportSectionsList);
        }

		/// **** METHODS ****
		// Used to determine wether the current report is just a plain report with no data bounded, or a report that 
		// does have a bounded data. This mehod obviously affects the way the report def instance model is constructed.
		private bool IsADataBoundedReport { get { return _groupTraversal != null; } }

		private ReportSection CurrentTraversedSection { get { return _groupTraversal.CurrentRowMember; } }

		private Rectangle CurrentFragmentAvailableSpace { get { return FragmentsManager.CurrentFragmentAvailableSpace; } }



		// Builds the instance model for the current report model (synchronous call).
		public void BuildReport()
		{
            try
            {
				Logger.LogEvent(LogLevel.Trace, LogSR.ReportInstanceModelBuilder_BuildReportStart);

				BuildInit();

				// Page header and footer are built once and then reused by the fragments manager
				// for every page.
				Instance.Section pageHeaderInstance = FragmentsManager.PageHeader = BuildHeaderAndFooter(ReportModel.PageHeader);
				Instance.Section pageFooterInstance = FragmentsManager.PageFooter = BuildHeaderAndFooter(ReportModel.PageFooter);

				BuildSection(ReportModel.ReportHeader);
				// The page header is added after the report header, so the report header comes
				// first in the output.
				AddHeaderAndFooter(pageHeaderInstance);

				if (IsADataBoundedReport)
				{
					// A data-bound report emits the traversed sections one by one, in header,
					// detail, footer order. An unbound report renders the body once instead.
					while (!CancelationStatus.IsCanceled && TraverseToNextSection())
						BuildSection(CurrentTraversedSection);
				}
				else
				{
					BuildSection(ReportModel.ReportBody);
				}
				AddHeaderAndFooter(pageFooterInstance);

				BuildSection(ReportModel.ReportFooter);

				BuildDone();

                Logger.LogEvent(LogLevel.Trace, LogSR.ReportInstanceModelBuilder_BuildReportEnd);
            }
			catch (InternalEngineException ex)
			{
				Logger.Error(LogSR.ReportInstanceModelBuilder_InternalEngineException, ex);
				// Engine exceptions are logged and rethrown unchanged. Any other exception is
				// wrapped in an InternalProcessorException with a critical engine error message.
				throw;
			}
			catch (Exception ex)
			{
				Logger.Error(LogSR.ReportInstanceModelBuilder_Exception, ex);
				var error = new ReportItemProcessorEngineError(ReportModel.ReportDefinition, ErrorSeverity.Critical);
				string message = error.Message;
				throw new InternalProcessorException(message, ex);
			}
		}

		// Performs special initializations pre build stage
		private void BuildInit()
		{
			// These handlers are attached for one build only and detached again in BuildDone.
			FragmentPaginator.PageCreatedHandler += OnPageCreated;
			FragmentPaginator.LastPageCreatedHandler += OnLastPageCreated;
			FragmentsManager.FragmentAddedHanlder += OnFragmentAdded;

			_reportItemProcessorHost = new ReportItemProcessorHost(this);

			// only bounded reports have a Data source.
			if (!string.IsNullOrEmpty(ReportModel.ReportDefinition.DataSourceName))
			{
				// Only a report with a data source name gets a traversal. Without one,
				// IsADataBoundedReport stays false.
				IDataSourceCursor dataSource = _reportItemProcessorHost.GetReportDataSourceCursor(ReportModel.ReportDefinition);

				// When we are on invoice mode we cannot repeat our details than being one per page.
				bool repeatDetail = !Planner.IsInvoiceMode;

				_groupTraversal = new GroupTraversal<ReportSection>(dataSource, _rootMember, repeatDetail);
				
				// active the evaluation context service expressions for the current report is available.
				EvaluationContext.DataSourceAccessor = new ReportDataSourceAccessor(Planner.GetDataSourceFor(ReportModel.ReportDefinition).GetCursor(), DataSourceManager);
			}
		}

		// Performs special cleanup and done tasks pos build stage
		private void BuildDone()
		{
			// Fragments are finalized only when the build was not canceled. Cleanup of handlers
			// and data sources always runs.
			if (!CancelationStatus.IsCanceled)
				FragmentsManager.Finish();

			FragmentsManager.FragmentAddedHanlder -= OnFragmentAdded;
			FragmentPaginator.PageCreatedHandler -= OnPageCreated;
			FragmentPaginator.LastPageCreatedHandler -= OnLastPageCreated;
			ReportSession.ProcessingFinished = true;
			// Removal of report data sources served as input for processing.
			DataSourceManager.RemoveReportDataSources();

			_reportItemProcessorHost.RemoveDataSource(ReportModel.ReportDefinition);
			_reportItemProcessorHost = null;
			// Clearing the traversal makes IsADataBoundedReport false again after the build.
			_groupTraversal = null;
		}

		// builds the instance model of the page header section and page footer section
		private Instance.Section BuildHeaderAndFooter(PageSection pageSection)
		{
			if (pageSection == null || !pageSection.Visible || CancelationStatus.IsCanceled)
				return null;

			var reportWidth = new Rectangle { Right = ReportModel.ContentWidth, Height = pageSection.Height.InPixels };

			IReportItemProcessor processor = ControlModel.GetProcessor(pageSection, _reportItemProcessorHost);
			var instance = processor.ProcessItem(reportWidth) as Instance.Section;
			if (instance == null)
				return null;

			// First the instance model is measured and relayouted in order for the controls to fill the layout.
			IReportItemMeasurer measurer = ControlModel.GetMeasurer(instance);

			// because measure on layout have to be executed on the dispatcher follow a sync pattern;
			var mre = new System.Threading.ManualResetEvent(false);

			// Measuring and relayout have to run on the UI dispatcher. This thread blocks until
			// the dispatcher finishes, and the finally block sets the event even if measuring
			// throws. Calling this on the dispatcher thread itself would block forever.
			MeasuringThread.BeginInvoke(() =>
				{
					try
					{
						measurer.MeasureAndRelayout();
					}
					finally
					{
						mre.Set();
					}

				});

			mre.WaitOne();

			// The measured visibility is written back to the layout section. A section hidden here
			// is omitted and makes later calls return null.
			pageSection.Visible = instance.Visible;
			if (!instance.Visible)
				return null;

			// Page sections keep their designed height, whatever the measured content height.
			instance.SafeHeight = instance.HeightInPx = pageSection.Height.InPixels;
			instance.BelongsToPageHeader = pageSection is PageHeaderSection;
			instance.BelongsToPageFooter = pageSection is PageFooterSection;

			return instance;
		}

		// Adds an section instance that is a header or footer into the current fragment iteration
		private void AddHeaderAndFooter(Instance.Section instance)
		{
			if (instance == null || !instance.Visible)
				return;
			FragmentsManager.AddToCurrentFragment(instance, true);
		}

		// Builds the instance model of a given report section
		private void BuildSection(ReportSection reportSection)
		{
			if (reportSection == null || CancelationStatus.IsCanceled)
				return;

			IReportItemProcessor processor = ControlModel.GetProcessor(reportSection, _reportItemProcessorHost);

			// The processor may return the section in several pieces, one per call, sized to the
			// space left in the current fragment. The loop stops when the processor reports
			// Finished or asks for a new fragment.
			while (!CancelationStatus.IsCanceled && processor.ProcessingStatus != ProcessingStatus.Finished && processor.ProcessingStatus != ProcessingStatus.StartNewFragment)
			{
				var instance = processor.ProcessItem(CurrentFragmentAvailableSpace) as Instance.Section;
				// Pieces with zero height or hidden pieces are dropped without being added.
				if (instance != null && instance.HeightInPx > 0 && instance.Visible)
				{
					// NOTE: For report headers and footer we should ensure it completely fits otherwise we force a page break
					// because it cannot be split.
					bool pagebreak = instance.SplittedItem ||
						FragmentsManager.CurrentFragmentHeight + instance.HeightInPx >= FragmentsManager.MaximumFragmentHeight ||
						(processor.ProcessingStatus == ProcessingStatus.Finished &&
						(reportSection is ReportHeaderSection || reportSection is ReportFooterSection));

					FragmentsManager.AddToCurrentFragment(instance, pagebreak);
				}
			}
		}

		// Moves the pointer to the current traversal element.
		private bool TraverseToNextSection()
        {
			return _groupTraversal.DoNextTraverseStep();
        }

		// Maintains a precise order based upon the relationship among group section and the prece
		// databound sections generating a list with a correct order of items.
		private IList<ReportSection> GetOrderedReportSectionsList()
		{
			// The order is report header, all group headers, detail, all group footers, report
			// footer. Only the first report header, detail and report footer are kept.
			DataCollection<Section> sections = ReportModel.ReportDefinition.Sections;
			var reorderedSection = new List<ReportSection>();
			var reportHeader = sections.OfType<ReportHeaderSection>().FirstOrDefault();
			if (reportHeader != null)
				reorderedSection.Add(reportHeader);

			reorderedSection.AddRange(sections.OfType<GroupHeaderSection>().Cast<ReportSection>());

			var reportDetail = sections.OfType<DetailSection>().FirstOrDefault();
			if (reportDetail != null)
				reorderedSection.Add(reportDetail);

			reorderedSection.AddRange(sections.OfType<GroupFooterSection>().Cast<ReportSection>());

			var reportFooter = sections.OfType<ReportFooterSection>().FirstOrDefault();
			if (reportFooter != null)
				reorderedSection.Add(reportFooter);

			return reorderedSection;
		}


		/// ***** EVENT HUBS *****
		// Raised before the last page is created, this event allows the paginator to process the last fragment differently.
		void OnLastPageCreated(object sender, PageAvailableEventArgs e)
		{
			// Marks the fragments manager finished before the paginator handles the last page.
			FragmentsManager.Finished();
		}

		// Raised by thre fragments manager when it has completed a fragment or has determined the current fragment is a pagebreak.
		void OnPageCreated(object sender, PageAvailableEventArgs e)
		{
			if (PageCreatedHandler != null)
				PageCreatedHandler(null, e);
		}

		// Forwards each added fragment to the paginator.
		void OnFragmentAdded(object sender, FragmentAvailableEventArgs e)
		{
			FragmentPaginator.ProcessFragment(sender as Instance.Fragment, e.LastFragment);
		}

        /// <summary>
        /// INTERNAL USE ONLY.<br/>
        /// Raised when a page is avilable to be used by a paginator. That usually happens when the instrance model component
        /// has completed a page or it evaluates the current page as a pagebreak.
        /// </summary>
        public event EventHandler<PageAvailableEventArgs> PageCreatedHandler;

		/// ***** NESTED CLASSES *****
		///<summary>
		/// Simplified version of IPendingMember used in ReportInstanceModelBuilder. This class support an ordered list of sections to evaluate
		/// considering the relationship among data bounded sections and non bounded sections.
		/// This simplified version just uses ReportSection interface as it is not required for ReportDef instance model construction.
		///</summary>
        private class PendingMember : IPendingMember<ReportSection>
        {
            /// ***** FIELDS *****
			private readonly IList<ReportSection> _orderedReportSectionsList;
			/// <summary>
			/// Once set, Child reads as null, so AreMembersEmpty and the traversal treat the child
			/// as consumed until Refill clears the flag.
			/// </summary>
			private bool _childVisited;
            private IPendingMember<ReportSection> _child;

			/// ***** CONSTRUCTORS *****

			// Special constructor for root member.
			public PendingMember(IEnumerable<NR.Group> groups, IList<ReportSection> orderedReportSectionsList)
			{
				Headers = new List<ReportSection>();
				Details = new List<ReportSection>();
				Footers = new List<ReportSection>();
				// The root member has no group. Refill matches it against the empty name, so it
				// collects sections whose group name is empty.
				Group = null;

				_orderedReportSectionsList = orderedReportSectionsList;
				Refill();
				// for the time being only one child is supported, the structure is used to construct a linked list with reoccurring pattern.
				foreach (NR.Group currenderGroup in groups)
				{
					// Only the first group is linked as the child; any further sibling groups are
					// ignored.
					Child = new PendingMember(_orderedReportSectionsList, currenderGroup);
					break;
				}
			}

			// Special constructor for non root members.
            private PendingMember(IList<ReportSection> orderedReportSectionsList, NR.Group group)
            {
				Headers = new List<ReportSection>();
				Details = new List<ReportSection>();
				Footers = new List<ReportSection>();
                Group = group;

				_orderedReportSectionsList = orderedReportSectionsList;
				Refill();
				// for the time being only one child is supported, the structure is used to construct a linked list with reoccurring pattern.
				foreach (NR.Group currenderGroup in group.Children)
				{
					Child = new PendingMember(_orderedReportSectionsList, currenderGroup);
					break;
				}
            }

            /// ***** PROPERTIES *****
			public IList<ReportSection> Headers { get; private set; }

            /// ***** LOGIC *****
            public NR.Group Group { get; private set; }
            
            public IList<ReportSection> Details { get; private set; }
            
            public IList<ReportSection> Footers { get; private set; }

            public IPendingMember<ReportSection> Child
            {
                get
                {
                    if (_childVisited)
                        return null;
                    return _child;
                }
                private set { _child = value; }
            }

            public bool AreMembersEmpty
            {
                get { return Headers.Count == 0 && Details.Count == 0 && Footers.Count == 0 && Child == null; }
            }
			/// ** METHODS **
			// Re-fills the header, details and footers from the current section.
			public void Refill()
			{
				// Refill appends to the queues without clearing them, so it is called only once
				// they are drained or when the member is new. Group names are compared ignoring
				// case.
				foreach (ReportSection section in _orderedReportSectionsList)
				{
					string currentGroupName = string.Empty;
					if (Group != null)
						currentGroupName = Group.Name;

					var header = section as GroupHeaderSection;
					var footer = section as GroupFooterSection;
					var detail = section as DetailSection;

					if (header != null)
					{
						if (header.GroupName.Equals(currentGroupName, StringComparison.OrdinalIgnoreCase))
							Headers.Add(section);
						continue;
					}
					if (footer != null)
					{
						if (footer.GroupName.Equals(currentGroupName, StringComparison.OrdinalIgnoreCase))
							Footers.Add(section);
						continue;
					}
					if (detail != null && detail.GroupName.Equals(currentGroupName, StringComparison.OrdinalIgnoreCase))
						Details.Add(section);
				}
				// Clearing the flag comes before the recursive call, so the child is visible again
				// and its queues are refilled for the new parent record.
				_childVisited = false;
				if (Child != null)
					Child.Refill();
			}

			public void MarkChildAsVisited()
			{
				_childVisited = true;
			}
        }
    }
}
