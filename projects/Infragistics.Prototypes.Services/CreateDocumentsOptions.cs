/*
 * Option objects for creating documents. The base class carries an optional document to use as
 * content, and the screenpart subclass adds initial content, a size and appearance settings.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using DataObject = Infragistics.Models.Data.DataObject;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Services
{
    public class CreateDocumentOptions
    {
        public IDocument Content { get; set; }
    }

    public class CreateScreenPartDocumentOptions : CreateDocumentOptions
    {
        public IEnumerable<DataObject> InitialContent { get; set; }

        public OptionalDimensions Size { get; set; }

        /// <summary>
        /// The appearance settings are nullable, so a caller can leave any of them without a value.
        /// </summary>
        public Color? BorderColor { get; set; }

        public Thickness? BorderThickness { get; set; }

        public Color? Background { get; set; }

        public CornerRadius? CornerRadius { get; set; }

        public double? Opacity { get; set; }
    }
}
