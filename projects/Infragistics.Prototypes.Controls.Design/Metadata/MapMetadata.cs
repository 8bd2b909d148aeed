/*
 * Design-surface rules for a map mock: adding interactions is blocked while the map has embed code
 * set, and a fixed message string is supplied to describe why.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.UrlThumbnail;
using message = Infragistics.Prototypes.Controls.Design.SR;

namespace Infragistics.Prototypes.Controls.Design.Metadata
{
    public class MapMetadata : ViewElementMetadata<Model.Views.Controls.MapMock>
    {
        /// <summary>
        /// Kept as the concrete map type so the embed code can be read in CanAddInteractions.
        /// </summary>
        private Model.Views.Controls.MapMock _control;

        public MapMetadata(Model.Views.Controls.MapMock map, IDesignManagerHelper helper) : base(map, helper)
        {
            _control = map;
        }

        public override bool CanAddInteractions
        {
            get 
            {
                // Interactions are allowed only while no embed code is set; an empty string counts
                // as none.
                return string.IsNullOrEmpty(_control.EmbedCode);
            }
        }

        public override string DisableAddInteractionsDescription
        {
            get
            {
                // Taken from the SR string class through the message alias.
                return message.AnInteractionCannotBeAddedOnAMapWithEmbedCodeSet;
            }
        }
    }
}
