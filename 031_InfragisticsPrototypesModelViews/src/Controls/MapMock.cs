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

        #endregion // Fields

        #region Constructor

        static MapMock()
        {
            MapMock.DataTypeInstance = new Infragistics.Models.Data.DataType(
                "Infragistics.Prototypes.Model.Views.Controls", "MapMock",
                Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(MapMock), typeof(MockBase),
                null,
                t => { return new MapMock(); },
                null,
                null);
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
