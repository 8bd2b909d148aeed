/*
 * Converter contract for bindings: it converts values forward and back within a convert context,
 * and it is notified with the input value and result for each direction.
 */
using System;


namespace Infragistics.Models.Data.Bindings
{
	public interface IDataConverter
	{
		object Convert(object value, IConvertContext context);
		object ConvertBack(object value, IConvertContext context);
		void NotifyConvertBindingApplied(object value, object result, IConvertContext context);
		void NotifyConvertBackBindingApplied(object value, object result, IConvertContext context);
	}
}
