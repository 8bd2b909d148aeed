/*
 * Resolves the renderer for a report item instance by its exact runtime type and the rendering
 * platform. The candidates are taken once from the export provider, and each lookup result is
 * cached by type.
 */
namespace Infragistics.Reports.Engine
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.Linq;
    using Infragistics.Reports.Controls;
    using Infragistics.Reports.Instance;

    /// <summary>
    /// Finds the exported renderers of a platform, by the type of item instance they render.
    /// </summary>
    internal class ReportItemRendererFactory : IReportItemRendererFactory
    {
        private readonly string _platform;
        private readonly Dictionary<Type, IReportItemRenderer> _renderers = new Dictionary<Type, IReportItemRenderer>();

        public ReportItemRendererFactory(string platform, ExportProvider exports)
        {
            this._platform = platform;
            // Exports are listed up front, but each renderer instance is created only when its
            // Lazy value is first read.
            this.Renderers = exports.GetExports<IReportItemRenderer, IItemRendererMetadata>().ToList();
        }

        [ImportMany]
        internal IEnumerable<Lazy<IReportItemRenderer, IItemRendererMetadata>> Renderers { get; set; }

        public IReportItemRenderer GetRenderer(IRenderableElement element)
        {
            var type = element.GetType();
            IReportItemRenderer renderer;
            if (!this._renderers.TryGetValue(type, out renderer))
            {
                // The type must match exactly, so a subclass of an item type doesn't get its base
                // type's renderer. The platform match ignores case.
                var export = this.Renderers.FirstOrDefault(r => r.Metadata.ReportItemType == type && r.Metadata.Platform.Contains(this._platform, StringComparer.OrdinalIgnoreCase));
                // A miss is cached as null, so later calls for that type return null without
                // searching again. A hit stores one renderer that all elements of that type share.
                this._renderers[type] = renderer = export == null ? null : export.Value;
            }

            return renderer;
        }
    }
}
