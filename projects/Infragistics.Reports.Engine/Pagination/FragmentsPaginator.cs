/*
 * Turns a stream of report fragments into physical pages laid out in rows and columns.
 * AppendFragment queues each new section in _awaitingSections and hands continuation sections to
 * the join manager. Once the queued height can fill a page, or the last fragment arrives,
 * EnoughForARowOfPages takes sections off the queue and splits the one that overflows.
 * ProcessARowOfPages then builds one page per column, and Project moves content wider than a page
 * onto later columns. Each finished page gets header, footer and filler, then goes to PagesManager
 * and PageCreatedHandler. Validate must run before ProcessFragment.
 */
namespace Infragistics.Reports.Engine.Pagination
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using Infragistics.Reports.Instance;
    using Infragistics.Reports.Interfaces.Render;

    /// <summary>
    /// The MEF export registers this class as an IEngineService, with ServiceType metadata so it
    /// can be found as the IFragmentPaginator implementation.
    /// </summary>
    [Export(typeof(IEngineService))]
    [ExportMetadata("ServiceType", typeof(IFragmentPaginator))]
    internal class FragmentsPaginator : ServiceModelFacade<IFragmentPaginator>, IFragmentPaginator
    {
        #region Private Fields

        /// <summary>
        /// Label text drawn by DebugFragment at the left edge of continuation sections;
        /// _splittingMark is drawn at the right edge of split sections.
        /// </summary>
        private readonly string _continuationMark = new string('<', 60);
        private readonly string _splittingMark = new string('>', 62);

        /// <summary>
        /// Both managers are created in Validate, so they stay null until it runs. The split
        /// manager cuts an awaiting section to a height, and the join manager tracks split sections
        /// and receives their continuations.
        /// </summary>
        private DisplacementManagerForJoin _displacementManagerForJoin;
        private DisplacementManagerForSplit _displacementManagerForSplit;

        /// <summary>
        /// Both are reloaded from FragmentsManager at the start of every row of pages; a null value
        /// means that part is not added to pages.
        /// </summary>
        private Section _pageHeader;
        private Section _pageFooter;

        /// <summary>
        /// Counts queued sections over every fragment processed, so it is zero at the last fragment
        /// only if no fragment ever carried a placeable section.
        /// </summary>
        private int _sectionCounter;

        /// <summary>
        /// Sections stay here until they are wholly placed; a split section stays at the head of
        /// the queue while its remainder is still to be laid out.
        /// </summary>
        private readonly IList<Section> _awaitingSections = new List<Section>();

        #endregion Private Fields

        #region Constructor

        [ImportingConstructor]
        internal FragmentsPaginator(IServiceModelManager serviceModel)
            : base(serviceModel)
        {
            DebugMode = false;
            ExtendSectionsToFillPage = true;
        }

        #endregion Constructor

        #region IFragmentPaginator members

        public event EventHandler<PageAvailableEventArgs> PageCreatedHandler;

        public event EventHandler<PageAvailableEventArgs> LastPageCreatedHandler;

        public bool DebugMode { get; set; }

        public bool ExtendSectionsToFillPage { get; set; }

        /// <summary>
        /// Clears only the page counters; queued sections, the section counter and the displacement
        /// managers are kept.
        /// </summary>
        public void Reset()
        {
            PageCount = 0;
            PageRow = 0;
            PageColumn = 0;
        }

        public void Validate()
        {
            // Rounding means a remaining width or height below half a pixel also counts as no
            // space.
            if (Math.Round(ContentAvailableWidth) <= 0 || Math.Round(ContentAvailableHeight) <= 0)
                throw new InternalEngineException(SR.NotEnoughSpaceForContentErrorMsg);

            // PageColumns rounds up unless the fractional part is at most 0.001, with a minimum of
            // 1. For example, content 1200 over 500 gives 2.4, so 3 columns; 1000.3 over 500 gives
            // 2.0006, so 2 columns.
            double pageColumns = ReportModel.ContentWidth / ContentAvailableWidth;

            PageColumns = Math.Max(
                1,
                (int)(pageColumns - (int)pageColumns <= 0.001 ? Math.Floor(pageColumns) : Math.Ceiling(pageColumns)));

            _displacementManagerForJoin = new DisplacementManagerForJoin();
            _displacementManagerForSplit = new DisplacementManagerForSplit();
        }

        /// <summary>
        /// In debug mode a fragment becomes one page of its own. Otherwise its sections are queued,
        /// and complete rows of pages are emitted for as long as the queue can fill them.
        /// </summary>
        public void ProcessFragment(Fragment fragment, bool lastFragment)
        {
            if (DebugMode)
            {
                DebugFragment(fragment);
                return;
            }

            AppendFragment(fragment);

            if (lastFragment && _sectionCounter == 0)
            {
                // No section has been included in the last fragment.

                CreateNewPage(true);
                PageRow += 1;
                PageColumn = 1;
                // An empty section is added because AddCurrentPage publishes only pages that hold
                // at least one section.
                CurrentPage.Sections.Add(new Section(new Infragistics.Reports.Section()));
                AddCurrentPage();

                if (PageCreatedHandler != null) PageCreatedHandler(null, new PageAvailableEventArgs(PageCount, null));
                if (LastPageCreatedHandler != null) LastPageCreatedHandler(null, new PageAvailableEventArgs(PageCount, null));
            }

            if (!_awaitingSections.Any()) return;

            IList<Section> sections;

            // Cancellation is checked once per row of pages, so a row that has started is always
            // completed.
            while (!CancelationStatus.IsCanceled && EnoughForARowOfPages(lastFragment, out sections))
            {
                _pageHeader = FragmentsManager.PageHeader;
                _pageFooter = FragmentsManager.PageFooter;
                PageColumn = 1; // every row of pages has PageColumns number of pages (even the last row)

                // Every column gets the same section list. On columns before the last, Project
                // moves out the items that fit and shifts the rest left, so each later column sees
                // what is left over.
                while (PageColumn <= PageColumns)
                {
                    ProcessARowOfPages(lastFragment, sections);
                    PageColumn += 1;
                }

                PageRow += 1;
            }
        }

        #endregion IFragmentPaginator members

        #region Helpers

        private double PageWidth { get { return ReportModel.PageSettings.OrientedWidth.InPixels; } }
        private double PageHeight { get { return ReportModel.PageSettings.OrientedHeight.InPixels; } }

        private bool Mirrored { get { return ReportModel.Margins != null && ReportModel.Margins.Mirrored; } }

        private double PageMarginTop { get { return ReportModel.TopMargin; } }
        private double PageMarginBottom { get { return ReportModel.BottomMargin; } }
        /// <summary>
        /// With mirrored margins, even-numbered pages swap left and right margins. The value
        /// depends on CurrentPage, so it follows the parity of whichever page is current at the
        /// time.
        /// </summary>
        private double PageMarginLeft
        {
            get
            {
                if (ReportModel.Margins == null) return 0;
                return Mirrored && CurrentPage != null && CurrentPage.PageNumber % 2 == 0
                           ? ReportModel.RightMargin
                           : ReportModel.LeftMargin;
            }
        }

        private double PageMarginRight
        {
            get
            {
                if (ReportModel.Margins == null) return 0;
                return Mirrored && CurrentPage != null && CurrentPage.PageNumber % 2 == 0
                           ? ReportModel.LeftMargin
                           : ReportModel.RightMargin;
            }
        }

        /// <summary>
        /// Swapping mirrored margins leaves their sum unchanged, so the width is the same on odd
        /// and even pages.
        /// </summary>
        private double ContentAvailableWidth { get { return PageWidth - PageMarginLeft - PageMarginRight; } }
        /// <summary>
        /// Visible page header and footer heights are always subtracted here, whatever the current
        /// page's HeaderAndFooter flag is.
        /// </summary>
        private double ContentAvailableHeight { get { return PageHeight - PageHeaderHeight - PageFooterHeight - PageMarginTop - PageMarginBottom; } }

        private double PageHeaderHeight
        {
            get
            {
                return ReportModel.PageHeader != null && ReportModel.PageHeader.Visible
                    ? ReportModel.PageHeader.Height.InPixels
                    : 0;
            }
        }

        private double PageFooterHeight
        {
            get
            {
                return ReportModel.PageFooter != null && ReportModel.PageFooter.Visible
                    ? ReportModel.PageFooter.Height.InPixels
                    : 0;
            }
        }

        private int PageCount { get; set; }
        private int PageRow { get; set; }
        private int PageColumn { get; set; }
        private int PageColumns { get; set; }
        private Page CurrentPage { get; set; }

        /// <summary>
        /// A continuation section never forces a break before itself. Report footer, group and
        /// detail sections use their own flag, and any other kind gives false.
        /// </summary>
        private static bool PageBreakBefore(Section section)
        {
            if (section.Continuation) return false;
            var reportFooterSection = section.RelatedSection as ReportFooterSection;
            if (reportFooterSection != null) return reportFooterSection.InsertPageBreakBefore;
            var groupSection = section.RelatedSection as GroupSection;
            if (groupSection != null) return groupSection.InsertPageBreakBefore;
            var detailSection = section.RelatedSection as DetailSection;
            return detailSection != null && detailSection.InsertPageBreakBefore;
        }

        /// <summary>
        /// A split section never forces a break after itself. Report header, group and detail
        /// sections use their own flag, and any other kind gives false.
        /// </summary>
        private static bool PageBreakAfter(Section section)
        {
            if (section.SplittedItem) return false;
            var reportHeaderSection = section.RelatedSection as ReportHeaderSection;
            if (reportHeaderSection != null) return reportHeaderSection.InsertPageBreakAfter;
            var groupSection = section.RelatedSection as GroupSection;
            if (groupSection != null) return groupSection.InsertPageBreakAfter;
            var detailSection = section.RelatedSection as DetailSection;
            return detailSection != null && detailSection.InsertPageBreakAfter;
        }

        /// <summary>
        /// On the last column the section itself is returned, holding whatever items earlier
        /// columns left in it. On other columns an empty copy receives each item whose right edge
        /// lies within the content width, and those items are removed from the original. Every
        /// other item is shifted left by that width. For example, with a width of 500, an item at
        /// 600–700 stays on column 1 and moves to 100–200, then goes to column 2.
        /// </summary>
        private Section Project(Section section)
        {
            if (PageColumn == PageColumns)
            {
                section.PositionXInPx = PageMarginLeft;
                return section;
            }

            var projectedSection = section.CreateNewEmptyReportItemBasedOn() as Section;

            if (projectedSection != null)
            {
                projectedSection.WidthInPx = ContentAvailableWidth;
                var itemsToProject = section.Items.ToList();

                foreach (ReportItem reportItem in itemsToProject)
                {
                    // Because items are moved out of the original section, the mutation carries
                    // over to the columns processed next.
                    if (reportItem.InstanceRect.Right < ContentAvailableWidth)
                    {
                        section.Items.Remove(reportItem);
                        projectedSection.Items.Add(reportItem);
                    }
                    else
                    {
                        // Straddling items are drawn on this column as copies. A table copy clips
                        // to this column's horizontal slice, starting at ContentAvailableWidth
                        // times the zero-based column index.
                        if (reportItem.InstanceRect.Left < ContentAvailableWidth)
                        {
                            var table = reportItem as Table;

                            if (table != null)
                            {
                                var projectedTable = table.CreateNewEmptyReportItemBasedOn() as Table;
                                if (projectedTable != null)
                                {
                                    foreach (TableRecord record in table.Records)
                                    {
                                        projectedTable.Records.Add(Project(record));
                                    }
                                    projectedTable.ClipX = ContentAvailableWidth * (PageColumn - 1);
                                    projectedTable.ClipW = ContentAvailableWidth;
                                    projectedSection.Items.Add(projectedTable);
                                }
                            }
                            else
                                projectedSection.Items.Add(reportItem.CreateNewEmptyReportItemBasedOn());
                        }

                        reportItem.PositionXInPx -= ContentAvailableWidth;
                    }
                }

                projectedSection.PositionXInPx = PageMarginLeft;
            }

            return projectedSection;
        }

        /// <summary>
        /// Returns an empty copy of the record for use in a clipped table.
        /// </summary>
        private TableRecord Project(TableRecord record)
        {
            DataContract.NotNull(this, "this");

            return record.CreateNewEmptyReportItemBasedOn() as TableRecord;
        }

        /// <summary>
        /// Works in two stages. Before the last fragment, it first checks that the queued heights
        /// can overflow a page, and otherwise returns false to wait for more input. It then takes
        /// sections in order, splitting each one to the space left on the page. A true result means
        /// the out list is ready to lay out as one row of pages.
        /// </summary>
        private bool EnoughForARowOfPages(bool lastFragment, out IList<Section> sections)
        {
            sections = new List<Section>();

            if (!_awaitingSections.Any()) return false;

            double headerRequiredHeight = 0;
            var awaitingSections = _awaitingSections.ToList();

            bool isHeaderAndFooter = awaitingSections.First().HeaderAndFooter;
            // Pages with header and footer get the height left after them. Other pages get the
            // page height minus the top and bottom margins. For example, page 1100, margins 50 and
            // 50, header 100 and footer 80 give 820 versus 1000.
            double maxHeightAllowed = isHeaderAndFooter
                                          ? ContentAvailableHeight
                                          : PageHeight - PageMarginTop - PageMarginBottom;

            // Pages can't be calculated until there are enough awaiting sections to fill up at least one page.

            if (!lastFragment)
            {
                double headerAvailableHeight = 0;
                bool hasEnough = false;

                foreach (Section section in awaitingSections)
                {
                    // A split section counts only its SafeHeight, since the rest of it is still to
                    // arrive.
                    headerAvailableHeight += section.SplittedItem ? section.SafeHeight : section.HeightInPx;

                    // && binds tighter than ||, so enough is reached when the header/footer mode
                    // changes while a page header or footer exists, or when the summed height
                    // passes the limit.
                    if (section.HeaderAndFooter != isHeaderAndFooter && (ReportModel.PageHeader != null || ReportModel.PageFooter != null) || headerAvailableHeight > maxHeightAllowed)
                    {
                        hasEnough = true;
                        break;
                    }

                    // The scan stops at a split section, because nothing queued after it can be
                    // placed before its remainder.
                    if (section.SplittedItem)
                        break;
                }

                if (!hasEnough)
                    return false;
            }

            foreach (Section awaitingSection in awaitingSections)
            {
                if (sections.Any()) // sections has at least one section on it
                {
                    // Before a section that needs a break, or before the report footer when a page
                    // footer exists, the current page ends and that section stays queued for the
                    // next one.
                    if (PageBreakBefore(awaitingSection) || awaitingSection.RelatedSection is ReportFooterSection && ReportModel.PageFooter != null)
                        return true;
                }

                maxHeightAllowed = awaitingSection.HeaderAndFooter
                                     ? ContentAvailableHeight
                                     : PageHeight - PageMarginTop - PageMarginBottom;

                // The split limit is the page height minus the height already used by sections
                // gathered for this page.
                _displacementManagerForSplit.NotifyNewInstanceToSplit(awaitingSection);

                Section splittedSection = _displacementManagerForSplit.Split(
                    maxHeightAllowed,
                    maxHeightAllowed - headerRequiredHeight);

                // A null split means the split manager needs more content. The page goes out now
                // only if it already holds sections.
                if (splittedSection == null)
                    return sections.Any(); // Needs more content to calculate the section content.

                bool needsToBeJoined = false;

                // The section leaves the queue when it fitted whole or has no height left.
                // Otherwise its remainder stays queued, the join manager is told of the progress,
                // and the page ends.
                if (splittedSection == awaitingSection || awaitingSection.HeightInPx <= 0)
                    _awaitingSections.Remove(awaitingSection);
                else
                {
                    needsToBeJoined = true;
                    _displacementManagerForJoin.NotifyProgress(_displacementManagerForSplit);
                }

                sections.Add(splittedSection);
                headerRequiredHeight += splittedSection.HeightInPx;

                if (needsToBeJoined || PageBreakAfter(awaitingSection)) return true;
            }

            return true;
        }

        /// <summary>
        /// The page's header/footer mode comes from its first section, and sections are stacked
        /// from below the page header, or from the top margin.
        /// </summary>
        private void ProcessARowOfPages(bool lastFragment, IEnumerable<Section> sections)
        {
            if (!sections.Any()) return;

            CreateNewPage(sections.First().HeaderAndFooter);

            double positionY = CurrentPage.Sections.Any() ? CurrentPage.Sections.Last().InstanceRect.Bottom : PageMarginTop;

            foreach (Section section in sections)
            {
                section.PositionXInPx = PageMarginLeft;
                section.PositionYInPx = positionY;
                section.WidthInPx = ContentAvailableWidth;

                CurrentPage.Sections.Add(Project(section));
                // Stacking uses the bottom of the positioned original section, not the projected
                // copy.
                positionY = section.InstanceRect.Bottom;
            }

            AddCurrentPage();

            // The last-page event fires once the final fragment's queue is empty; the
            // ProcessFragment loop runs this for every column of that row.
            if (lastFragment && !_awaitingSections.Any() && LastPageCreatedHandler != null)
                LastPageCreatedHandler(null, new PageAvailableEventArgs(PageCount, null));
        }

        private void AppendFragment(Fragment fragment)
        {
            // Page header and footer fragments are skipped, because those sections are read from
            // FragmentsManager per row.
            if (fragment.BelongsToPageHeader || fragment.BelongsToPageFooter)
                return;

            Section[] sections = fragment.Items.OfType<Section>().ToArray();

            foreach (Section section in sections)
            {
                // Sections are removed from the fragment so they belong only to this paginator
                // from now on.
                fragment.Items.Remove(section);

                if (section.Continuation)
                {
                    _displacementManagerForJoin.Join(section);
                }
                else
                {
                    _awaitingSections.Add(section);
                    _sectionCounter++;

                    // A split section is registered with the join manager, so continuation
                    // sections arriving in later fragments can be passed to Join.
                    if (section.SplittedItem)
                        _displacementManagerForJoin.NotifyNewInstanceToJoin(section);
                }
            }
        }

        /// <summary>
        /// PageCount is incremented and used as the page number. CurrentPage is set before
        /// AddPageHeader, so mirrored margins use the new page's parity.
        /// </summary>
        private void CreateNewPage(bool headerAndFooter)
        {
            var newPage = new Page(ReportModel.PageSettings);

            newPage.PageNumber = PageCount += 1;
            newPage.PageRow = PageRow;
            newPage.PageColumn = PageColumn;
            newPage.WidthInPx = PageWidth;
            newPage.HeightInPx = PageHeight;
            newPage.HeaderAndFooter = headerAndFooter;
            CurrentPage = newPage;
            AddPageHeader();
        }

        /// <summary>
        /// Pages without sections are dropped. The footer is added before the page goes to
        /// PagesManager and the event fires.
        /// </summary>
        private void AddCurrentPage()
        {
            if (CurrentPage != null && CurrentPage.Sections.Any())
            {
                AddPageFooter();
                PagesManager.AddNewPage(CurrentPage);
                if (PageCreatedHandler != null) PageCreatedHandler(null, new PageAvailableEventArgs(PageCount, null));
            }
        }

        private void AddPageHeader()
        {
            if (CurrentPage.HeaderAndFooter && _pageHeader != null)
            {
                _pageHeader.PositionXInPx = PageMarginLeft;
                _pageHeader.PositionYInPx = PageMarginTop;
                _pageHeader.WidthInPx = ContentAvailableWidth;

                CurrentPage.Sections.Add(Project(_pageHeader));
            }
        }

        private void AddPageFooter()
        {
            // Filling runs before the footer is appended, so the gap is measured from the last
            // content section.
            FillPageEmptySpaces();

            if (CurrentPage.HeaderAndFooter && _pageFooter != null)
            {
                _pageFooter.PositionXInPx = PageMarginLeft;
                // Anchored to the page bottom; for example, 1100 − 50 − 80 gives a footer top of
                // 970.
                _pageFooter.PositionYInPx = PageHeight - PageMarginBottom - _pageFooter.HeightInPx;
                _pageFooter.WidthInPx = ContentAvailableWidth;

                CurrentPage.Sections.Add(Project(_pageFooter));
            }
        }

        /// <summary>
        /// Fills the gap between the last section and the bottom of the content area. A content
        /// section is stretched to cover it. When the page is empty or ends with the page header, a
        /// filler section is added; in that case the colour test is false, so the filler is white.
        /// </summary>
        private void FillPageEmptySpaces()
        {
            Section lastSection = CurrentPage.Sections.LastOrDefault();
            double bottomY = lastSection == null ? PageMarginTop : lastSection.PositionYInPx + lastSection.HeightInPx;
            var backgroundColor = ExtendSectionsToFillPage && lastSection != null && !(lastSection.RelatedSection is PageHeaderSection)
                                ? new Color(lastSection.RelatedSection.Background.Value)
                                : new Color("White");

            // The footer height is reserved only on header/footer pages. For example, page 1100,
            // bottom margin 50 and footer 80 give 970; a last section ending at 800 then grows by
            // 170.
            var structureBottom = PageHeight - PageMarginBottom - (CurrentPage.HeaderAndFooter ? PageFooterHeight : 0);
            double height = structureBottom - bottomY;

            if (height > 0)
            {
                if (lastSection != null && !(lastSection.RelatedSection is PageHeaderSection))
                {
                    lastSection.HeightInPx += height;
                }
                else
                {
                    CurrentPage.Sections.Add(new Section
                    {
                        PositionXInPx = PageMarginLeft,
                        PositionYInPx = bottomY,
                        WidthInPx = ContentAvailableWidth,
                        HeightInPx = height,
                        RelatedSection = new Infragistics.Reports.Section()
                        {
                            Background = backgroundColor
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Publishes the whole fragment as one page sized to the fragment, with no header, footer
        /// or filling. For landscape the paper width and height are swapped, so the oriented size
        /// matches the fragment.
        /// </summary>
        private void DebugFragment(Fragment fragment)
        {
            if (!fragment.Items.Any())
                return;

            var fragmentWidth = new Measure(fragment.WidthInPx, Unit.Pixels);
            var fragmentHeight = new Measure(fragment.HeightInPx, Unit.Pixels);

            var pageSettings = new Infragistics.Reports.PageSettings()
            {
                Landscape = ReportModel.PageSettings.Landscape,
                PaperSize = new PaperSize()
                {
                    Width = ReportModel.PageSettings.Landscape ? fragmentHeight : fragmentWidth,
                    Height = ReportModel.PageSettings.Landscape ? fragmentWidth : fragmentHeight
                }
            };

            Page newPage = new Page(pageSettings);

            newPage.PageNumber = PageCount += 1;

            newPage.WidthInPx = fragment.WidthInPx;
            newPage.HeightInPx = fragment.HeightInPx;
            CurrentPage = newPage;

            while (fragment.Items.Any())
            {
                var item = fragment.Items.First();
                fragment.Items.Remove(item);
                Section section = item as Section;

                if (section != null)
                {
                    CurrentPage.Sections.Add(section);

                    section.Items.Add(new Infragistics.Reports.Instance.HorizontalLine(
                        new Infragistics.Reports.HorizontalLine()
                        {
                            LineColor = new Infragistics.Reports.Color("Blue"),
                            LineStyle = Infragistics.Reports.LineStyle.Solid,
                            LineThickness = new Measure(4, Unit.Pixels)
                        })
                    {
                        // A blue line at OverlappedHeight and a red line ending at SafeHeight mark
                        // those two heights. Setting ZIndex to the item count places each marker
                        // above the items already present.
                        PositionYInPx = section.OverlappedHeight,
                        WidthInPx = section.WidthInPx,
                        HeightInPx = 4,
                        ZIndex = section.Items.Count
                    });


                    section.Items.Add(new Infragistics.Reports.Instance.HorizontalLine(
                        new Infragistics.Reports.HorizontalLine()
                        {
                            LineColor = new Infragistics.Reports.Color("Red"),
                            LineStyle = Infragistics.Reports.LineStyle.Solid,
                            LineThickness = new Measure(4, Unit.Pixels)
                        })
                    {
                        PositionYInPx = section.SafeHeight - 4,
                        WidthInPx = section.WidthInPx,
                        HeightInPx = 4,
                        ZIndex = section.Items.Count
                    });

                    // Continuation sections get a 75-pixel label at the left edge, and split
                    // sections get one at the right edge, each as tall as the section.
                    if (section.Continuation)
                    {
                        section.Items.Add(new Infragistics.Reports.Instance.Label(
                            new Infragistics.Reports.Label()
                            {
                                Foreground = new Infragistics.Reports.Color("Black"),
                                FontWeight = Infragistics.Reports.FontWeight.Bold,
                                FontSize = new Measure(25, Unit.Points),
                                VerticalTextAlignment = VerticalAlign.Center
                            })
                        {
                            Text = _continuationMark,
                            WidthInPx = 75,
                            HeightInPx = section.HeightInPx,
                            ZIndex = section.Items.Count
                        });
                    }

                    if (section.SplittedItem)
                    {
                        section.Items.Add(new Label(
                            new Infragistics.Reports.Label()
                            {
                                Foreground = new Infragistics.Reports.Color("Black"),
                                FontWeight = Infragistics.Reports.FontWeight.Bold,
                                FontSize = new Measure(25, Unit.Points),
                                VerticalTextAlignment = VerticalAlign.Center
                            })
                        {
                            Text = _splittingMark,
                            PositionXInPx = section.WidthInPx - 75,
                            WidthInPx = 75,
                            HeightInPx = section.HeightInPx,
                            ZIndex = section.Items.Count
                        });
                    }
                }
            }

            PagesManager.AddNewPage(CurrentPage);
            if (PageCreatedHandler != null) PageCreatedHandler(null, new PageAvailableEventArgs(PageCount, null));
        }

        #endregion Helpers
    }
}
