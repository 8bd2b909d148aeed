/*
 * Serves as the header of one service-area node in the tree, holding that node's area reference
 * and offering add, delete and assign-vehicles actions. It watches its tree item's selection and
 * raises VisibleIfActive through its own change notification, with itself as the DataContext.
 * Adding creates a child area and node under this item and selects it. Deleting removes the node,
 * after a confirmed delete for saved areas. Assigning vehicles opens a popup editor beside the
 * button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CALTADEX.Data;
using CALTADEX.GUI;
using System;
using System.ComponentModel;
using Infragistics.Controls.Menus;
using System.Windows.Media;

namespace CALTADEX.Storage
{
	public partial class ServiceAreaTreeItem : UserControl, INotifyPropertyChanged
	{
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private XamTreeItem Item_;
        public XamTreeItem Item
        {
            get
            {
                return Item_;
            }
            // Each assignment adds a selection handler to the new item; a null value is stored but
            // not watched.
            set
            {
                Item_ = value;
                if (value != null)
                {
                    value.PropertyChanged += new PropertyChangedEventHandler(Item_PropertyChanged);
                }
            }
        }
        private ServiceAreaRef Ref_;
        public ServiceAreaRef Ref { get => Ref_; set => Ref_ = value; }
        private Visibility VisibleIfActive_;
        public Visibility VisibleIfActive { get => VisibleIfActive_; set => VisibleIfActive_ = value; }

        /// <summary>
        /// One popup per node, reused each time vehicles are assigned.
        /// </summary>
        Popup Popup = new Popup();

		public ServiceAreaTreeItem()
		{
            VisibleIfActive = Visibility.Collapsed;
			InitializeComponent();
            Loaded += new RoutedEventHandler(ServiceAreaTreeItem_Loaded);
        }

        private void ServiceAreaTreeItem_Loaded(object sender, RoutedEventArgs e)
        {
            // Bindings in this control resolve against its own properties, such as Ref and
            // VisibleIfActive.
            DataContext = this;
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
            {
                VisibleIfActive = Item.IsSelected ? Visibility.Visible : Visibility.Collapsed;
                NotifyPropertyChanged("VisibleIfActive");
            }
        }

        private void AddArea_Click_1(object sender, RoutedEventArgs e)
        {
            ServiceAreaRef NewRef = new ServiceAreaRef();

            NewRef.Id = Guid.NewGuid();
            // The data object is created before the type, parent and name are set; type and parent
            // are taken from this node, so the child shares its kind.
            NewRef.CreateData();
            NewRef.Type = Ref.Type;
            NewRef.Parent.CopyFrom(Ref);
            NewRef.Name = Localization.Localize("NewServiceAreaName");

            XamTreeItem NewItem = new XamTreeItem();

            ServiceAreaTreeItem NewServiceAreaTreeItem = new ServiceAreaTreeItem();
            NewServiceAreaTreeItem.Ref = NewRef;
            NewServiceAreaTreeItem.Item = NewItem;
            NewItem.Header = NewServiceAreaTreeItem;
            Item.Items.Add(NewItem);

            if (!Item.IsExpanded)
            {
                Item.IsExpanded = true;
            }
            // Making the new node active and selected lets RefreshEditors, which reads the active
            // item, open an editor for it.
            Item.XamTree.ActiveItem = NewItem;
            NewItem.IsSelected = true;
        }

        private void SelfRemove()
        {
            // The tree is read before the node leaves its parent, so its active item can still be
            // cleared afterwards.
            XamTree T = Item.XamTree;
            (Item.ParentItem as XamTreeItem).Items.Remove(Item);
            T.ActiveItem = null;
        }

        private void DeleteArea_Click_1(object sender, RoutedEventArgs e)
        {
            // An area that was never saved exists only in the tree, so it is dropped without a
            // prompt or a delete call.
            if (Ref.IsNew)
                SelfRemove();
            else
                Message.Show(this, Localization.Localize("DeleteServiceArea"), (Btn) =>
                {
                    if (Btn != Message.Buttons.OK)
                        return;

                    StorageCache.Current.Delete(Ref, delegate(Exception Ex)
                    {
                        // The delete result is moved onto the dispatcher before it touches the
                        // tree or shows an error.
                        Dispatcher.BeginInvoke(delegate()
                        {
                            if (Ex != null)
                            {
                                Desktop.ShowException(this, Ex);
                                return;
                            }
                            SelfRemove();
                        });
                    });
                });
        }

        private void AssignVehicles_Click_1(object sender, RoutedEventArgs e)
        {
            // Positions the popup relative to the application root, offset right and down by twice
            // the button height; a 20-pixel button puts it 40 pixels right of and below the
            // button's corner.
            Point P = AssignVehicles.TransformToVisual(Application.Current.RootVisual).Transform(new Point(0, 0));
            P.X += AssignVehicles.ActualHeight * 2;
            P.Y += AssignVehicles.ActualHeight * 2;
            Popup.VerticalOffset = P.Y;
            Popup.HorizontalOffset = P.X;

            ServiceAreaVehicles V = new ServiceAreaVehicles();
            V.Area = Ref;
            V.ExceptionsPanel = this.FindParentOfType<System.Windows.Controls.Page>();

            // Accepting in the vehicles editor closes the popup.
            AcceptPage.Set(V, delegate()
            {
                Popup.IsOpen = false;
            });
            Popup.Child = V;

            Popup.IsOpen = true;
        }

    }
}
