/*
 * Drop area for the pivot grid's column fields. It reports Columns as its drop target and takes
 * its header styles from the grid's ColumnsAreaSettings, or null while no grid is attached.
 */
using System.ComponentModel;
using System.Windows;
namespace Infragistics.Controls.Grids.Primitives
{
	[DesignTimeVisible(true)]
	public class ColumnsFieldDropAreaControl : PivotGridFieldsDropAreaControl
	{
		public override PivotPartType DropTargetType
		{
			get
			{
				return PivotPartType.Columns;
			}
		}
		internal override HeaderAreaSettings Settings
		{
			get
			{
				if (base.Grid != null)
				{
					return base.Grid.ColumnsAreaSettings;
				}
				return null;
			}
		}
		public ColumnsFieldDropAreaControl()
		{
			base.DefaultStyleKey = typeof(ColumnsFieldDropAreaControl);
		}
	}
}
