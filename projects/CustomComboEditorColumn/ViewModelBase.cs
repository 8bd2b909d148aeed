/*
 * Implements INotifyPropertyChanged for derived view models. OnNotifyPropertyChanged raises
 * PropertyChanged with the given name and does nothing when no handler is attached.
 */
using System.ComponentModel;

namespace CustomComboEditorColumn
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnNotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
    }
}
