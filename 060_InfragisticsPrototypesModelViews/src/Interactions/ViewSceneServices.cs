/*
 * Provides scene services for a view. Its scenes are indexed from the view, the view supplies the
 * default scene and serves as bind scope root, and operation contexts come from the static
 * OperationContext factory.
 */
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	internal class ViewSceneServices : RuntimeStateServices
	{
		private readonly View _view;

		public ViewSceneServices(View view)
			: base(view.Scenes)
		{
			_view = view;
		}

		public override Scene DefaultScene
		{
			get { return _view.DefaultScene; }
		}

		public override IBindScopeRoot BindScopeRoot
		{
			get { return _view; }
		}

		public override OperationContext CreateSceneOperationContext(
			IBindScope bindScope, IKeyFrameInstance keyFrameInstance, bool applyEffects)
		{
			return OperationContext.CreateOperationContext(bindScope, keyFrameInstance, applyEffects);
		}
	}
}
