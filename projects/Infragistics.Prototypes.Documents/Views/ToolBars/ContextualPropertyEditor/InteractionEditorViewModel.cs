/*
 * Base state for the interaction editor: the open add and edit panels, the trigger element, the
 * commands and a Closed event. The panel properties go through SetValue. The commands and Trigger
 * are plain properties left for a subclass or caller to fill in, as
 * InteractionEditorBoundViewModel does in its constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Designers.Services;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public class InteractionEditorViewModel : ViewModelBase
    {
        private AddInteractionViewModel _addInteractionViewModel;
        private EditInteractionViewModel _editInteractionViewModel;

        public AddInteractionViewModel AddInteractionViewModel
        {
            get { return _addInteractionViewModel; }
            set { SetValue(ref _addInteractionViewModel, value); }
        }

        public EditInteractionViewModel EditInteractionViewModel
        {
            get { return _editInteractionViewModel; }
            set { SetValue(ref _editInteractionViewModel, value); }
        }


        /// <summary>
        /// Copied into each add or edit panel when the bound subclass opens it.
        /// </summary>
        public bool ShowBackOnFirstState { get; set; }

        public DelegateCommand RemoveOnLoadTransition { get; set; }

        public DelegateCommand EditOnLoadTransition { get; set; }
        
        public DelegateCommand AddOnLoadTransition { get; set; }
        
        public DelegateCommand<SceneTransition> EditTransition { get; set; }
        
        public DelegateCommand<SceneTransition> AddTransition { get; set; }

        public ViewElement Trigger { get; set; }

        protected virtual void NotifyClosed()
        {
            // The handler is copied to a local before the null check, so one removed between the
            // check and the call cannot cause a null invocation.
            var temp = Closed;
            if (temp != null)
                temp(this, EventArgs.Empty);
        }

        public event EventHandler Closed;
    }
}
