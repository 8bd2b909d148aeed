namespace Infragistics.Prototypes.Model
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public enum ProjectHomeSortType
    {
        RecentlyChanged = 0,

        Name,
    }
}
