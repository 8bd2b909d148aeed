using System.Collections.Generic;

using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Services.Export
{
    /// <summary>
    /// Scene tree item.
    /// </summary>
    public class SceneTreeItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SceneTreeItem"/> class.
        /// </summary>
        public SceneTreeItem()
        {
            // Children starts empty, never null, so builders can add to it directly.
            Children = new List<SceneTreeItem>();
        }
        
        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        public SceneTreeItem Parent { get; set; }

        /// <summary>
        /// Gets or sets the item.
        /// </summary>
        public Scene Item { get; set; }

        /// <summary>
        /// Gets or sets the children.
        /// </summary>
        public IList<SceneTreeItem> Children { get; set; }

        /// <summary>
        /// Gets or sets the transition.
        /// </summary>
        public SceneTransition Transition { get; set; }
    }
}
