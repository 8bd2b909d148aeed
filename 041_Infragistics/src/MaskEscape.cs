/*
 * Represents the backslash escape in a mask. It is neither editable nor visible, so it has no
 * character lists and renders as an empty string. MaskManager consumes it without adding it to the
 * element list.
 */
namespace Infragistics
{
    internal class MaskEscape : MaskBase
    {
        private const string MaskTemplateConstant = @"\";
        private const bool IsEditableConstant = false;
        private const bool IsVisibleConstant = false;

        public MaskEscape()
        {
            InitializeCharList();
        }

        public override bool IsEditable
        {
            get { return IsEditableConstant; }
        }

        public override string MaskTemplate
        {
            get { return MaskTemplateConstant; }
        }

        public override bool IsVisible
        {
            get { return IsVisibleConstant; }
        }
    }
}
