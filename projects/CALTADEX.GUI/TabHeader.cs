/*
 * A templated tab header that raises OnClick when its layout root is pressed and OnClose when its
 * close part is released, and picks a visual state from two flags. Selected wins over the mouse: a
 * selected tab shows Selected, and an unselected one shows Highlighted while the pointer is over
 * the layout root and Normal when it is not. The close part shows a separate highlight element
 * while the pointer is over it.
 */
using System.Windows;
using System.Windows.Controls;

namespace CALTADEX.GUI
{
    public class TabHeader : ContentControl
    {
        private Grid LayoutRoot;
        private Grid CloseButton;
        private UIElement HighlighedCloseButton;


        private bool _Selected;

        private bool MouseIn;

        public event System.Action OnClick;
        public event System.Action OnClose;

        public TabHeader()
        {
            // The template and its named parts come from the default style keyed by this type.
            DefaultStyleKey = typeof (TabHeader);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as casts give null when a named part is missing, and the handler subscription
            // that follows then throws.
            LayoutRoot = GetTemplateChild("LayoutRoot") as Grid;
            LayoutRoot.MouseEnter += LayoutRoot_MouseEnter;
            LayoutRoot.MouseLeave += LayoutRoot_MouseLeave;
            LayoutRoot.MouseLeftButtonDown += LayoutRoot_MouseLeftButtonDown;

            CloseButton = GetTemplateChild("CloseButton") as Grid;
            CloseButton.MouseEnter += CloseButton_MouseEnter;
            CloseButton.MouseLeave += CloseButton_MouseLeave;
            CloseButton.MouseLeftButtonUp += CloseButton_MouseLeftButtonUp;

            HighlighedCloseButton = GetTemplateChild("HighlighedCloseButton") as UIElement;
            // Applies the current state at once, because Selected may have been set before the
            // template existed.
            UpdateState();
        }

        void CloseButton_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marking the release handled keeps it from bubbling further up the tree.
            e.Handled = true;
            if (OnClose != null)
            {
                OnClose();
            }
        }

        void CloseButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            HighlighedCloseButton.Visibility = Visibility.Collapsed;
        }

        void CloseButton_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            HighlighedCloseButton.Visibility = Visibility.Visible;
        }


        void LayoutRoot_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (OnClick != null)
            {
                OnClick();
            }
        }

        public bool Selected
        {
            get { return _Selected;}
            set
            {
                _Selected = value;
                UpdateState();
            }
        }

        private void UpdateState()
        {
            // States are entered without transition animations because the last argument is false.
            if (Selected)
                VisualStateManager.GoToState(this, "Selected", false);
            else
            {
                if (MouseIn)
                    VisualStateManager.GoToState(this, "Highlighted", false);
                else
                    VisualStateManager.GoToState(this, "Normal", false);
            }
        }



        void LayoutRoot_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MouseIn = false;
            UpdateState();
        }


        void LayoutRoot_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MouseIn = true;
            UpdateState();
        }
    }
}
