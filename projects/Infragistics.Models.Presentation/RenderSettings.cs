using System;
using System.Windows;

namespace Infragistics.Models.Presentation
{
    /// <summary>Configuration options for data rendering.</summary>
    public class RenderSettings
    {
        /// <summary>
        /// The shared default instance is mutable, so setting a property on it changes every
        /// renderer that falls back to it. Mappings are stored by default.
        /// </summary>
        static readonly RenderSettings _DefaultSettings = new RenderSettings { StoreMappings = true };

        /// <summary>Gets the settings used by renderers that have no custom configuration.</summary>
        public static RenderSettings DefaultSettings { get { return _DefaultSettings; } }

        /// <summary>Gets or sets whether the mappings between visual representation and <see cref="Infragistics.Models.Data.DataObject"/> is stored.</summary>
        /// <remarks><para>The mappings are kept as weak references.</para></remarks>
        public bool StoreMappings { get; set; }

        /// <summary>Gets of serts whether objects should be ignored during rendering.</summary>
        /// <remarks><para>This is used when rendering <see cref="Infragistics.Models.Data.DataObject"/>-based models that do not need to be rendered as UI, such as an <see cref="Infragistics.Models.Presentation.Actions.ChangingAction"/>.</para></remarks>
        public bool NonUI { get; set; }

        /// <summary>Occurs when a child has been added to its parent.</summary>
        public EventHandler<RenderedObjectEventArgs> OnChildAdded { get; set; }

        /// <summary>Occurs when a child has been removed its parent.</summary>
        public EventHandler<RenderedObjectEventArgs> OnChildRemoved { get; set; }
    }
}
