/*
 * Names the bullet kinds a list can use, with Custom beside the built-in numbering and symbol
 * styles.
 */
namespace Infragistics.Documents.Reports.Report.List
{
	public enum BulletType
	{
		Decimal,
		Asterisk,
		BigLetters,
		BigRoman,
		BlackCircle,
		BlackSquare,
		Custom,
		SmallLetters,
		SmallRoman,
		WhiteCircle,
		WhiteSquare,
	}
}
