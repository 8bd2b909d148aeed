using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	/// <summary>
	/// Used as cursor in design view it show invitation for insert new cell in grid columns.
	/// </summary>
	public class InsertOnColumnCursor : Control
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InsertOnColumnCursor"/> class.
		/// </summary>
		public InsertOnColumnCursor()
		{
			// Makes the control take the default style keyed to this type, which gives it its
			// look.
			DefaultStyleKey = typeof(InsertOnColumnCursor);
		}
	}
}
