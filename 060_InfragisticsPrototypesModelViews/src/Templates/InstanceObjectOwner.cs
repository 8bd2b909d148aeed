namespace Infragistics.Prototypes.Model.Views.Templates
{
using Infragistics.Models.Data;

/// <summary>
/// Describes the owner of an instance object created by an extent type.
/// </summary>
internal class InstanceObjectOwner
{
    private readonly TemplateInstance _templateInstance;
    private readonly DataObject _source;
    private readonly bool _createdByTemplate;

    /// <summary>
    /// All three values are fixed at construction. Root is not stored; it is read from the template
    /// instance on each access, so it follows that instance's current root.
    /// </summary>
    public InstanceObjectOwner(TemplateInstance templateInstance, DataObject source, bool createdByTemplate)
    {
        _source = source;
        _templateInstance = templateInstance;
        _createdByTemplate = createdByTemplate;
    }

    /// <summary>
    /// Gets the source object associated to the instance object.
    /// </summary>
    public DataObject Source { get { return _source; } }

    /// <summary>
    /// GEts the root shared control of the template instance.
    /// </summary>
    public SharedControl Root { get { return _templateInstance.Root; } }
    
    /// <summary>
    /// Gets a value indicating if the instantiated object was created by the extent type or by the media.
    /// </summary>
    /// <remarks>
    /// This is used in the implementation of the template instance and scene managers to associate scenes
    /// and adapters to the proper objects when generating the bind scopes for the proper objects.
    /// </remarks>
    public bool CreatedByTemplate { get { return _createdByTemplate; } }
}
//InstanceObjectOwner.cs

}
