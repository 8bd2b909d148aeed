/*
 * Holds the interaction copy setting used when pasting, with a copy method.
 */
namespace Infragistics.Prototypes.Model.Views
{
    public class PasteOptions 
    {
        public PasteOptions(CopyInteractions interactions)
        {
            Interactions = interactions;
        }

        public CopyInteractions Interactions { get; set; }

        public virtual PasteOptions Clone()
        {
            // The clone refers to the same Interactions value.
            return new PasteOptions(Interactions);
        }
    }
}
