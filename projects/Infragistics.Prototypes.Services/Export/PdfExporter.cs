/*
 * Builds a landscape A4 PDF report for a project: an optional table-of-contents section, then one
 * page per entry holding that entry's screenshot. GenerateDocument first builds the export model
 * asynchronously, creates the shared styles from it, and then runs SavePdfFile on the thread pool.
 * SavePdfFile sets up bookmark levels, adds the sections and publishes the file while a progress
 * reporter is attached. The per-page header, footer and image methods all read the _pdfStyles
 * field, so it must be set before any of them run. Screenshots are rendered on the UI thread,
 * converted to GDI+ images and cached by thumbnail id.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Flow;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.Preferences.Printing;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Utils;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services.Impl;
using Size = Infragistics.Documents.Reports.Graphics.Size;

namespace Infragistics.Prototypes.Services.Export
{
    public class PdfExporter
    {
        // This class is not intended to represent a reuasble pdf exporter but just encapsulate the report logic
        
        private const int IndentationPoints = 20;
        /// <summary>
        /// Width in points of each footer grid column that holds the date, and also of the
        /// page-number column in state footers.
        /// </summary>
        private const int FooterDateWidth = 70;
        /// <summary>
        /// Left and right inset in points shared by the TOC title band, the TOC flow and the right
        /// edges of TOC rows and separator lines.
        /// </summary>
        private const int TitleMargins = 30;
        /// <summary>
        /// Only the left and right values (50 and 40) are nonzero; GetUsableAreaInPixels subtracts
        /// these from the page size to find the area a screenshot may fill.
        /// </summary>
        private readonly Margins _pageMarginsInPoints = new Margins(50.0f, 40.0f, 0.0f, 0.0f);
        private readonly IEnvironmentServices _environmentServices;
        private readonly IEventAggregator _eventAggregator;
        private readonly IDocumentTypeServices _documentTypeServices;
        /// <summary>
        /// Keyed by ThumbnailId, so entries that share a thumbnail reuse one image; the dictionary
        /// is never cleared, so images stay cached across exports made with the same instance.
        /// </summary>
        private readonly Dictionary<string, Image> _imageCache;

        /// <summary>
        /// Assigned at the start of each GenerateDocument call and read by every header, footer and
        /// TOC method.
        /// </summary>
        private PdfStyles _pdfStyles;

        public PdfExporter(IEnvironmentServices environmentServices, IEventAggregator eventAggregator, IDocumentTypeServices documentTypeServices)
        {
            this._environmentServices = environmentServices;
            this._eventAggregator = eventAggregator;
            this._documentTypeServices = documentTypeServices;
            this._imageCache = new Dictionary<string, Image>();
        }

        /// <summary>
        /// The model builder reports progress through exportProgressReport, which is attached
        /// before the model is built. The styles depend on whether the content has non-Latin
        /// Unicode characters, so they can only be created after the model exists.
        /// </summary>
        public async Task<ExportServiceResult> GenerateDocument(Project project, Dictionary<DocRef, IEnumerable<string>> selectedFiles, bool includeAnnotation, string folder, string fileName)
        {
            PdfProgressReporter exportProgressReport = new PdfProgressReporter(this._eventAggregator, project, folder);
            ExportServiceResult result = new ExportServiceResult();
            PdfExporterModelBuilder builder = new PdfExporterModelBuilder(this._environmentServices, this._documentTypeServices);
            exportProgressReport.AttachToBuilder(builder);

            PdfExportViewModel model = new PdfExportViewModel(await builder.GetPdfExportModel(project, selectedFiles, includeAnnotation));
            this._pdfStyles = new PdfStyles(model.HasUnicodeNonLatinCharactersInContent);
            await TaskEx.Run(() => this.SavePdfFile(model, folder, fileName, exportProgressReport));
            return result;
        }

        /// <summary>
        /// Runs on a pool thread and returns the combined path of the written PDF.
        /// </summary>
        private string SavePdfFile(PdfExportViewModel pdfModel, string folder, string fileName, PdfProgressReporter exportProgressReport)
        {
            Report report = new Report();
            report.Preferences.Printing.PaperOrientation = PaperOrientation.Landscape;

            //The following loop is a workaround
            //to ensure that PdfBookmarkLevelCollection.Add works fine
            List<PdfExportTableOfContentsEntry> tocEntryList = pdfModel.GetEntryList().ToList();
            // Adds one bookmark level per indentation depth, capped at 9; for example, a deepest
            // indentation of 2 gives 3 levels. It needs at least one entry, because Max throws on
            // an empty sequence.
            for (int i = 0; i < tocEntryList.Max(l => l.Indentation) + 1; i++)
            {
                if (i < 9) // 9 is the max number of levels allowed
                {
                    report.Bookmarks.AddLevel();
                }
            }
            
            if (pdfModel.ShouldDisplayToc)
            {
                this.CreateTableOfContentsSection(report, pdfModel);
            }

            // The states section is always added, after the TOC section when there is one, so TOC
            // page numbers refer to the state pages.
            this.CreateStatesSection(report, pdfModel, exportProgressReport);
            string fullFileName = System.IO.Path.Combine(folder, fileName);
            // The reporter is attached before Publish so that it receives the report's progress
            // while the file is written, and it is detached only after Finish.
            exportProgressReport.AttachToReport(report, tocEntryList.Count);

            report.Publish(fullFileName, FileFormat.PDF);
            exportProgressReport.Finish();
            exportProgressReport.DetachFromReport(report);

            return fullFileName;
        }

        #region toc page layout + related methods

        /// <summary>
        /// Builds a repeating header with the TOC title and the upper-cased project name framed by
        /// thick top and bottom rules. The rules are centred by measuring the name first and then
        /// setting equal side margins.
        /// </summary>
        private void AddTableOfContentsHeader(ISection reportSection, string projectName)
        {
            ISectionHeader header = reportSection.AddHeader();

            header.Height = 100;
            header.Repeat = true;

            // In landscape orientation the page height of the A4 size is used as the horizontal
            // extent.
            float pageWidth = reportSection.PageSize.Height;
            float bandWidth = pageWidth - (TitleMargins * 2);

            //This band object using TitleMargins - Regarding Title and hyperlink
            IBand band = header.AddBand(TitleMargins, TitleMargins, 0);
            band.Width = new FixedWidth(bandWidth);

            IText headerText = band.AddText();
            headerText.AddContent(SR.PdfExporterTableOfContents, this._pdfStyles.TocTitleStyle);
            headerText.Alignment = TextAlignment.Center;

            IText appInfoText = band.AddText();
            appInfoText.Alignment = TextAlignment.Center;
            appInfoText.AddContent(projectName.ToUpperInvariant(), this._pdfStyles.TitleStyle);
            appInfoText.Heading = TextHeading.H1;

            //The objective here is to center the horizontal rule using as its width the text width + 2 * its text padding 
            appInfoText.Width = AutoWidth.Instance;
            // The text must already have AutoWidth when it is measured so that its natural width
            // is returned; the padding and margins are set afterwards from that result.
            Size textSize = appInfoText.Measure();

            float borderWidth = textSize.Width + 2 * 10;
            // For example, with a band width of 782 and a text width of 200, the border is 220
            // wide and each side margin is 281.
            float horizontalMargin = (bandWidth - borderWidth) / 2;

            appInfoText.Paddings = new Paddings
            {
                Left = 10,
                Right = 10
            };

            appInfoText.Margins = new Margins
            {
                Left = horizontalMargin,
                Right = horizontalMargin,
                Top = 5,
                Bottom = 50
            };
            
            appInfoText.Borders.Top = new Border(new Pen(Colors.Black, 6));
            appInfoText.Borders.Bottom = new Border(new Pen(Colors.Black, 6));
        }

        /// <summary>
        /// Both TOC and state footers start from this 30-point repeating footer with a light grey
        /// dash-dot-dot rule near its top, and add their own grid below it.
        /// </summary>
        private ISectionFooter AddCommonFooter(ISection section)
        {
            ISectionFooter footer = section.AddFooter();
            footer.Height = 30;
            footer.Repeat = true;

            IRule footerLine = footer.AddRule(0, 5, 0);
            footerLine.Pen = new Pen(Colors.GetColor("LightGray"), DashStyle.DashDotDot);
              
            return footer;
        }

        /// <summary>
        /// Two columns: the left one fills the page width minus the date column and holds the
        /// duplicate-entry footnote, and the right one holds the date.
        /// </summary>
        private void AddTableOfContentsFooter(ISection section, PdfExportViewModel pdfExportModel)
        {
            ISectionFooter footer = this.AddCommonFooter(section);
            IGrid grid = footer.AddGrid(0, 10, 0);
            IGridColumn leftColumn = grid.AddColumn();
            leftColumn.Width = new FixedWidth(section.PageSize.Height - FooterDateWidth);

            IGridColumn rightColumn = grid.AddColumn();
            rightColumn.Width = new FixedWidth(FooterDateWidth);
            
            IGridRow firstRow = grid.AddRow();

            // The footnote explains the " *" marks that AddSceneName adds to duplicated entries,
            // so it is shown only when at least one entry is marked.
            if (pdfExportModel.AnyDuplicatedStateInToc)
            {
                // This creates the left cell only when there is a footnote. Otherwise
                // AddFooterDate adds the first cell of the row, so the date goes into the left
                // column.
                IText footnoteText = firstRow.AddCell().AddText();
                footnoteText.Margins = new Margins(60, 0, 0, 0);
                footnoteText.AddContent(SR.PdfExporterFootNote, this._pdfStyles.StyleAsterisk);
            }
            
            this.AddFooterDate(firstRow);
        }

        /// <summary>
        /// Writes an entry's linked label. Scene entries with a default name are split into an
        /// optional event-styled first block and a trigger-styled second block, and both link to
        /// the same anchor. Other scene entries and non-scene entries use Name.
        /// </summary>
        private void AddSceneName(
            IText text,
            PdfExportTableOfContentsEntry entry,
            Infragistics.Documents.Reports.Report.Text.Style styleEvent,
            Infragistics.Documents.Reports.Report.Text.Style styleTrigger,
            Infragistics.Documents.Reports.Report.Text.Style styleAsterisk)
        {
            PdfExportTableOfContentsSceneEntry scene = entry as PdfExportTableOfContentsSceneEntry;
            if (scene != null)
            {
                if (scene.IsDefaultName)
                {
                    if (! string.IsNullOrWhiteSpace(scene.TocEntryFirstBlock))
                    {
                        text.AddContent(scene.TocEntryFirstBlock, styleEvent, new Hyperlink("#" + scene.HyperlinkAnchor));
                        text.AddContent(" ");
                    }
                    text.AddContent(scene.TocEntrySecondBlock, styleTrigger, new Hyperlink("#" + scene.HyperlinkAnchor));
                }
                else
                {
                    text.AddContent(entry.Name, styleTrigger, new Hyperlink("#" + scene.HyperlinkAnchor));
                }

                if (scene.IsDuplicatedInToc)
                {
                    // The asterisk is added without a hyperlink and points the reader to the
                    // footnote in the TOC footer.
                    text.AddContent(" *", styleAsterisk);
                }
            }
            else
            {
                text.AddContent(entry.Name, styleTrigger, new Hyperlink("#" + entry.HyperlinkAnchor));
            }
        }
        #endregion
        
        #region state page/footers + related methods

        /// <summary>
        /// Three grid columns: page number, centred project name and date. The middle column takes
        /// whatever width the two date-sized columns leave, for example 842 − 140 = 702 points if
        /// the landscape width is 842.
        /// </summary>
        private void AddStateFooter(ISection section, PdfExportViewModel pdfExportModel)
        {
            ISectionFooter footer = this.AddCommonFooter(section);

            IGrid grid = footer.AddGrid(0, 10, 0);
            IGridColumn firstColumn = grid.AddColumn();
            firstColumn.Width = new FixedWidth(FooterDateWidth);

            IGridColumn secondColumn = grid.AddColumn();
            secondColumn.Width = new FixedWidth(section.PageSize.Height - FooterDateWidth - FooterDateWidth);

            IGridColumn thirdColumn = grid.AddColumn();
            thirdColumn.Width = new FixedWidth(FooterDateWidth);
            
            IGridRow firstRow = grid.AddRow();
            IGridCell firstCell = firstRow.AddCell();
            IText firstText = firstCell.AddText();
            firstText.Margins.Left = 10;
            firstText.AddPageNumber(PageNumberFormat.Decimal, this._pdfStyles.PageNumberStyle);
            // Appends the static total after the running page number, so the footer reads as the
            // current page followed by the total from the model.
            firstText.AddContent(SR.PdfExporterOf + pdfExportModel.TotalNumberOfPages, this._pdfStyles.PageNumberStyle);

            IGridCell secondCell = firstRow.AddCell();
            IText secondText = secondCell.AddText();
            secondText.Alignment = TextAlignment.Center;
            secondText.AddContent(SR.PdfExporterProject + pdfExportModel.Name, this._pdfStyles.PageNumberStyle);

            this.AddFooterDate(firstRow);
        }

        private void AddFooterDate(IGridRow row)
        {
            IText thirdText = row.AddCell().AddText();
            thirdText.Margins.Right = 10;
            thirdText.Alignment = TextAlignment.Right;
            thirdText.AddDateTime("d-MMM-yyyy", this._pdfStyles.PageNumberStyle);
        }
        #endregion
        

        #region Generic code (toc/states section)

        /// <summary>
        /// Both sections use this. Numbering does not continue from the previous section, so the
        /// state pages count from their own start. It is offset 20 points in from the right edge.
        /// </summary>
        private void ConfigurePage(ISection section)
        {
            section.PageSize = PageSizes.A4;
            section.PageMargins.All = 0;
            section.PageOrientation = PageOrientation.Landscape;

            section.PageNumbering = new PageNumbering()
            {
                Style = this._pdfStyles.PageHeaderStyle,
                Continue = false,
                SkipFirst = false,
                Alignment = PageNumberAlignment.Right,
                OffsetX = -20,
                OffsetY = -20
            };
        }
        
        #endregion

        #region Table of contents related methods

        /// <summary>
        /// The TOC is laid out in a two-column flow, and each entry gets a row and then a separator
        /// line. The page number written for each entry counts up from 1 in entry order, which
        /// matches CreateStatesSection adding exactly one page per entry in that same order.
        /// </summary>
        private void CreateTableOfContentsSection(Report report, PdfExportViewModel pdfModel)
        {
            ISection section = report.AddSection();
            this.ConfigurePage(section);
            this.AddTableOfContentsFooter(section, pdfModel);
            this.AddTableOfContentsHeader(section, pdfModel.Name);

            IFlow flow = section.AddFlow();
            flow.Margins = new Margins()
            {
                Left = TitleMargins,
                Right = TitleMargins,
            };
            
            IFlowColumn left = flow.AddColumn();
            left.Width = new RelativeWidth(400);
            
            IFlowColumn right = flow.AddColumn();
            right.Width = new RelativeWidth(400);

            int pageNumber = 1;
            foreach (PdfExportTableOfContentsEntry m in pdfModel.GetEntryList())
            {
                this.AddSceneRow(flow, m, pageNumber);
                this.AddTocSeparatorLine(flow, m);
                pageNumber++;
            }
        }

        private void AddSceneRow(IFlow flow, PdfExportTableOfContentsEntry m, int pageNumber)
        {
            IGrid grid = flow.AddGrid();
            IGridColumn leftColumn = grid.AddColumn();
            IGridColumn rightColumn = grid.AddColumn();
            
            // The left indent grows by 20 points per indentation level: for example, level 2 gives
            // 10 + 40 = 50.
            leftColumn.Margins = new HorizontalMargins(10 + (m.Indentation * IndentationPoints), 0);
            IGridRow firstRow = grid.AddRow();
            firstRow.Margins = new VerticalMargins
            {
                Top = 5,
                Bottom = 5
            };

            rightColumn.Margins = new HorizontalMargins
            {
                Right = TitleMargins - 10
            };

            // The width shrinks by the indent, so every row's name column ends at the same
            // 350-point mark. With a 50-point indent, the width is 300.
            leftColumn.Width = new FixedWidth(350 - leftColumn.Margins.Left);

            IGridCell leftCell = firstRow.AddCell();
            IGridCell rightCell = firstRow.AddCell();

            IText leftText = leftCell.AddText();
            IText rightText = rightCell.AddText();
            // Only indentation 1 uses the root-state style. Deeper levels, and level 0, use the
            // normal entry style.
            this.AddSceneName(leftText, m, this._pdfStyles.TocEntryStyleDataEvent, m.Indentation == 1 ? this._pdfStyles.TocEntryRootStateNameStyle : this._pdfStyles.TocEntryStyle, this._pdfStyles.StyleAsterisk);

            rightText.Alignment = TextAlignment.Right;
            // The page number is also a hyperlink to the entry's anchor, which AddStateHeader sets
            // as a target on the state page.
            rightText.AddContent(pageNumber.ToString(CultureInfo.InvariantCulture), this._pdfStyles.TocEntryStyle, new Hyperlink("#" + m.HyperlinkAnchor));
        }

        private void AddTocSeparatorLine(IFlow flow, PdfExportTableOfContentsEntry m)
        {
            IBand band = flow.AddBand();
            // The rule starts at the same indent as its row's name, so the separator lines follow
            // the TOC hierarchy.
            band.Margins = new Margins
            {
                Left = 10 + (m.Indentation * IndentationPoints),
                Right = TitleMargins - 10
            };

            IRule rule = band.AddRule();
            rule.Margins = new VerticalMargins(0);
            rule.Pen = new Pen(Colors.GetColor("LightGray"));
        }

        #endregion

        #region PDF document State

        /// <summary>
        /// A non-repeating header is added for each entry just before its page is added. It carries
        /// the display name, and it is the hyperlink target that the TOC links point to.
        /// </summary>
        private void AddStateHeader(ISection section, PdfExportTableOfContentsEntry entry)
        {
            ISectionHeader stateHeader = section.AddHeader();

            stateHeader.Repeat = false;
            stateHeader.Height = 40;

            IText stateHeaderName = stateHeader.AddText(20, 25, 0);
            stateHeaderName.AddContent(entry.DisplayName ?? string.Empty, this._pdfStyles.PageHeaderStyle);
            if (entry.HyperlinkAnchor != null)
            {
                stateHeaderName.AddTarget(entry.HyperlinkAnchor);
            }

            // The heading value is the indentation plus one, cast to TextHeading, so indentation 0
            // gives enum value 1. Indentation 8 and above gets no heading.
            if (entry.Indentation < 8)
            {
                stateHeaderName.Heading = (TextHeading)(entry.Indentation + 1);
            }
        }

        /// <summary>
        /// Adds one header and one page per entry in the model's order and reports screenshot
        /// progress after each entry with its index and the total count.
        /// </summary>
        private void CreateStatesSection(Report report, PdfExportViewModel pdfModel, PdfProgressReporter exportProgressReport)
        {
            ISection section = report.AddSection();
            this.ConfigurePage(section);
            this.AddStateFooter(section, pdfModel);

            int index = 0;
            List<PdfExportTableOfContentsEntry> tocEntryList = pdfModel.GetEntryList().ToList();
            foreach (PdfExportTableOfContentsEntry m in tocEntryList)
            {
                this.AddStateHeader(section, m);
                ISectionPage page = section.AddPage();
                this.AddStateScreenshot(m, section, page);
                exportProgressReport.ReportLoadScreenshot(index, tocEntryList.Count);
                index++;
            }
        }

        /// <summary>
        /// Fits the screenshot into the usable area and centres it with computed margins. The
        /// usable size is passed with width and height swapped, and the margins are derived from
        /// that swapped pairing.
        /// </summary>
        private void AddStateScreenshot(PdfExportTableOfContentsEntry entry, ISection section, ISectionPage page)
        {
            Image image;
            if (! this._imageCache.TryGetValue(entry.ThumbnailId, out image))
            {
                // The screenshot is rendered and read on the UI thread, which owns its bitmaps;
                // this method runs on the thread pool.
                image = new LazyLoadedImage(UIElementExtensions.Dispatcher.Invoke(() => ToDrawingImage(entry.ScreenShootBitmap())), false);
                // Add runs only after TryGetValue misses, so a ThumbnailId is never added twice.
                this._imageCache.Add(entry.ThumbnailId, image);
            }

            System.Windows.Size usablePageSize = this.GetUsableAreaInPixels(section);
            System.Windows.Size screenshotSize = new PdfImageSizeAdapter().AdjustImageSize(new System.Windows.Size(entry.ImageWidth, entry.ImageHeight), new System.Windows.Size() { Width = usablePageSize.Height, Height = usablePageSize.Width });
            float verticalMargin = Converter.PixelsToPoints((float) ((usablePageSize.Height - screenshotSize.Width) / 2));
            // The extra 10 points move the image past the centred position, and each margin is
            // half of the leftover pixels, converted to points.
            float horizontalMargin = 10 + Converter.PixelsToPoints((float) ((usablePageSize.Width - screenshotSize.Height) / 2));

            IImage pageImage = page.AddImage(image, verticalMargin, horizontalMargin, 0);
            pageImage.Height = new FixedHeight(Converter.PixelsToPoints((float) screenshotSize.Height));
            pageImage.Width = new FixedWidth(Converter.PixelsToPoints((float) screenshotSize.Width));
        }

        // The report library takes a GDI+ image: the rendered screenshot goes through PNG.
        private static System.Drawing.Image ToDrawingImage(System.Windows.Media.Imaging.BitmapSource bitmap)
        {
            var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmap));
            var stream = new System.IO.MemoryStream();
            encoder.Save(stream);
            // The position is rewound after saving, because otherwise FromStream would start
            // reading at the end of the PNG data.
            stream.Position = 0;
            return System.Drawing.Image.FromStream(stream);
        }

        /// <summary>
        /// Subtracts the margin field from the page size in points and converts the results to
        /// pixels, so the result matches the pixel units of the entry's image size.
        /// </summary>
        private System.Windows.Size GetUsableAreaInPixels(ISection section)
        {
            return new System.Windows.Size(
                Converter.PointsToPixels(section.PageSize.Width - this._pageMarginsInPoints.Left - this._pageMarginsInPoints.Right),
                Converter.PointsToPixels(section.PageSize.Height - this._pageMarginsInPoints.Top - this._pageMarginsInPoints.Bottom)
                );
        }

        #endregion
    }

    /// <summary>
    /// Shrinks an image to fit a box while keeping its aspect ratio, and never enlarges it.
    /// </summary>
    internal class PdfImageSizeAdapter
    {
        public System.Windows.Size AdjustImageSize(System.Windows.Size originalImageSize, System.Windows.Size usablePageSize)
        {
            // An image that already fits on both axes is returned unchanged, even when the box has
            // a zero side.
            if ((originalImageSize.Width <= usablePageSize.Width) && (originalImageSize.Height <= usablePageSize.Height))
            {
                return originalImageSize;
            }

            // This guard keeps a zero-sized page from producing a scale factor of zero.
            if (usablePageSize.Width == 0 || usablePageSize.Height == 0)
            {
                return new System.Windows.Size(0, 0);
            }

            double scaleFactor;
            // The tighter axis sets the scale. For example, for a 2000x1000 image in a 1000x800
            // box, the ratios are 0.5 and 0.8, so the width ratio wins and the result is 1000x500.
            if (this.ShouldScaleWidth(originalImageSize, usablePageSize))
            {
                scaleFactor = usablePageSize.Width / originalImageSize.Width;
            }
            else
            {
                scaleFactor = usablePageSize.Height / originalImageSize.Height;
            }

            return new System.Windows.Size(originalImageSize.Width * scaleFactor, originalImageSize.Height * scaleFactor);
        }

        /// <summary>
        /// Returns true when the width ratio is the smaller one. When the two ratios are equal, the
        /// height branch is used, which gives the same result.
        /// </summary>
        private bool ShouldScaleWidth(System.Windows.Size originalImageSize, System.Windows.Size usablePageSize)
        {
            return (usablePageSize.Width / originalImageSize.Width) < (usablePageSize.Height / originalImageSize.Height);
        }
    }
}
