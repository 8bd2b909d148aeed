using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Holds the loaded data object and the IsNew flag from a load.
    /// </summary>
    public class LoadResult
    {
        public DataObject DataObject { get; set; }

        public bool IsNew { get; set; }

        /// <summary>Set when the load was canceled before a data object was read.</summary>
        public bool IsCanceled { get; set; }
    }
}
