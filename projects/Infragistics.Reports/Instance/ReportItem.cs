namespace Infragistics.Reports.Instance
{
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Reports.Engine;
    using Infragistics.Reports.Expressions;

    /// <summary>
    /// The base of the items of a processed report: an item of the definition placed, sized and bound, in pixels.
    /// </summary>
    public abstract class ReportItem : DataObject, IBindable, IRenderableElement
    {
        public static readonly DataType DataTypeInstance
            = new DataType("Infragistics.Reports.Instance", "ReportItem", DataTypeKind.Entity, typeof(ReportItem), typeof(DataObject), null, null, DataMembers.Of("RelatedReportItem", "PositionXInPx", "PositionYInPx", "WidthInPx", "HeightInPx", "ClipW", "ClipH", "SafeHeight", "Visible", "ZIndex", "RequiresPostProcessing", "SplittedItem", "BelongsToPageHeader", "BelongsToPageFooter", "DataRequirementsProperties", "DataStoreLoaderTypeString", "RequiresDeserialization"), null);

        private HashSet<BindingValue> _bindingValues;

        protected ReportItem(Reports.ReportItem relatedReportItem)
        {
            this.RelatedReportItem = relatedReportItem;
            this.Visible = relatedReportItem == null || relatedReportItem.Visible;
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            DataMembers.Write(this, writer);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty property, bool createDefaultInstance)
        {
            object value;
            return DataMembers.TryGet(this, property, out value) ? value : base.GetValue(property, createDefaultInstance);
        }

        protected override void SetValue(DataProperty property, object value)
        {
            if (!DataMembers.TrySet(this, property, value))
            {
                base.SetValue(property, value);
            }
        }

        /// <summary>
        /// Gets the item of the definition this instance was processed from.
        /// </summary>
        public Reports.ReportItem RelatedReportItem { get; protected set; }

        public IEnumerable<Binding> Bindings
        {
            get { return this.RelatedReportItem == null ? Enumerable.Empty<Binding>() : this.RelatedReportItem.Bindings; }
        }

        /// <summary>
        /// Gets the left of the item in its container, in pixels.
        /// </summary>
        public double Left
        {
            get { return this.PositionXInPx; }
        }

        /// <summary>
        /// Gets the top of the item in its container, in pixels.
        /// </summary>
        public double Top
        {
            get { return this.PositionYInPx; }
        }

        /// <summary>
        /// Gets the item that holds this one (a section, a page, a fragment, a table); null for a page or a fragment.
        /// </summary>
        public ReportItem Parent { get; private set; }

        /// <summary>
        /// Creates a collection whose items get this item as their parent.
        /// </summary>
        protected DataCollection<T> CreateChildren<T>() where T : ReportItem
        {
            var collection = new DataCollection<T>();
            collection.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (ReportItem item in e.NewItems)
                    {
                        item.Parent = this;
                    }
                }
            };
            return collection;
        }

        public double PositionXInPx { get; set; }

        public double PositionYInPx { get; set; }

        public double WidthInPx { get; set; }

        public double HeightInPx { get; set; }

        public double ClipW { get; set; }

        public double ClipH { get; set; }

        /// <summary>
        /// Gets or sets the height below which the item may not be cut between pages.
        /// </summary>
        public double SafeHeight { get; set; }

        public bool Visible { get; set; }

        public int ZIndex { get; set; }

        /// <summary>
        /// Gets or sets whether bindings of the item wait for the page numbers.
        /// </summary>
        public bool RequiresPostProcessing { get; set; }

        /// <summary>
        /// Gets or sets whether the item continues on the next fragment.
        /// </summary>
        public bool SplittedItem { get; set; }

        public bool BelongsToPageHeader { get; set; }

        public bool BelongsToPageFooter { get; set; }

        internal Rectangle InstanceRect
        {
            get { return new Rectangle { Left = this.PositionXInPx, Top = this.PositionYInPx, Right = this.PositionXInPx + this.WidthInPx, Bottom = this.PositionYInPx + this.HeightInPx }; }
        }

        /// <summary>
        /// Gets the values that the bindings set, by property name; null when there are none and <paramref name="create"/> is false.
        /// </summary>
        public HashSet<BindingValue> GetBindingValues(bool create)
        {
            return this._bindingValues ?? (create ? (this._bindingValues = new HashSet<BindingValue>()) : null);
        }

        internal string DataRequirementsProperties { get; set; }

        internal string DataStoreLoaderTypeString { get; set; }

        internal bool RequiresDeserialization { get; set; }

        /// <summary>
        /// Gets the stored data requirements of an item whose data the client loads ("id;key#id;key...").
        /// </summary>
        public static string GetDataRequirementsProperties(ReportItem item)
        {
            return item.DataRequirementsProperties;
        }

        public static void SetDataRequirementsProperties(ReportItem item, string value)
        {
            item.DataRequirementsProperties = value;
        }

        /// <summary>
        /// Gets the assembly-qualified name of the loader that gives the item its stored data.
        /// </summary>
        public static string GetDataStoreLoaderTypeString(ReportItem item)
        {
            return item.DataStoreLoaderTypeString;
        }

        public static void SetDataStoreLoaderTypeString(ReportItem item, string value)
        {
            item.DataStoreLoaderTypeString = value;
        }

        public static void SetRequiresDeserialization(ReportItem item, bool value)
        {
            item.RequiresDeserialization = value;
        }

        /// <summary>
        /// Enters the visitor on the item, leads it through the items held, and leaves.
        /// </summary>
        public abstract void Accept(IReportItemVisitor visitor, IVisited visited);

        /// <summary>
        /// Copies the item without the items it holds (a page column's share of a section wider than the page).
        /// </summary>
        public virtual ReportItem CreateNewEmptyReportItemBasedOn()
        {
            var copy = (ReportItem)this.MemberwiseClone();
            copy._bindingValues = this._bindingValues == null ? null : new HashSet<BindingValue>(this._bindingValues);
            return copy;
        }

        /// <summary>
        /// Runs the post-processing of the item and of the items it holds.
        /// </summary>
        public virtual void Process(IPostProcessor postProcessor)
        {
            postProcessor.PostProcessReportItem(this);
        }
    }
}
