/*
 * Navigation-flow node for a screen-part file whose selectability depends on whether screen parts
 * are supported.
 */
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
{
    public class ScreenPartViewModel : ScreenViewModel
    {
        public ScreenPartViewModel(File screenPart, string scene = null)
            : base(screenPart, scene)
        {
            IsSelectable = Features.SupportsScreenParts();
        }

        internal override ScreenViewModel Clone()
        {
            // Constructing the subtype keeps the clone a screen part. CopyPropertiesTo then copies
            // IsSelectable over.
            var clone = new ScreenPartViewModel(Screen, Scene);
            CopyPropertiesTo(clone);
            return clone;
        }
    }
}
