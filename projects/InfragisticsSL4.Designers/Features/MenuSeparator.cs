namespace Infragistics.Designers.Features
{
    /// <summary>
    /// A separator line in a context menu separating itmes.
    /// </summary>
	public class MenuSeparator : MenuItem
	{
    }
}
