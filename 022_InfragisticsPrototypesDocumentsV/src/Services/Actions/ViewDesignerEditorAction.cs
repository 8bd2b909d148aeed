/*
 * Base class for view designer editor actions. Each derived action receives the designer services
 * once, through the constructor, and reads them through a protected property that only this class
 * can set.
 */
using Infragistics.Prototypes.Controls.Design;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public abstract class ViewDesignerEditorAction : EditorAction
    {
        #region Constructors

        protected ViewDesignerEditorAction(ViewDesignerServices services)
        {
            Services = services;
        }

        #endregion //Constructors

        #region Properties

        protected ViewDesignerServices Services
        {
            get;
            private set;
        }
        #endregion
    }
}
