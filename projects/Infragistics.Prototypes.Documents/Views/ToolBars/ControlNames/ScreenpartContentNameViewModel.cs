/*
 * Read-only variant for content hosted in a screen part: it binds the label of the enclosing
 * ScreenPartInstance instead of the element's own, wraps it with SR.Content and falls back to
 * SR.Screenpart when that label is empty.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames
{
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Model.Views.Interactions;
    using Infragistics.Models.Injection;
    using System;
    using Infragistics.Prototypes.Model.Expressions;

    public class ScreenpartContentNameViewModel : ControlNameViewModel
    {
        public override string ControlName
        {
            get { return Views.SR.Content(string.IsNullOrEmpty(base.ControlName) ? Views.SR.Screenpart : base.ControlName); }
            // Any assignment throws, so bindings must treat this name as one-way.
            set { throw new Exception(Views.SR.TryingToSetAReadonlyProperty); }
        }

        protected override void OnBind()
        {
            var screenpartContent = Control as BorderedContent;
            // When Control is not BorderedContent inside a ScreenPartInstance nothing is bound,
            // the base name reads as empty and the SR.Screenpart fallback is shown.
            if (screenpartContent == null)
                return;

            var screenpartInstance = screenpartContent.ParentElement as ScreenPartInstance;
            if (screenpartInstance == null)
                return;

            ControlNameProperty = ViewElementModel.ControlLabel.Bind(screenpartInstance);
            ControlNameProperty.PropertyChanged += OnControlNamePropertyPropertyChanged;
            RaisePropertyChanged("ControlName");
        }
    }
}
