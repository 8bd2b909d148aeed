using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Specifies the layout behavior of an object instance in regards to how it should respond to
	/// its parent and the position/size change of its parent.
	/// </summary>
	/// <remarks>
	/// <para>The default value of the Left/Top properties of a layout enabled object
	/// is the value of the left or top respectively of the object when the behavior
	/// is enabled. Similarly the width and height are also captured in the same manner
	/// to serve as the default values.</para>
	/// <para>The left/top/width/height offsets are relative to the parent.</para>
	/// </remarks>
	public enum Layout
	{
		/// <summary>
		/// Specifies nothing should change.
		/// </summary>
		None = 0,

		/// <summary>
		/// Specifies that the right edge of the object will track the right edge of the parent.
		/// </summary>
		Right = 1,

		/// <summary>
		/// Specifies that the object will maintain its horizontal center relative to the horizontal center of its parent.
		/// </summary>
		HCenter = 4,

		/// <summary>
		/// Specifies that the object will maintain its width relative to the width of its parent.
		/// </summary>
		HStretch = 8,

		/// <summary>
		/// Specifies that the bottom edge of the object will track the bottom edge of the parent.
		/// </summary>
		Bottom = 32,

		/// <summary>
		/// Specifies that the object will maintain its vertical center relative to the vertical center of its parent.
		/// </summary>
		VCenter = 64,

		/// <summary>
		/// Specifies that the object will maintain its height relative to the height of its parent.
		/// </summary>
		VStretch = 256,

		/// <summary>
		/// Specifies that the object will maintain its height and width relative to the height and width of its parent.
		/// </summary>
		Stretch = HStretch | VStretch,

		/// <summary>
		/// Specifies that the object will maintain its width relative to the width of its parent (the same as <see cref="HStretch"/>).
		/// </summary>
		Horizontal = HStretch,

		/// <summary>
		/// Specifies that the object keeps its size and position relative to its parent (the same as <see cref="Stretch"/>).
		/// </summary>
		MatchContainer = Stretch,

		/// <summary>
		/// Specifies that the object's place comes from its parent's grid, not its parent's edges (the same as <see cref="None"/>).
		/// </summary>
		Grid = None,

		// Names the iOS controls use: the left and top edges are tracked by default.
		HorizontalLeft = None,
		VerticalTop = None,
		StretchToSize = Stretch,
		CENTER_WIDTH = HStretch,
		HorizontalStretchToFitEachItemVertically = HStretch,
		Centered = HCenter | VCenter,
	}

	/// <summary>
	/// Describes the <see cref="Layout"/> enumeration to the data model.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class LayoutDataType
	{
		public static readonly DataEnumType Instance;

		static LayoutDataType()
		{
			Instance = new DataEnumType("Infragistics.Prototypes.Model.Views.Controls", "Layout", typeof(Layout), t => Layout.None, true);
			Instance.Values.Capacity = 7;
			Instance.Values.Add(new DataEnumValue("Right", 1));
			Instance.Values.Add(new DataEnumValue("HCenter", 4));
			Instance.Values.Add(new DataEnumValue("HStretch", 8));
			Instance.Values.Add(new DataEnumValue("Bottom", 32));
			Instance.Values.Add(new DataEnumValue("VCenter", 64));
			Instance.Values.Add(new DataEnumValue("VStretch", 256));
			Instance.Values.Add(new DataEnumValue("Stretch", 264));
		}
	}
}
