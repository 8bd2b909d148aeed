/*
 * Builds a fixed two-group sample data set and exposes it through the Groups property with change
 * notification. The constructor calls GenerateGroups once. That method creates a Mail group and a
 * Contacts group, and each holds one expanded root MenuItem with leaf children whose image paths
 * are assembly resource paths. Assigning Groups raises PropertyChanged, so bound views pick up a
 * replacement collection.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Controls.Menus;
using System.Runtime.CompilerServices;

namespace XamOutlookBarDataBinding
{
    public class ViewModel : INotifyPropertyChanged
    {
        public ObservableCollection<Group> Groups
        {
            get
            {
                return _groups;
            }
            set
            {
                _groups = value;
                // This fires only when the whole collection is replaced. Adding or removing groups
                // is reported by ObservableCollection itself, not here.
                this.OnPropertyChanged("Groups");
            }
        }
        private ObservableCollection<Group> _groups;

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyname)
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyname));
            }
        }
        #endregion //INotifyPropertyChanged

        public ViewModel()
        {
            // This goes through the setter, but no listener can be attached yet during
            // construction, so no event reaches anyone.
            Groups = GenerateGroups();
        }


        private ObservableCollection<Group> GenerateGroups()
        {
            ObservableCollection<Group> groups = new ObservableCollection<Group>();

            Group group = new Group() 
            { 
                Title = "Mail",
                LargeImagePath = "/XamOutlookBarDataBinding;component/Images/Mail32.png",
                SmallImagePath = "/XamOutlookBarDataBinding;component/Images/Mail16.png",
            };

            // The root node starts open. Its four children are leaves with empty Children lists.
            MenuItem node = new MenuItem() { Title = "Personal Folders", IsExpanded = true };
            node.Children.Add(new MenuItem()
            {
                Title = "Inbox",
                ImagePath = "/XamOutlookBarDataBinding;component/Images/InboxFolder16.png"
            });

            node.Children.Add(new MenuItem()
            {
                Title = "Drafts",
                ImagePath = "/XamOutlookBarDataBinding;component/Images/DraftsFolder16.png"
            });

            node.Children.Add(new MenuItem()
            {
                Title = "Sent Items",
                ImagePath = "/XamOutlookBarDataBinding;component/Images/SentFolder16.png"
            });

            node.Children.Add(new MenuItem()
            {
                Title = "Deleted Items",
                ImagePath = "/XamOutlookBarDataBinding;component/Images/DeletedFolder16.png"
            });

            group.Items.Add(node);
            

            Group group2 = new Group()
            {
                Title = "Contacts",
                LargeImagePath = "/XamOutlookBarDataBinding;component/Images/Contact32.png",
                SmallImagePath = "/XamOutlookBarDataBinding;component/Images/Contact16.png",
            };

            // The node variable is reused here. The Mail root is already in group.Items, so
            // reassigning the variable leaves that tree intact.
            node = new MenuItem() { Title = "My Contacts", IsExpanded = true };
            node.Children.Add(new MenuItem()
            {
                Title = "Suggested Contacts",
                ImagePath = "/XamOutlookBarDataBinding;component/Images/Contact16.png"
            });

            node.Children.Add(new MenuItem()
            {
                Title = "Contacts",
                ImagePath = "/XamOutlookBarDataBinding;component/Images/Contact16.png"
            });


            group2.Items.Add(node);

            // The groups are added in this order, so Mail comes before Contacts in the returned
            // collection.
            groups.Add(group);
            groups.Add(group2);

            return groups;
        }
    }
}
