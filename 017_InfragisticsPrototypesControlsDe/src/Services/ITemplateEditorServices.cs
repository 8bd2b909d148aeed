using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Design.Services
{
    /// <summary>
    /// A service that provides access to the services needed to re-template controls.
    /// </summary>
    public interface ITemplateEditorServices
    {
        /// <summary>
        /// Using the given control's designer, edit the control's template.
        /// </summary>
        /// <param name="control">The control to edit the template of.</param>
        void EditTemplate(ITemplatedItemsControl control);

		/// <summary>
		/// Using the given control's designer, edit the control's template.
		/// </summary>
		/// <param name="control">The shared part to edit the template of.</param>
		void EditTemplate(ISharedPart control);
    }
}
