namespace Infragistics.Reports.Excel
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.IO;
	using Infragistics.Documents.Excel;
	using Infragistics.Reports.Controls;
	using Infragistics.Reports.Engine;
	using Infragistics.Reports.Instance;
	using Infragistics.Reports.Logging;

	/// <summary>
	/// Each import gets its own instance, so the workbook, layout manager and table state held here
	/// belong to one export only.
	/// </summary>
	[PartCreationPolicy(CreationPolicy.NonShared)]
	[RenderingSurface(Platform = new[] { ExcelDocument.Excel2003, ExcelDocument.Excel2007 }, ReportVisitor = typeof(NonPagedReportVisitor))]
	internal sealed class ExcelDocument : Document
	{
		#region Fields

		// Initialize compares the platform with the XLSX value, ignoring case; any other platform
		// string, including XLS, produces a 97-2003 workbook.
		internal const string Excel2003 = "XLS";
		internal const string Excel2007 = "XLSX";

		// This is the background assumed for a cell that has no fill, so translucent colours are
		// blended onto white by default.
		private static readonly System.Drawing.Color _whiteColor = GetWinColor(new Color("White"));

		private IEnumerable<EmbeddedImage> _embeddedImages;
		private Boolean _inTable;

		private IBitmapRenderingService _bitmapRenderingService;
		private ILayoutManager _layoutManager;

		#endregion Fields

		#region Properties

		internal static System.Drawing.Color WhiteColor
		{
			get { return _whiteColor; }
		}

		internal IDictionary<Object, Object> RenderedElements { get; set; }

		internal Workbook Workbook { get; set; }

		internal Worksheet ActiveWorksheet { get; set; }

		// Setting this to false ends the current table: it drops both span lists and zeroes the
		// layout manager's spans. Initialize must run first, because the setter uses the layout
		// manager it creates.
		internal Boolean InTable
		{
			get
			{
				return _inTable;
			}
			set
			{
				_inTable = value;
				if (!_inTable)
				{
					TableColumnSpans = null;
					TableRowSpans = null;
					_layoutManager.RowSpan = 0;
					_layoutManager.ColumnSpan = 0;
				}
			}
		}

		internal Report Report { get; set; }

		internal Int32 FirstTableColumn { get; set; }

		internal Int32 FirstTableRow { get; set; }

		internal Int32 RowsToAdd { get; set; }

		internal IList<Int32> TableColumnSpans { get; set; }

		internal IList<Int32> TableRowSpans { get; set; }

		internal IDictionary<WorksheetShape, System.Tuple<int, Action>> ShapesToAdd { get; set; }

		internal Boolean InDetailSection { get; set; }

		internal Boolean IsTableBorderColorTransparent { get; set; }

		internal Boolean IsGridLinesTransparent { get; set; }

		internal IBitmapRenderingService BitmapRenderingService
		{
			get { return _bitmapRenderingService; }
		}

		internal ILayoutManager LayoutManager
		{
			get { return _layoutManager; }
		}

		internal IEnumerable<EmbeddedImage> EmbeddedImages
		{
			get
			{
				return _embeddedImages;
			}
		}
		#endregion Properties

		#region Methods

		// Initialize must run before rendering or Export. It creates the workbook, a single
		// worksheet named "Report" as the active sheet, the layout manager and the empty
		// collections that the renderers fill.
		public override void Initialize(IBitmapRenderingService bitmapRenderingService, string platform, IReportItemRendererFactory itemRendererFactory, Report report, IEnumerable<EmbeddedFont> embeddedFonts, IReportExporterEventsNotifier exporterEventsNotifier)
		{
			DataContract.NotNull(report, "report");

			base.Initialize(bitmapRenderingService, platform, itemRendererFactory, report, embeddedFonts, exporterEventsNotifier);

			WorkbookFormat format = WorkbookFormat.Excel97To2003;
			if (Excel2007.Equals(platform, StringComparison.CurrentCultureIgnoreCase))
			{
				format = WorkbookFormat.Excel2007;
				Log = LogManager.GetLogger(new[] { "Engine", "Export", "Excel2007" });
			}
			else
			{
				Log = LogManager.GetLogger(new[] { "Engine", "Export", "Excel2003" });
			}

			Workbook = new Workbook(format);

			RenderedElements = new Dictionary<Object, Object>();
			ActiveWorksheet = Workbook.Worksheets.Add("Report");
			_embeddedImages = report.EmbeddedImages;

			_bitmapRenderingService = bitmapRenderingService;

			// The layout manager is handed this document, so it can read and update the table and
			// worksheet state held here.
			_layoutManager = new LayoutManager(this, report) { RowOffset = 0 };
			this.Report = report;
			ShapesToAdd = new Dictionary<WorksheetShape, Tuple<int, Action>>();
		}

		// The save runs through the UI thread helper. The failure callback passes the exception on
		// unchanged.
		public override void Export(Stream targetStream)
		{
			Action action =
				() =>
				{
					Workbook.Save(targetStream);
				};
			Func<Exception, Exception> onFailure =
				(ex) =>
				{
					return ex;
				};
			UiThreadHelper.DoInUiThread(action, onFailure);
		}

		public override Infragistics.Reports.Instance.RenderResult BeginRender(IRenderableElement element)
		{
			ReportItem renderableItem = (ReportItem) element;
			// Items placed at a negative left or top are skipped entirely rather than clamped to
			// the sheet edge.
			if (renderableItem.Left < 0 || renderableItem.Top < 0)
			{
				return RenderResult.DoNotRender;
			}
			return base.BeginRender(element);
		}

		// Blends the model colour onto whatever fill the target cell currently has, so a
		// translucent colour matches what is already there.
		internal static WorkbookColorInfo GetAlphaBlendedColor(Color color,
			IWorksheetCellFormat cellFormat)
		{
			return GetAlphaBlendedColor(GetWinColor(color),
				GetCurrentCellBackground(cellFormat));
		}

		internal static WorkbookColorInfo GetAlphaBlendedColor(System.Drawing.Color color, System.Drawing.Color background)
		{
			// Fully opaque colours skip blending; every other alpha value is flattened against the
			// background.
			if (color.A == 255)
			{
				return new WorkbookColorInfo(color);
			}

			return new WorkbookColorInfo(PerformAlphaBlending(color, background));
		}

		internal static System.Drawing.Color GetCurrentCellBackground(IWorksheetCellFormat cellFormat)
		{
			CellFillPattern fill = (CellFillPattern)cellFormat.Fill;
			// A cell with no fill, no background colour info or no colour value is treated as
			// white.
			if (fill == null || fill.BackgroundColorInfo == null ||
				fill.BackgroundColorInfo.Color == null)
			{
				return WhiteColor;
			}

			return fill.BackgroundColorInfo.Color.Value;
		}

		internal static System.Drawing.Color GetWinColor(Color color)
		{
			return Utilities.ParseColor(color.Value);
		}

		// Perform alpha blending to source color based onto matte color
		internal static System.Drawing.Color PerformAlphaBlending(System.Drawing.Color source, System.Drawing.Color matte)
		{
			// Anonymous objects carry the channels into the dynamic overload, and the resulting
			// channels are rebuilt as an opaque colour.
			dynamic result = PerformAlphaBlending(
				new { R = source.R, G = source.G, B = source.B, A = source.A },
				new { R = matte.R, G = matte.G, B = matte.B });

			return System.Drawing.Color.FromArgb(255,
					(byte)result.R, (byte)result.G, (byte)result.B);
		}

		internal static ShapeOutline GetShapeOutline(Thickness borderThickness, Color modelColor)
		{
			// A border thinner than 0.01pt on all four sides counts as no outline, and so does a
			// fully transparent colour; both cases return null.
			if (borderThickness.Top.InPoints < 0.01 &&
				borderThickness.Left.InPoints < 0.01 &&
				borderThickness.Bottom.InPoints < 0.01 &&
				borderThickness.Right.InPoints < 0.01)
			{
				return null;
			}

			var winColor = GetWinColor(modelColor);

			if (winColor.A == 0)
			{
				return null;
			}

			return ShapeOutline.FromColor(winColor);
		}

		internal static ShapeFill GetShapeFill(Color modelColor)
		{
			var winColor = GetWinColor(modelColor);

			// A fully transparent colour produces no fill (null), so the shape is left unfilled
			// rather than painted.
			if (winColor.A == 0)
			{
				return null;
			}

			return ShapeFill.FromColor(winColor);
		}

		internal static CellBorderLineStyle GetBorderStyle(Measure measure)
		{
			// Thresholds in points: for example, 2pt becomes Thick, 1.2pt Medium, 0.5pt Thin and
			// 0.1pt or less None.
			Double mpt = measure.InPoints;
			if (mpt >= 1.5)
			{
				return CellBorderLineStyle.Thick;
			}
			else if (mpt >= 1)
			{
				return CellBorderLineStyle.Medium;
			}
			else if (mpt <= 0.1)
			{
				return CellBorderLineStyle.None;
			}

			return CellBorderLineStyle.Thin;
		}

		internal ColumnData GetColumnDataForItem(ReportItem item)
		{
			return _layoutManager.GetColumnDataForItem(item);
		}

		internal override void PlaceRenderedElement(ReportItem item, Object element)
		{
		}

		internal override void AddToRenderedItems(ReportItem item, Object rendered)
		{
		}
		#endregion Methods

		// The formula is result = source × alpha + matte × (1 − alpha), worked per channel on 0–1
		// values. For example, red (255,0,0) at alpha 128 on white gives R = 255 and G and B of
		// about 127. Casting to int truncates the fraction.
		private static dynamic PerformAlphaBlending(dynamic source, dynamic matte)
		{
			dynamic sourceR = source.R / 255d;
			dynamic sourceG = source.G / 255d;
			dynamic sourceB = source.B / 255d;
			dynamic sourceA = source.A / 255d;

			dynamic matteR = matte.R / 255d;
			dynamic matteG = matte.G / 255d;
			dynamic matteB = matte.B / 255d;

			int resultR = (int)((sourceR * sourceA + matteR * (1 - sourceA)) * 255);
			int resultG = (int)((sourceG * sourceA + matteG * (1 - sourceA)) * 255);
			int resultB = (int)((sourceB * sourceA + matteB * (1 - sourceA)) * 255);

			// The caps guard against floating-point results just above 255 before the byte casts.
			resultR = resultR > 255 ? 255 : resultR;
			resultG = resultG > 255 ? 255 : resultG;
			resultB = resultB > 255 ? 255 : resultB;

			return new { R = (byte)resultR, G = (byte)resultG, B = (byte)resultB };
		}
	}
}
