/*
 * Hooks into deserialization so that DocRef values loaded from a repository get RootPath set.
 * Items inserted into collections and values assigned to properties pass through here before being
 * stored. The begin and end hooks do nothing.
 */
using System.Collections;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Services.Impl.Repository
{
    public class LocalRepositoryCustomReader : IDataCustomReader
    {
        public string RootPath { get; set; }

        public void BeginRead()
        {
        }

        public void EndRead(object obj)
        {
        }

        public void BeginRead(DataObject obj)
        {
        }

        public void InsertItem(DataObject obj, DataProperty dataProperty, IDataCollection collection, int index, object item)
        {
            var temp = item as DocRef;
            // Collection items are tested with IsRelative. Property values are tested by whether
            // FullName starts with the separator. The two paths use different rules.
            if (temp != null && temp.IsRelative)
            {
                temp.RootPath = RootPath;
            }

            ((IList)collection).Insert(index, item);
        }

        public void SetPropertyValue(DataObject obj, DataProperty dataProperty, object value)
        {
            var temp = value as DocRef;
            // FullName must be non-null here, or StartsWith throws. The value is still assigned
            // below, whether or not it was adjusted.
            if (temp != null && temp.FullName.StartsWith(FileExtensions.Separator))
            {
                temp.RootPath = RootPath;
            }

            dataProperty.SetValue(obj, value);
        }
    }
}
