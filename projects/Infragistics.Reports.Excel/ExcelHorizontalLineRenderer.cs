namespace Infragistics.Reports.Excel
{
    using Infragistics.Reports.Engine;
    using Infragistics.Reports.Instance;

    /// <summary>
    /// Registered for both XLS and XLSX output, so horizontal lines are skipped in either
    /// spreadsheet format.
    /// </summary>
    [ItemRenderer(Platform = new[]{"XLS", "XLSX"}, ReportItemType = typeof(Reports.Instance.HorizontalLine))]
    internal class ExcelHorizontalLineRenderer : IReportItemRenderer
    {
        #region IReportItemRenderer implemented members

        /// <summary>
        /// We do not render horizontal lines in excel because they are expected to be 
        /// in the background and excel does not had such functionality
        /// </summary>
        /// <param name="document">The document to render the horizontal line to</param>
        /// <param name="element">The horizontal line to render</param>
        /// <returns>The render result</returns>
        public RenderResult BeginRender(IRenderableElementRenderer document, IRenderableElement element)
        {
            // Returning DoNotRender is what tells the engine the line
            // produced nothing on the worksheet.
            return RenderResult.DoNotRender;
        }

        /// <summary>
        /// We do not render horizontal lines in excel because they are expected to be 
        /// in the background and excel does not had such functionality
        /// </summary>
        /// <param name="document">The document to render the horizontal line to</param>
        /// <param name="element">The horizontal line to render</param>
        /// <returns>The render result</returns>
        public RenderResult EndRender(IRenderableElementRenderer document, IRenderableElement element)
        {
            // Nothing was drawn in BeginRender, so there is nothing to close.
            return RenderResult.DoNotRender;
        }
        #endregion
    }
}
