/*
 * Drop area for the pivot grid's filter fields. It reports Filters as its drop target and takes
 * its header styles from the grid's FiltersAreaSettings, or null while no grid is attached.
 */
using System.ComponentModel;
using System.Windows;
namespace Infragistics.Controls.Grids.Primitives
{
	[DesignTimeVisible(true)]
	public class FiltersFieldDropAreaControl : PivotGridFieldsDropAreaControl
	{
		public override PivotPartType DropTargetType
		{
			get
			{
				return PivotPartType.Filters;
			}
		}
		internal override HeaderAreaSettings Settings
		{
			get
			{
				if (base.Grid != null)
				{
					return base.Grid.FiltersAreaSettings;
				}
				return null;
			}
		}
		public FiltersFieldDropAreaControl()
		{
			base.DefaultStyleKey = typeof(FiltersFieldDropAreaControl);
		}
	}
}
