/*
 * An inline editor that edits nothing. TryBeginEdit reports success without using its text
 * element, and EndEdit ignores its flag. Both Accepts flags stay false, since their private
 * setters are never assigned.
 */
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;

namespace Infragistics.Prototypes.IOS.Design.Peers.IOS7
{
    public class PageEditor : IInlineEditor
    {
        #region Properties

        public string Value { get; set; }

        public bool AcceptsReturn { get; private set; }

        public bool AcceptsReturnOnShift { get; private set; }

        public bool IsPassword { get; set; }

        #endregion

        #region Methods

        public bool TryBeginEdit(ITextElement textBoxUsedForInput)
        {
            return true;
        }

        public void EndEdit(bool propagateValueToModel)
        { }

        #endregion
    }
}
