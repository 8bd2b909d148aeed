/*
 * Sample data for design-time lists. A view model fills itself from its XAML resource when that
 * resource is present and exposes an observable collection of items, each with a name and a
 * thumbnail that raise change notifications.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Infragistics.Prototypes.Extensions;

namespace Expression.Blend.SampleData.StatesSampleData
{
    public class StatesSampleData: ViewModelBase
    {
        private readonly ItemCollection _collection = new ItemCollection();

        public StatesSampleData()
        {
            try
            {
                // Loading is attempted only when the resource stream exists, and any exception is
                // swallowed, so the object remains usable with an empty collection.
                var resourceUri = new Uri("/Infragistics.Prototypes.Documents.Views;component/SampleData/StatesSampleData/StatesSampleData.xaml", UriKind.Relative);
                if (Application.GetResourceStream(resourceUri) != null)
                {
                    Application.LoadComponent(this, resourceUri);
                }
            }
            catch
            {
                //It can fails in the Design API, jet it remains
            }
        }

        public ItemCollection Collection
        {
            get { return _collection; }
        }
    }

    public class Item : ViewModelBase
    {
        private string _name = string.Empty;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Notifies only on an actual change; the name starts as an empty string, not null.
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        private ImageSource _thumbnail;
        public ImageSource Thumbnail
        {
            get
            {
                return _thumbnail;
            }
            set
            {
                // Compares by reference, so assigning the same ImageSource instance again raises
                // no notification.
                if (_thumbnail != value)
                {
                    _thumbnail = value;
                    RaisePropertyChanged("Thumbnail");
                }
            }
        }
    }

    public class ItemCollection : System.Collections.ObjectModel.ObservableCollection<Item>
    {}
}
