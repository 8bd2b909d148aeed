namespace Infragistics.Reports
{
    using System.Runtime.CompilerServices;
    using Infragistics.Models.Data;
    using Infragistics.Reports.Engine;
    using Infragistics.Reports.Expressions;

    /// <summary>
    /// The base of every item of a report definition: sections, tables, labels, images, charts, lines.
    /// </summary>
    public abstract class ReportItem : ModelItem, IBindable
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "ReportItem", DataTypeKind.Entity, typeof(ReportItem), typeof(ModelItem), null, null, DataMembers.Of("Name", "Left", "Top", "Width", "Height", "Bindings"), null);

        private DataCollection<Binding> _bindings;

        protected ReportItem()
        {
            this.Visible = true;
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Gets or sets the name that identifies the item in the report.
        /// </summary>
        public string Name { get; set; }

        public Measure Left { get; set; }

        public Measure Top { get; set; }

        public Measure Width { get; set; }

        public Measure Height { get; set; }

        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the row, column, row span and column span of the item in the cells of a table.
        /// </summary>
        internal int[] CellPlace { get; set; } = { 0, 0, 1, 1 };

        /// <summary>
        /// Gets the bindings that set the item's properties from expressions.
        /// </summary>
        public DataCollection<Binding> Bindings
        {
            get { return this._bindings ?? (this._bindings = new DataCollection<Binding>()); }
        }

        System.Collections.Generic.IEnumerable<Binding> IBindable.Bindings
        {
            get { return this.Bindings; }
        }

        /// <summary>
        /// Gets the place of the item in its container, in pixels.
        /// </summary>
        internal Rectangle DefinitionRect
        {
            get
            {
                return new Rectangle { Left = this.Left.InPixels, Top = this.Top.InPixels, Right = this.Left.InPixels + this.Width.InPixels, Bottom = this.Top.InPixels + this.Height.InPixels };
            }
        }
    }
}
