using System.Windows;

namespace Infragistics.Prototypes.Model.Views
{
	/// <summary>
	/// Maps points from the coordinates of one element to another's.
	/// </summary>
	public interface ITransform
	{
		Point Transform(Point point);
	}
}
