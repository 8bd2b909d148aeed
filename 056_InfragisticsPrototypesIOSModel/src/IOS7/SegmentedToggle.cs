namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Views.Primitives;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class SegmentedToggle : Infragistics.Prototypes.IOS.Model.SegmentedToggle
    {
        #region Public Constants
        public const string DefaultIconId = "iOS 7 Favorites";
        #endregion

        #region Public Static Members
        public static readonly DataType DataTypeInstance;
        #endregion   

        #region Constructors
        static SegmentedToggle()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.IOS.Model.IOS7",
                "SegmentedToggle",
                DataTypeKind.Class,
                typeof(SegmentedToggle),
                typeof(Infragistics.Prototypes.IOS.Model.SegmentedToggle),
                null,
                t => new SegmentedToggle(),
                null,
                null);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var metadata = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            metadata.Width = 160d;
            metadata.MinWidth = 30;
            metadata.Height = 29d;
            metadata.Index = 0;
            metadata.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.Both;
            metadata.DisplayInToolbox = true;
            metadata.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Common;
            metadata.ControlName = SR.SegmentedToggle;
            DataCollection<string> searchTerms = metadata.SearchTerms;
            searchTerms.Capacity = 2;
            searchTerms.Add("Options");
            searchTerms.Add("Radio");
            metadata.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Input;
            metadata.ImageResource = "IOS7SegmentedControlImage";
            metadata.LoadDefault = LoadDefault;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        public SegmentedToggle()
        {
        }
        #endregion

        #region Methods
        public static void LoadDefault(DataObject obj)
        {
            SegmentedToggle segmentedControl = (SegmentedToggle)obj;

            // add default items
            segmentedControl.Items.Add(new SegmentedToggleItem()
            {
                Text = SR.First,
                IsSelected = true
            });
            segmentedControl.Items.Add(new SegmentedToggleItem()
            {
                Text = SR.Second,
            });
        }

        public override  ButtonBarItem CreateItem(string content, bool isSelected)
        {
            return new SegmentedToggleItem()
            {
                Text = content,
                IsSelected = isSelected
            };
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        #endregion
 
		#region Default Initializers			

		protected override System.Windows.Media.Color GetDefaultSelectedBackground()
		{
            return Color.FromArgb(0xff, 0x00, 0x7a, 0xff);
		}

        protected override System.Windows.Media.Color GetDefaultBackground()
        {
            return Colors.White; 
        }

        protected override double GetDefaultFontSize()
        {
            return 12;
        }

		#endregion // Default Initializers

    }
}
