#region Using directives

using System;
using System.Windows;
using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;

using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
#endregion // Using directives

namespace Infragistics.Prototypes.Model.Views.Controls
{
    #region MapMock

    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class MapMock : MockBase
    {
        #region Generated

        #region Static

        #region Fields

        public static readonly Infragistics.Models.Data.DataType DataTypeInstance;

        /// <summary>
        /// The data property definition for the <see cref="EmbedCode"/> property.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataProperty EmbedCodeProperty;

        private string _embedCode = string.Empty;

        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(EmbedCodeProperty);
        }

        #endregion // Fields

        #region Constructor

        static MapMock()
        {
            MapMock.DataTypeInstance = new Infragistics.Models.Data.DataType(
                "Infragistics.Prototypes.Model.Views.Controls", "MapMock",
                Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(MapMock), typeof(MockBase),
                null,
                t => { return new MapMock(); },
                LoadTypeMembers,
                null);
            MapMock.EmbedCodeProperty = Infragistics.Models.Data.DataProperty.Create(MapMock.DataTypeInstance, "EmbedCode", typeof(string), string.Empty);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(
                MapMock.DataTypeInstance, 1);
            var typeDM = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            typeDM.Width = 200;
            typeDM.Height = 200;
            typeDM.Index = 2;
            typeDM.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Mockups;
            var typeDMSearchTerms = typeDM.SearchTerms;
            typeDMSearchTerms.Capacity = 3;
            typeDMSearchTerms.Add(@"Image");
            typeDMSearchTerms.Add(@"Map");
            typeDMSearchTerms.Add(@"Chart");
            typeDM.ControlName = "Map";
            typeDM.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.All;
            typeDM.ResizeKeepsProportions = false;
            typeDM.LoadDefault = MockBase.LoadDefault;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(MapMock.DataTypeInstance, typeDM);
        }

        #endregion // Constructor

        #endregion // Static

        #region Instance

        #region Methods

        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return MapMock.DataTypeInstance;
        }

        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteString(MapMock.EmbedCodeProperty, this._embedCode);
            base.WriteValues(writer);
        }

        protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            if ((object)prop == MapMock.EmbedCodeProperty) { return this.EmbedCode; }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
            if ((object)prop == MapMock.EmbedCodeProperty) { this.EmbedCode = (string)value; return; }
            base.SetValue(prop, value);
        }

        /// <summary>
        /// Gets or sets the code that embeds a live map in place of the mock picture (empty for none).
        /// </summary>
        public string EmbedCode
        {
            get { return this._embedCode; }
            set
            {
                if (this._embedCode != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.ValidateStringValue(value, "EmbedCode");
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, MapMock.EmbedCodeProperty, value, null, ref this._embedCode);
                }
            }
        }

        #endregion // Methods

        #endregion // Instance

        #endregion // Generated



        #region Properties

        public static MockElementControlPickerDefinition[] ElementList
        {
            get
            {
                return new MockElementControlPickerDefinition[] { 
                new MockElementControlPickerDefinition(){Description = "Street Map", Name = "StreetMapMockControl"},
                };
            }
        }

        public override MockElementControlPickerDefinition[] Definitions
        {
            get
            {
                return ElementList;
            }
        }
        #endregion // Properties
    }

    #endregion // MapMock
}
