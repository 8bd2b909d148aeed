/*
 * Acts as the button-strip half of a segmented control, paired with a ContainerList that holds the
 * page content. The pairing runs through CompositeParts, and the partner is looked up lazily and
 * cached. Both halves carry the same composite key, which OtherPartsPresentIn compares. Removing
 * or copying the strip also handles its partner, through OnUserRemove and the CompositeControl
 * copy helper. The remaining overrides supply the default theme colours and font.
 */
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data.Codegen;
using System.Linq;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.IOS.Model
{
    [ModelType()]
    [ThemedControlDesignMetadata(ControlName="SegmentedTabs", Width=160, MinWidth=30, Height=30, MinHeight=12, DisplayInToolbox=false,
        PropertyValues=new string[] {
            SegmentedToggle.BackgroundProperty_Name,                "SegmentedToggleBackground",
            SegmentedToggle.SelectedForegroundProperty_Name,        "SegmentedToggleSelectedForeground",
            SegmentedToggle.SelectedBackgroundProperty_Name,        "SegmentedToggleSelectedBackground",
            ButtonBar.ForegroundProperty_Name,                      "SegmentedToggleForeground"
        }
    )]
    public partial class SegmentedControlButtons : SegmentedToggle, ICompositeControlPart
    {
        // Cached partner container. It stays null until a ContainerList is found in
        // CompositeParts.
        private ContainerList _container;

        public ContainerList Container
        {
            get
            {
                // The lookup is retried on every get while nothing has been found. Once a
                // container is cached it is kept, even if CompositeParts is later replaced.
                if (_container == null && this.CompositeParts != null)
                    _container = CompositeParts.OfType<ContainerList>().FirstOrDefault();
                return _container;
            }
        }

        /// <summary>
        /// The other parts that compose this control.
        /// </summary>
        public IEnumerable<Control> CompositeParts { get; set; }
        // Returns true only if some element has the same composite key as this strip and is a
        // ContainerList. Each element is cast to DataObject, so non-DataObject elements would
        // throw.
        public bool OtherPartsPresentIn(IEnumerable<ICompositeControlPart> elements)
        {
            string key = CompositeControl.GetKey(this);
            return elements.Any(element => CompositeControl.GetKey((DataObject)element) == key && element is ContainerList);
        }

        // When the user deletes the strip, its paired container is also taken out of whatever
        // IContainer holds it. Nothing happens if there is no partner or its parent is not an
        // IContainer.
        public override void OnUserRemove()
        {
            if (this.Container == null) return;

            var container = this.Container.ParentElement as IContainer;
            if (container != null)
            {
                container.Remove(this.Container);
            }
        }

        protected override void CustomCopyFrom(DataObject source, Infragistics.Models.Data.Clone.CloneContext context)
        {
            // The base copy runs first, and then the CompositeControl helper copies the
            // composite-specific state from source.
            base.CustomCopyFrom(source, context);

            CompositeControl.CustomCopyFrom(source, this, context);
        }

        #region Appearance themeable properties

        // Default appearance values: white selected text, opaque ARGB colours for the other
        // states, and 12-point bold text.
        protected override Color GetDefaultSelectedForeground()
        {
            return Colors.White;
        }

        protected override Color GetDefaultSelectedBackground()
        {
            return Color.FromArgb(0xFF, 0x42, 0x62, 0x8E);
        }

        protected override Color GetDefaultBackground()
        {
            return Color.FromArgb(0xFF, 0xB4, 0xBE, 0xC6);
        }

        protected override Color GetDefaultForeground()
        {
            return Color.FromArgb(0xFF, 0x3F, 0x5C, 0x84);
        }

        protected override double GetDefaultFontSize()
        {
            return 12f;
        }

        protected override FontStyle GetDefaultFontStyle()
        {
            return FontStyle.Bold;
        }

        #endregion
    }
}
