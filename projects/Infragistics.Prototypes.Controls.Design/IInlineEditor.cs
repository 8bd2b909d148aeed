/*
 * Edits a string Value inline through a given text element; EndEdit's flag decides whether the
 * value reaches the model.
 */
using Infragistics.Prototypes.Controls.Design.Editors;

namespace Infragistics.Prototypes.Controls.Design
{
	public interface IInlineEditor
	{
		string Value { get; set; }
		bool AcceptsReturn { get; }
		bool AcceptsReturnOnShift { get; }
		bool IsPassword { get; set; }
		bool TryBeginEdit(ITextElement textBoxUsedForInput);
		void EndEdit(bool propagateValueToModel);
	}
}
