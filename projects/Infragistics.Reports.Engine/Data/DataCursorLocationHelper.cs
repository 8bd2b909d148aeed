/*
 * Builds a dictionary key from a data region plus a cursor location, so processed data sources can
 * be cached per region and per group position. Equality compares the region by reference and the
 * location by its own Equals, and the comparer checks for null arguments through DataContract
 * before delegating to that same Equals.
 */
namespace Infragistics.Reports.Engine.Data
{
	using System;
	using System.Collections.Generic;
	using Infragistics.Reports;

    internal class DataCursorLocationHelper
    {
		public IDataRegion DataRegionItem { get; set; }

		public IDataCursorLocation DataCursorLocation { get; set; }

        public override int GetHashCode()
        {
            // Sums the two hash codes; the comparer adds them in the other order, which gives the
            // same value, so both stay consistent.
            return this.DataRegionItem.GetHashCode() + this.DataCursorLocation.GetHashCode(); 
        }

        public override bool Equals(object obj)
        {
            var toCompareItem = obj as DataCursorLocationHelper;
            if (toCompareItem == null)
            {
                return false;
            }

            return this.DataRegionItem == toCompareItem.DataRegionItem && this.DataCursorLocation.Equals(toCompareItem.DataCursorLocation);
        }
    }

    internal class DataCursorLocationHelperComparer : IEqualityComparer<DataCursorLocationHelper>
    {
        public bool Equals(DataCursorLocationHelper x, DataCursorLocationHelper y)
        {
            DataContract.NotNull(x, "x");
            DataContract.NotNull(y, "y");

            return x.Equals(y);
        }

        public int GetHashCode(DataCursorLocationHelper obj)
        {
            DataContract.NotNull(obj, "obj");
            return obj.DataCursorLocation.GetHashCode() + obj.DataRegionItem.GetHashCode();
        }
    }
}
