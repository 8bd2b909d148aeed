using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Services
{
    /// <summary>
    /// An element under an interactive operation whose new bounds the snap services may correct
    /// before they are applied.
    /// </summary>
    public interface IInteractiveSnapElement
    {
        /// <summary>Raised before NewBounds is applied; a handler may change NewBounds.</summary>
        event EventHandler BeforeBoundsUpdate;

        bool EnableSnapping { get; }

        InteractiveOperation Operation { get; }

        HashSet<DataObject> AffectedModels { get; }

        Point CurrentMousePosition { get; }

        Bounds NewBounds { get; set; }
    }
}
