namespace Infragistics.Prototypes.Model.Views
{
    /// <summary>
    /// Members of <see cref="IContainer"/> that every container has the same way.
    /// </summary>
    public static class IContainerExtensions
    {
        extension(IContainer container)
        {
            /// <summary>
            /// The control that is the container (a container box, not the content panel it shows its children in).
            /// </summary>
            public Control Owner
            {
                get { return container as Control ?? container.Control; }
            }
        }
    }
}
