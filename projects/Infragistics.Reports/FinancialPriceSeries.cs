namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A series of prices: the opening, highest, lowest and closing value of every record.
    /// </summary>
    public class FinancialPriceSeries : Series
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "FinancialPriceSeries", DataTypeKind.Entity, typeof(FinancialPriceSeries), typeof(Series), null, t => new FinancialPriceSeries(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public string OpenMemberPath { get; set; }

        public string HighMemberPath { get; set; }

        public string LowMemberPath { get; set; }

        public string CloseMemberPath { get; set; }
    }
}
