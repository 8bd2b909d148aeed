namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// A dialog shown over a view: its title, whether it is open, and the view model it shows.
    /// </summary>
    public class DialogContentViewModel : ViewModelBase
    {
        private string _title;
        private bool _isOpen;
        private object _content;

        public string Title
        {
            get { return _title; }
            set { SetValue(ref _title, value, "Title"); }
        }

        public bool IsOpen
        {
            get { return _isOpen; }
            set { SetValue(ref _isOpen, value, "IsOpen"); }
        }

        public object Content
        {
            get { return _content; }
            set { SetValue(ref _content, value, "Content"); }
        }
    }
}
