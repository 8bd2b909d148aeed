using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Design.Services
{
    /// <summary>
    /// Service indicating that the argument container should be edited.
    /// </summary>
    public interface ITemplateEditorServices
    {
	    /// <summary>
	    /// There are two EditTemplate overloads, but only the templated-items overload has a
	    /// matching CanEditTemplate check.
	    /// </summary>
	    void EditTemplate(ITemplatedItemsControl control);
	    void EditTemplate(ISharedPart control);
	    bool CanEditTemplate(ITemplatedItemsControl control);
    }
}
