using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// Represents an item which should be visible in toolbox.
    /// </summary>
    public abstract class ToolboxItemViewModel : ViewModelBase
    {
        private const string IosControlsNamespace = "Infragistics.Prototypes.IOS.Model";
        private object _imagePath;
        private string _typeName;
        
        protected ToolboxItemViewModel(Size defaultSize, string imageResource, string controlName, IEnumerable<string> searchTerms, DataType dataType, string insertionTooltip)
        {
            DefaultSize = defaultSize;
            ImageResource = imageResource;
            // An empty or null control name falls back to the data type's name.
            TypeName = string.IsNullOrEmpty(controlName) ? dataType.Name : controlName;
            SearchTerms = searchTerms == null ? null : new Collection<string>(searchTerms.ToList());
            DataType = dataType;
            ImagePath = Application.Current.Resources[ResourceString];
            InsertionTooltip = insertionTooltip;
        }

        public virtual object ImagePath
        {
            get
            {
                return _imagePath;
            }
            private set
            {
                _imagePath = value;
                RaisePropertyChanged("ImagePath");
            }
        }

        public string TypeName
        {
            get { return _typeName; }
            set
            {
                _typeName = value;
                RaisePropertyChanged("TypeName");
            }
        }

        public string ImageResource { get; private set; }

        public DataType DataType { get; private set; }

        /// <summary>
        /// Index of control in relation to the other controls which are creatable by the same InsertionMethod
        /// </summary>
        public int Index { get; set; }

        public bool CheckEnabled { get; set; }

        public Collection<string> SearchTerms { get; set; }

        public Size DefaultSize { get; set; }

        public string InsertionTooltip { get; set; }

        public bool IsInCurrentToolbox { get; set; }

        /// <summary>
        /// Gets a value indicating whether control is ios one.
        /// </summary>
        public bool IsIos
        {
            get
            {
                // Ordinal-insensitive prefix test on the full type name, so any type in a
                // sub-namespace also counts as iOS.
                return DataType.FullName.StartsWith(IosControlsNamespace);
            }
        }

        /// <summary>
        /// Resource string used for getting the image.
        /// </summary>
        private string ResourceString
        {
            get
            {
                // Default key is the type name plus "Image", for example "ButtonImage". The theme
                // lookup appends "." and the theme.
                return !string.IsNullOrEmpty(ImageResource) ? ImageResource : (DataType.Name + "Image");
            }
        }

        /// <summary>
        /// Sets the proper image URI for the current theme.
        /// </summary>
        /// <param name="theme">The theme.</param>
        public void SetImagePathForTheme(string theme)
        {
            // Falls back to the unthemed resource when the themed key is missing. An empty theme
            // yields a key ending in "." that usually misses.
            ImagePath = Application.Current.Resources[ResourceString + "." + theme] ?? Application.Current.Resources[ResourceString];
        }

        /// <summary>
        /// Creates an instance for the current model view.
        /// </summary>
        /// <returns>A data object.</returns>
        public abstract Infragistics.Models.Data.DataObject CreateInstance();

        public virtual bool TryHandleDoubleClick(Infragistics.Prototypes.Documents.Views.Services.ViewDesignerServices services)
        {
            return false;
        }
    }
}
