/*
 * Declares an image element built around a read-only Value image, with settable Alpha, KeepRatio
 * and TransparentColor and the usual box and measuring members.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report
{
	public interface IImage
	{
		float Alpha { get; set; }
		bool KeepRatio { get; set; }
		object Parent { get; }
		Color TransparentColor { get; set; }
		Infragistics.Documents.Reports.Graphics.Image Value { get; }
		void InitializeParent(object parent);
		/// <summary>
		/// SetTransparentColor takes a string, which gives a second way to set the colour next to
		/// the typed TransparentColor property.
		/// </summary>
		void SetTransparentColor(string value);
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
