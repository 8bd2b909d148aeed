// Stands in for Infragistics.Documents.Excel.CalcEngine.ExcelCalcValue (the date conversion the order import uses).
using System;

namespace Infragistics.Documents.Excel.CalcEngine
{
    public class ExcelCalcValue
    {
        // A serial date of the 1900 date system (the one the workbooks here use) as a DateTime.
        public static DateTime? ExcelDateToDateTime(Workbook workbook, double excelDate)
        {
            if (excelDate < 0 || excelDate > 2958465) return null;
            return DateTime.FromOADate(excelDate);
        }
    }
}
