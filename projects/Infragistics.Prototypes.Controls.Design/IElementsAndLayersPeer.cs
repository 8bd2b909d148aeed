/*
 * Peer flag for listing elements and layers bottom to top.
 */
namespace Infragistics.Prototypes.Controls.Design
{
	public interface IElementsAndLayersPeer
	{
		bool ListBottomToTop { get;}
	}
}
