/*
 * Inline editor that does nothing. TryBeginEdit always succeeds and EndEdit writes nothing back,
 * so page cells never change text. AcceptsReturn and AcceptsReturnOnShift stay false, because
 * nothing here sets them.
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
        #endregion // Properties

        #region Methods

        public bool TryBeginEdit(ITextElement textBoxUsedForInput)
        {
            return true;
        }

        /// <summary>
        /// propagateValueToModel is ignored, and Value never reaches the model.
        /// </summary>
        public void EndEdit(bool propagateValueToModel)
        {
        }

        #endregion // Methods
    }
}
