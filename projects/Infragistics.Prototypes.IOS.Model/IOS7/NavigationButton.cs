/*
 * Registers an iOS 7 look for the navigation button with the data model and the designer. It keeps
 * the base button's default-content loader but changes the default font size and foreground color.
 * The static constructor builds one DataType whose factory creates this subclass and attaches one
 * design metadata block to it. GetDataType returns that DataType, so instances are identified as
 * this variant rather than as the base button.
 */
using System;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    public class NavigationButton : Infragistics.Prototypes.IOS.Model.NavigationButton
    {
        public static readonly DataType DataTypeInstance;

        static NavigationButton()
        {
            // The factory lambda creates this subclass, and the base NavigationButton is given as
            // the parent type, so the variant inherits the base type's data members.
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "NavigationButton", DataTypeKind.Class, typeof(NavigationButton), typeof(Infragistics.Prototypes.IOS.Model.NavigationButton), null, t => new NavigationButton(), null, null);
            // Capacity 1 matches the single AddMetadata call at the end of this constructor.
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

            var metadata = new ControlDesignMetadata();
            metadata.Width = 68.0;
            metadata.Height = double.NaN;
            // Width starts at 68 and may shrink to 40, while height is given as NaN rather than a
            // number.
            metadata.MinWidth = 40;
            metadata.Index = 5;
            metadata.ResizeDirection = ResizeDirections.Both;
            metadata.Category = ControlCategory.Navigation;
            // Reuses the base class loader, so a new iOS 7 button gets the same initial content as
            // the base button.
            metadata.LoadDefault = Infragistics.Prototypes.IOS.Model.NavigationButton.LoadDefault;
            metadata.SearchTerms.Capacity = 1;
            metadata.SearchTerms.Add("Command");
            metadata.DefaultEvent = Control.ClickEvent;
            metadata.ControlName = SR.NavigationButton;
            metadata.ImageResource = "IOS7NavigationButtonImage";
            metadata.TextProperty = Button.TextProperty;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        /// <summary>
        /// Overrides fetching default font size
        /// </summary>
        /// <returns>16.0</returns>
        protected override double GetDefaultFontSize()
        {
            return 16.0;
        }

        /// <summary>
        /// Overrides fetching default foreground color
        /// </summary>
        /// <returns>FF007AFF</returns>
        protected override Color GetDefaultForeground()
        {
            // An opaque color with red 0, green 122 and blue 255, which is hex FF007AFF.
            return Color.FromArgb(255, 0, 122, 255);
        }

        /// <summary>
        /// Overriding this keeps serialization and metadata lookups on the iOS 7 DataType instead
        /// of the inherited one.
        /// </summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
