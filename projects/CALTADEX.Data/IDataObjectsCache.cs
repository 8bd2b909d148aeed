/*
 * Contract for a data-object cache with callback-style Load, Save and Delete by reference,
 * reporting results through OnComplete, plus a direct GetCached lookup.
 */
using System;
using System.Linq.Expressions;
using CALTADEX.JSON;
using System.Windows.Markup;

namespace CALTADEX.Data
{
    public interface IDataObjectsCache
    {
        void Load(DataRef Ref, Action<DataObj, Exception> OnComplete);
        void Save(DataObj Obj, Action<Exception> OnComplete);
        void Save(DataObj Obj, Action<Exception> OnComplete, object ExPanel);
        void Delete(DataRef Ref, Action<Exception> OnComplete);
        DataObj GetCached(DataRef Ref);
    }

}
