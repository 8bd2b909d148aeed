/*
 * A deserialization hook that tags repository references: when a DocRef whose FullName starts with
 * FileExtensions.Separator is set on a property or inserted into a collection, it first receives
 * this reader's RootPath and is then stored as usual. The begin and end callbacks do nothing.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Services.Impl.Repository
{
    public class LocalRepositoryCustomReader : IDataCustomReader
    {
        public string RootPath
        {
            get;
            set;
        }

        #region IDataCustomReader Members

        public void BeginRead()
        {
            
        }

        public void EndRead(object obj)
        {
        }

        public void BeginRead(Infragistics.Models.Data.DataObject obj)
        { 
        }

        public void InsertItem(DataObject obj, DataProperty dataProperty, IDataCollection collection, int index, object item)
        {
            DocRef dr = item as DocRef;

            // RootPath has to be set before reading, because GetBitmapImage treats a DocRef with a
            // non-empty RootPath as a repository image and uses its FullName directly.
            if (dr != null && dr.FullName.StartsWith(FileExtensions.Separator))
            {
                dr.RootPath = this.RootPath;
            }

            ((IList)collection).Insert(index, item);
        }

        public void SetPropertyValue(DataObject obj, DataProperty dataProperty, object value)
        {
            DocRef dr = value as DocRef;

            if (dr != null && dr.FullName.StartsWith(FileExtensions.Separator))
            {
                dr.RootPath = this.RootPath;
            }

            dataProperty.SetValue(obj, value);
        }

        #endregion
    }
}
