namespace Infragistics.Prototypes.Services.Export
{
    using System.Collections.Generic;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Interactions;

    /// <summary>
    /// Represents the '"Dependency Tree" item. Stores scenes and transition that leads to it,
    /// the graph is created from defaultscene as root.
    /// </summary>
    public class SceneTreeItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:SceneTreeItem"/> class.
        /// </summary>
        public SceneTreeItem()
        {
            // Children always starts as an empty list, so builders add to it without a null check.
            this.Children = new List<SceneTreeItem>();
        }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public SceneTreeItem Parent { get; set; }

        /// <summary>
        /// Gets or sets the item.
        /// </summary>
        /// <value>The item.</value>
        public Scene Item { get; set; }

        /// <summary>
        /// Gets or sets the children.
        /// </summary>
        /// <value>The children.</value>
        public IList<SceneTreeItem> Children { get; set; }

        /// <summary>
        /// Gets or sets the transition.
        /// </summary>
        /// <value>The transition.</value>
        public SceneTransition Transition { get; set; }
    }
}
