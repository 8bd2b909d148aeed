/*
 * A WPF user control that carries a DocumentType dependency property, which defaults to
 * DocumentType.None, and reaches its facet view model only through DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public partial class ProjectHomeFacet : UserControl
    {
        /// <summary>
        /// The property is registered under the name DocumentType, which is the name XAML bindings
        /// and styles use to target it.
        /// </summary>
        public static readonly DependencyProperty DocumentTypeProperty = DependencyProperty.Register("DocumentType",
            typeof (DocumentType), typeof (ProjectHomeFacet), new PropertyMetadata(DocumentType.None));

        public ProjectHomeFacet()
        {
            InitializeComponent();
        }

        public DocumentType DocumentType
        {
            get { return (DocumentType) GetValue(DocumentTypeProperty); }
            set { SetValue(DocumentTypeProperty, value); }
        }

        internal ProjectHomeFacetViewModel ViewModel
        {
            // The as cast yields null when DataContext is unset, has been cleared by Unbind, or
            // holds another type.
            get { return this.DataContext as ProjectHomeFacetViewModel; }
        }

        /// <summary>
        /// Clears DataContext of ViewModel 
        /// </summary>
        public void Unbind()
        {
            this.DataContext = null;
        }
    }
}
