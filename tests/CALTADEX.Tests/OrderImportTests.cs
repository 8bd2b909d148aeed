/*
 * Checks the order import: menu text localization, that an .xls and an .xlsx workbook holding the
 * same orders give equal orders, and which fields the driver importer marks. ImportOrders loads an
 * embedded workbook and turns each cell of the first sheet into text. It feeds column c to the
 * c-th column importer over a fresh ImportDataRow and collects each row's DeliveryOrder, which the
 * tests then compare field by field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALTADEX.Data;
using CALTADEX.GUI;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.CalcEngine;
using Xunit;

public class OrderImportTests
{
    [Fact]
    public void MenuKeyIsLocalizedAndUnknownKeyShowsTheMarker()
    {
        Assert.Equal("Заказы", Localization.Localize("Orders"));
        Assert.Equal("NoSuchKey<Not Localized!>", Localization.Localize("NoSuchKey"));
    }

    [Fact]
    public void XlsAndXlsxOfTheSameOrdersImportTheSameOrders()
    {
        var FromXls = ImportOrders("Orders.xls");
        var FromXlsx = ImportOrders("Orders.xlsx");

        Assert.Equal(2, FromXls.Count);
        Assert.Equal("A-1002", FromXls[1].ExternalId);
        Assert.Equal(new DateTime(2024, 3, 6), FromXls[1].Date);
        Assert.Equal(80.0, FromXls[1].Weight);
        Assert.Equal("Moscow, Arbat 12", FromXls[1].ArrivalTask.ADR.Raw);
        Assert.Equal(new TimeSpan(12, 0, 0), FromXls[1].ArrivalTask.StartTime.TimeOfDay);
        Assert.Equal(FromXls.Select(Describe), FromXlsx.Select(Describe));
    }

    [Fact]
    public void DriverColumnMarksTheNameAsImportedBesideTheLastName()
    {
        var Row = new ImportDataRow();
        Row.CreateData();
        new DriverImporter().Set(Row, "Petrov");
        // The one driver value is recorded under three field names in this order, each ending in a
        // semicolon, and Name also counts as modified.
        Assert.Equal("PDIsNull;PDLastName;Name;", Row.Driver.Data.ImportedFields);
        Assert.Contains("Name", Row.Driver.Data.ModifiedFields);
    }

    static string Describe(DeliveryOrderExRef Order)
    {
        return string.Join("|", Order.ExternalId, Order.Date, Order.Weight, Order.ArrivalTask.ADR.Raw, Order.ArrivalTask.StartTime.TimeOfDay);
    }

    // Reads the first sheet's cells to text as the import template form does, then hands each row's columns to their importers.
    static List<DeliveryOrderExRef> ImportOrders(string File)
    {
        // Sheet column c feeds Columns[c], so this array's order must match the sheet's column
        // order; every row is imported, with no header row skipped.
        ColumnImporter[] Columns = { new OrderExternalIdImporter(), new OrderDateImporter(), new ArrivalAddressImporter(), new OrderWeightImporter(), new ArrivalTimeFromImporter() };
        var Orders = new List<DeliveryOrderExRef>();
        using (var Stream = typeof(OrderImportTests).Assembly.GetManifestResourceStream(File))
        {
            var Book = Workbook.Load(Stream);
            foreach (var SheetRow in Book.Worksheets[0].Rows)
            {
                var Row = new ImportDataRow();
                Row.CreateData();
                for (int c = 0; c < Columns.Length; c++)
                {
                    var Cell = SheetRow.Cells[c];
                    var Format = Cell.GetResolvedCellFormat().FormatString.ToLower();
                    string Text;
                    // A number whose lowercased format has an hour, minute or year in it is read
                    // as an Excel date serial; any other value is printed as it is.
                    if (Cell.Value is double && (Format.Contains('h') || Format.Contains('m') || Format.Contains('y')))
                    {
                        var d = (double)Cell.Value;
                        // A serial below 1 is only a time of day: adding 2000 whole days keeps the
                        // fraction, so 0.5 converts to noon of some date and is printed as its
                        // short time, which gives the 12:00 start the test expects.
                        Text = d < 1 ? ExcelCalcValue.ExcelDateToDateTime(Book, d + 2000).Value.ToShortTimeString() : Convert.ToString(ExcelCalcValue.ExcelDateToDateTime(Book, d));
                    }
                    else
                        Text = Convert.ToString(Cell.Value);
                    Columns[c].Set(Row, Text);
                }
                Orders.Add(Row.DeliveryOrder);
            }
        }
        return Orders;
    }
}
