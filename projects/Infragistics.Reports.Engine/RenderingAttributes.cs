namespace Infragistics.Reports.Engine
{
    using System;
    using System.ComponentModel.Composition;
    using Infragistics.Reports.Instance;

    /// <summary>
    /// Exports a rendering surface (a document of an export format) for the platforms it writes, with the visitor
    /// that leads it through the report.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    internal sealed class RenderingSurfaceAttribute : ExportAttribute, IRenderingSurfaceMetadata
    {
        public RenderingSurfaceAttribute()
            : base(typeof(IDocument))
        {
        }

        public string[] Platform { get; set; }

        public Type ReportVisitor { get; set; }
    }

    /// <summary>
    /// The metadata of an exported item renderer: the platforms it renders on and the type of item instance it renders.
    /// </summary>
    public interface IItemRendererMetadata
    {
        string[] Platform { get; }

        Type ReportItemType { get; }
    }

    /// <summary>
    /// Exports an item renderer for the platforms it renders on and the type of item instance it renders.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    internal sealed class ItemRendererAttribute : ExportAttribute, IItemRendererMetadata
    {
        public ItemRendererAttribute()
            : base(typeof(IReportItemRenderer))
        {
        }

        public string[] Platform { get; set; }

        public Type ReportItemType { get; set; }
    }
}
