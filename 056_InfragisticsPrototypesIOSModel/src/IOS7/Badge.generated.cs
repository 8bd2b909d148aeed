/*
 * Defines the IOS7 variant of the badge model. ElementList builds five picker definitions, each
 * pairing a description and a BadgeType-derived name with a dictionary of property values and a
 * template resource key. GetResourceKey and GetTypeDescription look definitions up by that name.
 * The GetDefault overrides match the background, 14-point size and bold style of the two "Big"
 * entries. The static constructor registers the DataType and design metadata, reusing the base
 * Badge.LoadDefault because this class defines none.
 */
namespace Infragistics.Prototypes.IOS.Model.IOS7 {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Badge : Infragistics.Prototypes.IOS.Model.Badge {
        
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance;
        
        /// <summary>
        /// Hides the base ElementList. Each read builds a new array with new definitions and
        /// dictionaries, so a caller can change a result without affecting later reads, but every
        /// lookup pays the full construction cost.
        /// </summary>
        new public static Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[] ElementList {
            get {
                Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition item0;
                System.Collections.Generic.Dictionary<Infragistics.Models.Data.DataProperty, object> item1;
                Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition item2;
                System.Collections.Generic.Dictionary<Infragistics.Models.Data.DataProperty, object> item3;
                Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition item4;
                System.Collections.Generic.Dictionary<Infragistics.Models.Data.DataProperty, object> item5;
                Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition item6;
                System.Collections.Generic.Dictionary<Infragistics.Models.Data.DataProperty, object> item7;
                Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition item8;
                System.Collections.Generic.Dictionary<Infragistics.Models.Data.DataProperty, object> item9;
                // The five slots are filled in this order: BigNumber, BigExclamationMark,
                // SmallNumber, SmallExclamationMark, TableView.
                Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[] result = new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[5];
                Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[] list0 = result;
                int index0 = 0;
                item0 = new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition();
                item0.Description = "Big Number";
                item0.Name = GetTypeName(Infragistics.Prototypes.IOS.Model.Badge.BadgeType.BigNumber);
                Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition item10 = item0;
                // Each dictionary gets seven distinct keys; Dictionary.Add throws
                // ArgumentException on a duplicate key. The TypeProperty entry uses the same
                // GetTypeName result as Name, so applying these values gives the control the badge
                // type its picker entry is named for.
                item1 = new System.Collections.Generic.Dictionary<Infragistics.Models.Data.DataProperty, object>();
                item1.Add(Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily);
                item1.Add(Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty, "1");
                // 14 points, the same as GetDefaultFontSize, used for both "Big" entries.
                item1.Add(Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, ((double)(14)));
                // Same ARGB value as GetDefaultBackground; the first four entries all use it.
                item1.Add(Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty, System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(0)), ((byte)(0))));
                item1.Add(Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, System.Windows.Media.Colors.White);
                item1.Add(Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold);
                item1.Add(TypeProperty, GetTypeName(Badge.BadgeType.BigNumber));
                item10.ValueAssignments = item1;
                // Both "Big" entries share this template key. The small entries use
                // IOS7BadgeSmallMenuTemplateData, and TableView has its own key.
                item0.ResourceKey = ((object)("IOS7BadgeMenuTemplateData"));
                list0[index0] = item0;
                Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[] list1 = result;
                int index1 = 1;
                item2 = new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition();
                item2.Description = "Big Exclamation Mark";
                item2.Name = GetTypeName(Infragistics.Prototypes.IOS.Model.Badge.BadgeType.BigExclamationMark);
                Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition item11 = item2;
                item3 = new System.Collections.Generic.Dictionary<Infragistics.Models.Data.DataProperty, object>();
                item3.Add(Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily);
                item3.Add(Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty, "!");
                item3.Add(Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, ((double)(14)));
                item3.Add(Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty, System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(0)), ((byte)(0))));
                item3.Add(Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, System.Windows.Media.Colors.White);
                item3.Add(Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold);
                item3.Add(TypeProperty, GetTypeName(Badge.BadgeType.BigExclamationMark));
                item11.ValueAssignments = item3;
                item2.ResourceKey = ((object)("IOS7BadgeMenuTemplateData"));
                list1[index1] = item2;
                Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[] list2 = result;
                int index2 = 2;
                item4 = new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition();
                item4.Description = "Small Number";
                item4.Name = GetTypeName(Infragistics.Prototypes.IOS.Model.Badge.BadgeType.SmallNumber);
                Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition item12 = item4;
                item5 = new System.Collections.Generic.Dictionary<Infragistics.Models.Data.DataProperty, object>();
                item5.Add(Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily);
                item5.Add(Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty, "1");
                // The small entries drop to 11 points but keep the bold style and the same
                // background.
                item5.Add(Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, ((double)(11)));
                item5.Add(Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty, System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(0)), ((byte)(0))));
                item5.Add(Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, System.Windows.Media.Colors.White);
                item5.Add(Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold);
                item5.Add(TypeProperty, GetTypeName(Badge.BadgeType.SmallNumber));
                item12.ValueAssignments = item5;
                item4.ResourceKey = ((object)("IOS7BadgeSmallMenuTemplateData"));
                list2[index2] = item4;
                Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[] list3 = result;
                int index3 = 3;
                item6 = new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition();
                item6.Description = "Small Exclamation Mark";
                item6.Name = GetTypeName(Infragistics.Prototypes.IOS.Model.Badge.BadgeType.SmallExclamationMark);
                Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition item13 = item6;
                item7 = new System.Collections.Generic.Dictionary<Infragistics.Models.Data.DataProperty, object>();
                item7.Add(Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily);
                item7.Add(Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty, "!");
                item7.Add(Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, ((double)(11)));
                item7.Add(Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty, System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(0)), ((byte)(0))));
                item7.Add(Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, System.Windows.Media.Colors.White);
                item7.Add(Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold);
                item7.Add(TypeProperty, GetTypeName(Badge.BadgeType.SmallExclamationMark));
                item13.ValueAssignments = item7;
                item6.ResourceKey = ((object)("IOS7BadgeSmallMenuTemplateData"));
                list3[index3] = item6;
                Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[] list4 = result;
                int index4 = 4;
                item8 = new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition();
                item8.Description = "Table View";
                item8.Name = GetTypeName(Infragistics.Prototypes.IOS.Model.Badge.BadgeType.TableView);
                Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition item14 = item8;
                item9 = new System.Collections.Generic.Dictionary<Infragistics.Models.Data.DataProperty, object>();
                item9.Add(Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily);
                item9.Add(Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty, "1");
                // TableView differs on three values: 16 points, a different background, and Italic
                // rather than the Bold that GetDefaultFontStyle reports.
                item9.Add(Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, ((double)(16)));
                item9.Add(Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty, System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(141)), ((byte)(153)), ((byte)(177))));
                item9.Add(Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, System.Windows.Media.Colors.White);
                item9.Add(Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Italic);
                item9.Add(TypeProperty, GetTypeName(Badge.BadgeType.TableView));
                item14.ValueAssignments = item9;
                item8.ResourceKey = ((object)("IOS7BadgeTableViewTemplateData"));
                list4[index4] = item8;
                return result;
            }
        }
        /// <summary>
        /// Example: for the name GetTypeName returns for SmallNumber, the result is "IOS7" followed
        /// by that name. The key is built from Name, not from the entry's ResourceKey. A name that
        /// matches no entry gives string.Empty; null also gives string.Empty unless some entry's
        /// Name is null.
        /// </summary>
        public new static string GetResourceKey(string name) {
            Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition checkedElement = System.Linq.Enumerable.FirstOrDefault(ElementList, (element) => element.Name == name);
            if (checkedElement != null) {
                return "IOS7" + checkedElement.Name;
            }
            return string.Empty;
        }
        
        /// <summary>
        /// Searches the array passed in rather than ElementList. The first entry whose Name matches
        /// wins, no match gives string.Empty, and a null array makes FirstOrDefault throw
        /// ArgumentNullException.
        /// </summary>
        new public static string GetTypeDescription(string type, Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[] elementList) {
            Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition checkedElement = System.Linq.Enumerable.FirstOrDefault(elementList, (el) => el.Name == type);
            if (checkedElement != null) {
                return checkedElement.Description;
            }
            return string.Empty;
        }
        /// <summary>
        /// Same ARGB value as the BackgroundProperty entry of the four Big and Small picker
        /// definitions.
        /// </summary>
        protected override System.Windows.Media.Color GetDefaultBackground() {
            return System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(0)), ((byte)(0)));
        }
        
        protected override double GetDefaultFontSize() {
            return ((double)(14));
        }
        
        protected override Infragistics.Prototypes.Model.Views.Controls.FontStyle GetDefaultFontStyle() {
            return Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold;
        }
        
        static Badge() {
            // The member loader is null, so this type adds no properties beyond the base Badge.
            DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model.IOS7", "Badge", Infragistics.Models.Data.DataTypeKind.Object, typeof(Badge), typeof(Infragistics.Prototypes.IOS.Model.Badge), null, (t) => new Badge(), null, null);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata meta0 = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            // Width and height are NaN and ResizeDirection is None. The control sits at Index 1 in
            // the Data category with three search terms.
            meta0.Width = ((double)(System.Double.NaN));
            meta0.Height = ((double)(System.Double.NaN));
            meta0.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.None;
            meta0.Index = ((int)(1));
            Infragistics.Models.Data.DataCollection<global::System.String> meta1 = meta0.SearchTerms;
            meta1.Capacity = ((int)(3));
            meta1.Add("Numeric");
            meta1.Add("Number");
            meta1.Add("Quantity");
            meta0.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Data;
            // This class declares no LoadDefault of its own, so the base Badge method is wrapped
            // instead.
            meta0.LoadDefault = new System.Action<Infragistics.Models.Data.DataObject>(Infragistics.Prototypes.IOS.Model.Badge.LoadDefault);
            meta0.ControlName = SR.Badge;
            meta0.ImageResource = "IOS7BadgeImage";
            meta0.HideEnableDisableAllIteractionsAction = true;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, meta0);
        }
        
        /// <summary>
        /// Adds no work; the base constructor runs implicitly first.
        /// </summary>
        public Badge() {
        }
        
        public override Infragistics.Models.Data.DataType GetDataType() {
            return DataTypeInstance;
        }
    }
}
