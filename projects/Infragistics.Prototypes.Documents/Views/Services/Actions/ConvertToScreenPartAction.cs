using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;


namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    /// <summary>
    /// Provides support for converting certain types of controls into a referenceable ScreenPart
    /// </summary>
    public class ConvertToScreenPartAction : SelectableElementEditorActionBaseViewModel
    {
        #region Private Members

        private Control _model;
        #endregion
        /// <summary>
        /// Initializes an instance of the <see cref="ConvertToScreenPartAction"/>
        /// </summary>
        /// <param name="services"></param>
        public ConvertToScreenPartAction(ViewDesignerServices services) : base(services)
        {
            Description = SR.ConvertToScreenPartAction;
        }

        #region Overriden methods

        /// <summary>
        /// Unloads the <see cref="ConvertToScreenPartAction"/>.
        /// </summary>
        public override void Unload()
        {
            _model = null;
        }

        /// <summary>
        /// Executes the conversion process to a ScreenPart.
        /// </summary>
        /// <param name="insideTransaction"></param>
        public override void Execute(bool insideTransaction)
        {
                // CreateScreenPart takes a set of controls; here it is always the single control
                // accepted in OnLoading.
                Services.ScreenPartServices.CreateScreenPart(new []{ _model });  
        }

        /// <summary>
        /// Checks whether a certain element can be converted
        /// </summary>
        /// <param name="model"></param>
        /// <param name="reloadActionCallback"></param>
        /// <returns></returns>
        protected override bool OnLoading(DataObject model, System.Action<EditorAction> reloadActionCallback)
        {
            // Without a project there is nowhere to create the part.
            if (Services.Project == null)
                return false;
            
            var container = model as Group;

            // A group with no children is refused. Models that are not groups skip this check.
            if (container != null && container.Children.Count == 0)
                return false;

            var control = model as Control;
            // Projects for loose files never offer the conversion.
            if (control != null && Services.ScreenPartServices.CanCreateScreenPart(control) && !Services.Project.IsForLooseFiles)
            {
				var md = model.GetDataType().GetMetadata<ControlDesignMetadata>();
				// Controls without design metadata count as non-annotations. Annotation controls
				// are refused.
				if (md == null || !md.IsAnnotation)
				{
					_model = control;
					return true;
				}
            }

            return false;
        }

        #endregion
    }
}
