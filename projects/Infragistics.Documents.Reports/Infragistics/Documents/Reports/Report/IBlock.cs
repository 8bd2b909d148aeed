/*
 * Declares the internal contract shared by report blocks. GetBounds takes a composition and a
 * graphics object and returns Bounds, while the margin and measuring members repeat those on the
 * public element interfaces, so one block type can serve behind several of them.
 */
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.List;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Infragistics.Documents.Reports.Report
{
	internal interface IBlock
	{
		Bounds GetBounds(Composition composition, IGraphics graphics);
		Margins Margins { get; set; }
		Margins MarginsResolved { get; }
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
