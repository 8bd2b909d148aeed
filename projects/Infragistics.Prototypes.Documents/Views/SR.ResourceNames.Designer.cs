namespace Infragistics.Prototypes.Documents.Views
{
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;

    public partial class SR 
    {
        #region ResourceNames
        internal partial class ResourceNames
        {
        }

        #endregion
    }
}
