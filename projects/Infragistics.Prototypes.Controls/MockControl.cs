/*
 * Rebuilds the control's inner visual whenever MockType changes or a template is applied. Both
 * paths run UpdateContent, which does nothing until the template's Root panel is found and
 * MockType is non-empty. It then swaps the old ContentControl in that panel for a new one,
 * templated from the Resource of the MockBase that ToMockBase builds.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Views.Controls;





namespace Infragistics.Prototypes.Controls
{
    public class MockControl : Control
    {
        public MockControl()
        {
            this.DefaultStyleKey = typeof(MockControl);

            
        }

        public string MockType
        {
            get
            {
                return (string)GetValue(MockTypeProperty);
            }
            set
            {
                SetValue(MockTypeProperty, value);
            }
        }

        public static readonly DependencyProperty MockTypeProperty =
            DependencyProperty.Register("MockType", typeof(string), typeof(MockControl), 
            new PropertyMetadata(MockTypeChanged));
        
        
        
        Panel _root;
        ContentControl _contentControl;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // A template with no element named Root leaves _root null, so UpdateContent does
            // nothing; a Root that is not a Panel throws on the cast.
            this._root = (Panel)this.GetTemplateChild("Root");

            // Picks up a MockType set before the template existed, when the change callback found
            // _root still null.
            this.UpdateContent();
        }

        public MockBase ToMockBase()
        {
            // A null MockType is passed on as the empty string.
            return new MockBase()
            {
                MockType = this.MockType ?? string.Empty
            };
        }


        private static void MockTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MockControl control = (MockControl)d;
            control.UpdateContent();
        }
        private void UpdateContent()
        {
            if (this._root != null &&
                !string.IsNullOrEmpty(this.MockType))
            {
                // Only the last ContentControl is tracked, so it must be removed before a new one
                // is added.
                if (this._contentControl != null)
                {
                    this._contentControl.ClearValue(ContentControl.ContentTemplateProperty);                    
                    this._root.Children.Remove(this._contentControl);                    
                }

                this._contentControl = new ContentControl();
                this._contentControl.Template = (ControlTemplate)this.ToMockBase().Resource;

                this._contentControl.VerticalAlignment = VerticalAlignment.Stretch;
                this._contentControl.HorizontalAlignment = HorizontalAlignment.Stretch;

                this._root.Children.Add(this._contentControl);
            }
        }

        
    }
}
