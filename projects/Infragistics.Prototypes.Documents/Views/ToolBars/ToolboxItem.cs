/*
 * Base for toolbox entries that describe a control type: its default size, icon, display name,
 * search terms and insertion tooltip, along with a way to create an instance of it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public abstract class ToolboxItem
    {
        protected ToolboxItem(
            Size defaultSize,
            string imageResource,
            string controlName,
            IEnumerable<string> searchTerms,
            DataType dataType,
            string insertionTooltip)
        {
            DefaultSize = defaultSize;

            // Blank image or control names fall back to the data type's name. For a type named
            // Button, the icon resource key becomes ButtonImage and TypeName becomes Button.
            string imageResourceName = string.IsNullOrEmpty(imageResource) ? dataType.Name + "Image" : imageResource;
            // The icon is fetched from the application-wide resources; a missing key leaves
            // ImagePath null.
            ImagePath = Application.Current.Resources[imageResourceName];

            TypeName = string.IsNullOrEmpty(controlName) ? dataType.Name : controlName;
            // Search terms are copied into a new collection, so later changes to the source
            // sequence do not affect it; a null sequence stays null.
            SearchTerms = searchTerms == null ? null : new Collection<string>(searchTerms.ToList());
            DataType = dataType;
            InsertionTooltip = insertionTooltip;
        }

        public virtual object ImagePath { get; private set; }
        
        public bool CheckEnabled { get; set; }

        public string TypeName { get; private set; }
        
        public DataType DataType { get; private set; }

        public Collection<string> SearchTerms { get; private set; }
        
        public Size DefaultSize { get; private set; }

        public string InsertionTooltip { get; private set; }

        public virtual DataObject CreateInstance()
        {
            return (DataObject)DataType.CreateInstance();
        }
    }
}
