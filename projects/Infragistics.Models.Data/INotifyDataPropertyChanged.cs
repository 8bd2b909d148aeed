/*
 * Contract for sources that raise PropertyChanged with data property change arguments.
 */
using System;


namespace Infragistics.Models.Data
{
	public interface INotifyDataPropertyChanged
	{
		event EventHandler<DataPropertyChangedEventArgs> PropertyChanged;
	}
}
