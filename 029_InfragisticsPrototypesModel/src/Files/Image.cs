using System;
using System.IO;
using System.Linq;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Adapters;
using Infragistics.Prototypes.Extensions.IO;

using System.CodeDom.Compiler;

namespace Infragistics.Prototypes.Model.Files
{
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Image : File
    {
        private string _originalPath;

        public Image(IFolder parentFolder, string name)
            : base(parentFolder, name, new DocRef(string.Concat(parentFolder, FileExtensions.Separator, name)), false)
        {

        }

        public Image()
        {
            Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(OriginalPathProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(OriginalPathProperty, _originalPath);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            if (prop.Name.Length == 12 && prop == OriginalPathProperty)
            {
                return OriginalPath;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            if (prop.Name.Length == 12 && prop == OriginalPathProperty)
            {
                OriginalPath = (string)value;
                return;
            }
            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            OriginalPath = string.Empty;
        }

        public string OriginalPath
        {
            get { return _originalPath; }
            set
            {
                if (_originalPath != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "OriginalPath");
                    DataObjectImpl.SetValue<string>(this, OriginalPathProperty, value, null, ref _originalPath);
                }
            }
        }

        public static readonly DataType DataTypeInstance = new DataType(@"Infragistics.Prototypes.Model.Files", @"Image", DataTypeKind.Object, typeof(Image), typeof(File), null, t => new Image(), LoadTypeMembers, null);

        public static readonly DataProperty OriginalPathProperty = DataProperty.Create(DataTypeInstance, "OriginalPath", typeof(string), string.Empty, DataPropertyFlags.None);

    }
}
