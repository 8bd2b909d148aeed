using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;


using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class IconCatalog : DataObject
    {

		#region Static
        private static IconCatalog _IconCatalog;

        public static IconCatalog GetInstance()
        {
            if( _IconCatalog == null )
            {
				using (var readStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Infragistics.Prototypes.Model.Views.Controls.Shapes.Icons.xml"))
				{
                    using (var readStreamReader = new StreamReader(readStream))
                    {
                        _IconCatalog = DataXmlReader.LoadFromString<IconCatalog>(readStreamReader.ReadToEnd());
                    }
				}
           	}

            return _IconCatalog;
		}

        private static IDictionary<string, IconCatalogEntry> _IconDictionary;
        public static IDictionary<string, IconCatalogEntry> GetDictionaryInstance()
        {
            if (_IconDictionary == null)
            {
                _IconDictionary = GetInstance().Elements.ToDictionary(icon => icon.Name, icon => icon );
            }

            return _IconDictionary;
        }

        private static IDictionary<string, IconCatalogEntry> _HiddenIconsDictionary;
        public static IDictionary<string, IconCatalogEntry> GetHiddenIconsDictionaryInstance()
        {
            if (_HiddenIconsDictionary == null)
            {
                _HiddenIconsDictionary = GetInstance().HiddenElements.ToDictionary(icon => icon.Name, icon => icon);
            }

            return _HiddenIconsDictionary;
        }

        #endregion //Static

        #region DataType

        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views", 
            "IconCatalog",
            DataTypeKind.Normal,
            typeof(IconCatalog),
            typeof(DataObject),
            null,
            (t) => new IconCatalog(),
            LoadTypeMembers,
            null);

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;

            collection.Add(ElementsProperty);
            collection.Add(HiddenElementsProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteCollection(ElementsProperty, this.Elements);
            writer.WriteCollection(HiddenElementsProperty, this.HiddenElements);
            base.WriteValues(writer);
        }

        #endregion //DataType

        #region Members

        #region Elements

        private DataCollection<IconCatalogEntry> _elements;

        public static readonly DataProperty ElementsProperty = DataProperty.Create(
            DataTypeInstance, "Elements", typeof(DataCollection<IconCatalogEntry>), null);
        
        public DataCollection<IconCatalogEntry> Elements
        {
            get
            {
                if (_elements == null)
                    _elements = new DataCollection<IconCatalogEntry>(this, ElementsProperty);

                return _elements; 
            }
        }

        #endregion //Elements

        #region HiddenElements

        private DataCollection<IconCatalogEntry> _hiddenElements;

        public static readonly DataProperty HiddenElementsProperty = DataProperty.Create(
            DataTypeInstance, "HiddenElements", typeof(DataCollection<IconCatalogEntry>), null);
        
        public DataCollection<IconCatalogEntry> HiddenElements
        {
            get
            {
                if (_hiddenElements == null)
                    _hiddenElements = new DataCollection<IconCatalogEntry>(this, HiddenElementsProperty);

                return _hiddenElements; 
            }
        }

        #endregion //HiddenElements

        #endregion //Members

        #region Get/Set Value

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 8:
                    if ((object)prop == ElementsProperty)
                        return Elements;
                    break;
                case 14:
                    if ((object)prop == HiddenElementsProperty)
                        return HiddenElements;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 8:
                    if ((object)prop == ElementsProperty)
                        DataObjectImpl.ThrowCannotSetCollectionProperty("Elements");
                    break;
                case 14:
                    if ((object)prop == HiddenElementsProperty)
                        DataObjectImpl.ThrowCannotSetCollectionProperty("HiddenElements");
                    break;
            }
            base.SetValue(prop, value);
        }

        #endregion Get/Set Value
    }
}
