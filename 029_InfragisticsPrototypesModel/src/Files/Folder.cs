using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Serialization;
using Infragistics.Prototypes.Model.Serialization.Legacy;

namespace Infragistics.Prototypes.Model.Files
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Folder : File, IFolder, IFileContainer
    {
        private DataCollection<File> _files;

        /// <summary>
        /// Initializes a new instance of the <see cref="Folder"/> class.
        /// </summary>
        public Folder()
        {
        }

        #region Properties

        /// <summary>
        /// A collection of child files.  Can contain child folders.  Use Files.Add() to include a child.  Use files.remove to a delete a child.
        /// </summary>
        public DataCollection<File> Files
        {
            get
            {
                if (this._files == null)
                {
                    this._files = new DataCollection<File>(this, FilesProperty);
                    DataObjectImpl.NotifyCollectionCreated(this, FilesProperty, this._files);
                }

                return this._files;
            }
        }

        #endregion

        #region Generated Members

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(FilesProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteCollection(FilesProperty, _files);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            if (prop == FilesProperty)
                return this.Files;

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            if (prop == FilesProperty)
                DataObjectImpl.ThrowCannotSetCollectionProperty("Files");

            base.SetValue(prop, value);
        }

        #endregion // Generated Members

        #region Metadata

        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Files", "Folder", DataTypeKind.Class, typeof(Folder), typeof(File), null, t => new Folder(), LoadTypeMembers, null);

        public static readonly DataProperty FilesProperty = DataProperty.Create(DataTypeInstance, "Files", typeof(DataCollection<File>), null, DataPropertyFlags.None);

        #endregion // Metadata
    }
}
