namespace Infragistics.Controls.Reports
{
    using System;

    /// <summary>
    /// Provides data for the ExportProgress event.
    /// </summary>
    public class ExportProgressEventArgs : EventArgs
    {
        public ExportProgressEventArgs(int elementsProcessed, int totalElements, bool isSaving)
        {
            this.ElementsProcessed = elementsProcessed;
            this.TotalElements = totalElements;
            this.IsSaving = isSaving;
        }

        public int ElementsProcessed { get; private set; }

        public int TotalElements { get; private set; }

        /// <summary>
        /// Whether the exporter is writing the document to the stream (after every element was processed).
        /// </summary>
        public bool IsSaving { get; private set; }
    }
}
