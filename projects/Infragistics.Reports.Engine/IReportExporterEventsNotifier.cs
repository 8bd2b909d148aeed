/*
 * Contract for reporting export progress as element counts with a saving flag, and for reporting
 * export warnings as exceptions.
 */
namespace Infragistics.Reports.Engine
{
    using System;

    internal interface IReportExporterEventsNotifier
    {
        void NotifyExportProgress(int elementsProcessed, int totalElements, bool isSaving);

        void NotifyExportWarning(Exception warning);
    }
}
