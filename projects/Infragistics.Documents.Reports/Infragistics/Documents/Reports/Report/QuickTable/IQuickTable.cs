/*
 * Declares a quick table made of column widths, rows and optional header, footer and divider
 * bands. Columns is a live List of floats, so the list can be changed through it as well as
 * through AddColumn. Header, Footer and Divider are read-only, while rows are created one by one
 * with AddRow.
 */
using Infragistics.Documents.Reports.Graphics;
using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.QuickTable
{
	public interface IQuickTable
	{
		List<float> Columns { get; }
		IQuickTableDivider Divider { get; }
		IQuickTableFooter Footer { get; }
		IQuickTableHeader Header { get; }
		bool KeepSolid { get; set; }
		Object Parent { get; }
		bool Stretch { get; set; }
		/// <summary>
		/// Takes the width of the new column; the table's column list holds these widths.
		/// </summary>
		void AddColumn(float width);
		IQuickTableRow AddRow();
		void InitializeParent(Object parent);
		Background Background { get; set; }
		Borders Borders { get; set; }
		Height Height { get; set; }
		Paddings Paddings { get; set; }
		Width Width { get; set; }
		Margins Margins { get; set; }
		Margins MarginsResolved { get; }
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
