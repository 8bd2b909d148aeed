using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;

namespace Infragistics.Models.Presentation
{
    using Data;
    using System.CodeDom.Compiler;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract class ViewModel : DataObject, IPublicRaiseEvent
    {
        public static readonly DataType DataTypeInstance = new DataType(
                "Infragistics.Models.Presentation",
                "ViewModel",
                DataTypeKind.CompositeType,
                typeof(ViewModel),
                typeof(DataObject),
                null,
                DataObjectImpl.ThrowCreateInstanceNotSupported,
                null,
								null);

        public ViewModel()
        {
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }



    		void IPublicRaiseEvent.Raise<TArgs>(DataEvent evnt, TArgs args)
    		{
    			base.Raise<TArgs>(evnt, args);
    		}
    		
    }
}
