/*
 * A cell's bounds, visibility and editor type, with a bounds-change event and a way to get its
 * inline editor.
 */
using System;
using System.Windows;

namespace Infragistics.Prototypes.Controls.Design
{
	public interface ICell
	{
		Rect Bounds { get; }
		Visibility Visibility { get; }
		bool ShouldEditContentOnEnter { get; }
		EditorType EditorType { get; }
		
		event EventHandler BoundsChanged;
		IInlineEditor GetEditor(Action<string, Action> doTx);
	}
}
