// Stands in for Infragistics.Documents.Excel's worksheet shapes (images, predefined rectangles), their fill, outline and text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using ClosedXML.Excel;
using Color = System.Drawing.Color;

namespace Infragistics.Documents.Excel
{
    public enum ShapePositioningMode { MoveAndSizeWithCells, MoveWithCells, DontMoveOrSizeWithCells }
    public enum HorizontalTextAlignment { Left, Center, Right, Justified, Distributed }
    public enum VerticalTextAlignment { Top, Center, Bottom }

    public class ShapeFill
    {
        public static ShapeFill FromColor(Color color) { return new ShapeFill { Color = color }; }

        public Color Color { get; private set; }
    }

    public class ShapeOutline
    {
        public static ShapeOutline FromColor(Color color) { return new ShapeOutline { Color = color }; }

        public Color Color { get; private set; }
    }

    public abstract class WorksheetShape
    {
        public ShapeFill Fill { get; set; }
        public ShapeOutline Outline { get; set; }
        public ShapePositioningMode PositioningMode { get; set; }
        public Worksheet Worksheet { get; private set; }
        public Rect BoundsInTwips { get; private set; }

        public void SetBoundsInTwips(Worksheet worksheet, Rect bounds)
        {
            this.Worksheet = worksheet;
            this.BoundsInTwips = bounds;
        }

        public Rect GetBoundsInTwips() { return this.BoundsInTwips; }

        // Open XML drawings other than pictures are not written by ClosedXML: such shapes are kept in the model only.
        internal virtual void WriteTo(IXLWorksheet sheet) { }
    }

    public class WorksheetShapeCollection : IEnumerable<WorksheetShape>
    {
        private readonly List<WorksheetShape> _items = new List<WorksheetShape>();

        public int Count { get { return this._items.Count; } }

        public void Add(WorksheetShape shape) { this._items.Add(shape); }

        public IEnumerator<WorksheetShape> GetEnumerator() { return this._items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
    }

    public class WorksheetImage : WorksheetShape
    {
        public WorksheetImage(BitmapSource image) { this.Image = image; }

        public WorksheetImage(BitmapSource image, Infragistics.Imaging.PngImageEncoder encoder, IList<Infragistics.Imaging.EncodingProperty> encodingProperties)
        {
            this.Image = image;
            this._encoder = encoder;
            this._encodingProperties = encodingProperties;
        }

        private readonly Infragistics.Imaging.PngImageEncoder _encoder;
        private readonly IList<Infragistics.Imaging.EncodingProperty> _encodingProperties;

        public BitmapSource Image { get; private set; }

        internal override void WriteTo(IXLWorksheet sheet)
        {
            var png = new MemoryStream();
            (this._encoder ?? new Infragistics.Imaging.PngImageEncoder()).Encode(this.Image, this._encodingProperties, png);
            png.Position = 0;
            var bounds = this.BoundsInTwips;
            // PositioningMode is not passed on, so the picture is saved with ClosedXML's own
            // placement whatever the mode, unlike the library, which saves the chosen mode.
            sheet.AddPicture(png).MoveTo((int)(bounds.X / 15), (int)(bounds.Y / 15)).WithSize((int)(bounds.Width / 15), (int)(bounds.Height / 15));
        }
    }

    public class FormattedTextParagraph
    {
        public HorizontalTextAlignment Alignment { get; set; }
    }

    public class FormattedText
    {
        private readonly WorkbookFont _font = new WorkbookFont();

        public FormattedText(string text)
        {
            this.Text = text;
            this.Paragraphs = new List<FormattedTextParagraph> { new FormattedTextParagraph() };
        }

        public string Text { get; private set; }
        public VerticalTextAlignment VerticalAlignment { get; set; }
        public IList<FormattedTextParagraph> Paragraphs { get; private set; }

        // One run holds the whole text, so every start index gives its font.
        public IWorkbookFont GetFont(int startIndex) { return this._font; }
    }
}

namespace Infragistics.Documents.Excel.PredefinedShapes
{
    public class RectangleShape : WorksheetShape
    {
        public FormattedText Text { get; set; }
    }
}
