/*
 * Drop area for the pivot grid's row fields. It reports Rows as its drop target and takes its
 * header styles from the grid's RowsAreaSettings, or null while no grid is attached.
 */
using System.ComponentModel;
using System.Windows;
namespace Infragistics.Controls.Grids.Primitives
{
	[DesignTimeVisible(true)]
	public class RowsFieldDropAreaControl : PivotGridFieldsDropAreaControl
	{
		public override PivotPartType DropTargetType
		{
			get
			{
				return PivotPartType.Rows;
			}
		}
		internal override HeaderAreaSettings Settings
		{
			get
			{
				if (base.Grid != null)
				{
					return base.Grid.RowsAreaSettings;
				}
				return null;
			}
		}
		public RowsFieldDropAreaControl()
		{
			base.DefaultStyleKey = typeof(RowsFieldDropAreaControl);
		}
	}
}
