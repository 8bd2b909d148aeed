namespace Infragistics.Reports.DataMappings
{
    using Infragistics.Models.Data;

    /// <summary>
    /// Makes the types of the report model (definitions and processed pages) known to the data type catalog, through which
    /// the viewer's renderer and serializers find them by name.
    /// </summary>
    internal static class RegisterMappings
    {
        private static bool _registered;

        internal static void RegisterViewerMappings()
        {
            if (_registered) return;
            DataTypeCatalog.RegisterAssembly(typeof(Report).Assembly);
            DataTypeCatalog.RegisterAssembly(typeof(RegisterMappings).Assembly);
            _registered = true;
        }
    }
}
