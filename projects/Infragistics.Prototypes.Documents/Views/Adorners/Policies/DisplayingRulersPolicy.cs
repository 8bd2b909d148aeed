/*
 * Keeps the current view's content active on this explicit policy only while the view's ShowGuides
 * design property is true. On activation it checks the property once, then listens for changes to
 * it until it is deactivated.
 */
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class DisplayingRulersPolicy : ExplicitPolicy
    {
        private readonly ViewDesignerServices _services;

        public DisplayingRulersPolicy(ViewDesignerServices designerServices)
        {
            _services = designerServices;
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            View          view    =   _services.SceneEditorServices.CurrentView;

            // The starting state is read once here; after that only change notifications keep it
            // in step.
            if (Design.GetShowGuides(view))
            {
                ActivateOnItem(_services.SceneEditorServices.CurrentView.Content);
            }

            // The handler is added after the first check, so a change made during activation
            // itself is not caught by it.
            _services.View.PropertyChanged += GuidesPropertyChanged;
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();

            _services.View.PropertyChanged -= GuidesPropertyChanged;
        }

        private void GuidesPropertyChanged(object sender, Models.Data.DataPropertyChangedEventArgs e)
        {
            // Other property changes are ignored; true activates the current content again, and
            // false deactivates whichever item is active.
            if (e.Property == Design.ShowGuidesExtensionProperty)
            {
                if ((bool)e.NewValue)
                {
                    ActivateOnItem(_services.SceneEditorServices.CurrentView.Content);
                }
                else
                {
                    DeactivateCurrentItem();
                }
            }
        }
    }
}
