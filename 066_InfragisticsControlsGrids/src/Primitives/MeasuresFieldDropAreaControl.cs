/*
 * Drop area for measure fields. It reports Measures as its drop target and takes its header styles
 * from the grid's MeasuresAreaSettings, or null while no grid is attached.
 */
using System.ComponentModel;
using System.Windows;
namespace Infragistics.Controls.Grids.Primitives
{
	[DesignTimeVisible(true)]
	public class MeasuresFieldDropAreaControl : PivotGridFieldsDropAreaControl
	{
		public override PivotPartType DropTargetType
		{
			get
			{
				return PivotPartType.Measures;
			}
		}
		internal override HeaderAreaSettings Settings
		{
			get
			{
				if (base.Grid != null)
				{
					return base.Grid.MeasuresAreaSettings;
				}
				return null;
			}
		}
		public MeasuresFieldDropAreaControl()
		{
			base.DefaultStyleKey = typeof(MeasuresFieldDropAreaControl);
		}
		protected override DependencyObject GetContainerForItemOverride()
		{
			return base.GetContainerForItemOverride();
		}
		/// <summary>
		/// Items that already are MeasureFieldItemControl or CalculatedFieldItemControl are used
		/// directly instead of being wrapped in a generated container.
		/// </summary>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is MeasureFieldItemControl || item is CalculatedFieldItemControl;
		}
	}
}
