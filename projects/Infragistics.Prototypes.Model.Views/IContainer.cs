using Infragistics.Models.Data;
using System.Linq;

namespace Infragistics.Prototypes.Model.Views
{
#region IContainer

    /// <summary>
    /// An abstraction of a visual element that can contain children.
    /// </summary>
    /// <seealso cref="Infragistics.Prototypes.Model.Views.ViewElement.TryAsContainer"/>
    /// <seealso cref="IContainerExtensions"/>
    public interface IContainer
    {
        /// <summary>
        /// Returns the container as a control.
        /// </summary>
        Control Control { get; }

        /// <summary>
        /// Returns the container's direct children.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// Only some special containers are allowed to have items directly. Normal containers will wrap
        /// all their children in an item object. See <see cref="IItemsControl"/>.
        /// </remarks>
        IDataCollection Children { get; }

        /// <summary>
        /// Retrieves the number of actual items this container provides. Normal containers have an
        /// item per child; pannels like <see cref="Grid"/> may have an item per cell, and 
        /// templated item controls like <see cref="ItemsControl"/> will have an item per collection item.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Removes a child element from the container.
        /// </summary>
        /// <param name="control">The child to remove.</param>
        /// <returns>True if removed.</returns>
        bool Remove(Control control);

        /// <summary>
        /// Inserts a child in the container at the specified index.
        /// </summary>
        /// <param name="index">The 0-based index at which to insert the child.</param>
        /// <param name="control">The child to insert.</param>
        /// <seealso cref="IndexOf"/>
        void Insert(int index, Control control);

        /// <summary>
        /// Removes a child at the specified index.
        /// </summary>
        /// <param name="index">The 0-based index at which the child is.</param>
        /// <seealso cref="IndexOf"/>
        void RemoveAt(int index);

        /// <summary>
        /// Gets the index of a child, or -1 if the child is not one of this container's children.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns>The 0-based index.</returns>
        int IndexOf(Control control);

        /// <summary>
        /// The control that is the container (a container box, not the content panel it shows its children in).
        /// </summary>
        Control Owner { get; }

        /// <summary>
        /// The offset of the children from the container's origin.
        /// </summary>
        double OffsetX { get; }
        double OffsetY { get; }

        /// <summary>
        /// Whether the container clips its children to its bounds.
        /// </summary>
        bool ClipsChildren { get; }

        /// <summary>
        /// Gets the child at the specified index.
        /// </summary>
        Control ControlAt(int index);
    }

    /// <summary>
    /// An item that wraps a single content control.
    /// </summary>
    public interface IContentItem : IItem
    {
        Control Content { get; }
    }

    /// <summary>
    /// A control that displays a resource file.
    /// </summary>
    public interface IFileViewerControl
    {
        /// <summary>
        /// The resource file shown by the control.
        /// </summary>
        ResourceFile SourceFile { get; set; }
    }

    /// <summary>
    /// Represents a generated proxy item for an <see cref="IContainer"/> implemented by certain special containers, such as 
    /// <see cref="Grid"/> and <see cref="IItemsControl"/>.
    /// </summary>
    public interface IItem 
    {
        /// <summary>
        /// Returns the generated child control wrapped by this item.
        /// </summary>
        Control Control { get; }

        /// <summary>
        /// Returns <see cref="ParentView.Container"/> or null if this is the root element.
        /// </summary>
        IContainer ParentContainer { get; }

        /// <summary>
        /// Returns the wrapped child control.
        /// </summary>
        Control UnwrapChild();
    }

    /// <summary>
    /// Represents a specialized container that wraps each added child in an <see cref="IItem"/>.
    /// </summary>
    public interface IItemsControl : IContainer
    {
        /// <summary>
        /// Determines whether the child (which is being directly added to the container) is an acceptable child collection item.
        /// </summary>
        /// <param name="child">The item to check.</param>
        /// <returns>True if acceptable.</returns>
        bool AcceptsChild(DataObject child);

        /// <summary>
        /// Figures out which child items depends on the <see cref="SelectedItem"/>.
        /// </summary>
        void UpdateDependenciesForSelected();
    }

    /// <summary>
    /// An <see cref="IItemsControl"/> whose items are of type <typeparamref name="T"/>.
    /// </summary>
    public interface IItemsControl<T> : IItemsControl { }

    /// <summary>
    /// Part of a control shared through a template, linking the template, its shared control and
    /// the concrete instance.
    /// </summary>
    public interface ISharedPart
    {
        /// <summary>
        /// Whether the template currently drives this part.
        /// </summary>
        bool IsTemplateEnabled { get; }

        Control Control { get; }

        /// <summary>
        /// Template that defines the part.
        /// </summary>
        Template Template { get; }

        /// <summary>
        /// The control instance produced for this part.
        /// </summary>
        Control Instance { get; }

        SharedControl SharedControl { get; }
    }
    
    /// <summary>
    /// Represents a control that can define a control template for items.
    /// </summary>
    public interface ITemplate
    {
        /// <summary>
        /// Gets the content container within the template.
        /// </summary>
        /// <seealso cref="Template.Content"/>
        /// <seealso cref="Repeater.Template"/>
        ViewElement Content { get; }

        /// <summary>
        /// Gets the control that defines the template.
        /// </summary>
        ViewElement Control { get; }
    }
#endregion // IContainer
}
