/*
 * Defines the base model for one entry in an editor's action list: display text, an enabled flag
 * and a command that runs the action. A caller first calls the public Load with a model and an
 * optional completion callback, and the protected Load overload supplied by subclasses does the
 * model-specific setup. When ExecuteCommand fires, the action runs with insideTransaction false
 * and then the stored callback runs. The generic subclass adds a typed Model and a helper, and its
 * Unload drops the model.
 */
using System;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// Model for the actions that will be shown in the action list. 
    /// </summary>
    public abstract class EditorAction : ViewModelBase
    {
        private string _description;
        private string _secondaryText;
        private string _tooltip;
        private Action _callBack;
        private bool _isEnabled = true;

        protected EditorAction()
        {
            Description = string.Empty;
            SecondaryText = Description = Tooltip = string.Empty;

            // The lambda ignores any command parameter and always goes through the private
            // Execute, so the Load callback follows every command-triggered run.
            ExecuteCommand = new DelegateCommand(()=>Execute());
            
        }

        public DelegateCommand ExecuteCommand { get; set; }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetValue(ref _isEnabled, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetValue(ref _description, value); }
        }

        public string SecondaryText
        {
            get { return _secondaryText; }
            set { SetValue(ref _secondaryText, value); }
        }

        public string Tooltip
        {
            get { return _tooltip; }
            set {SetValue(ref _tooltip, value); }
        }

        /// <summary>
        /// Loads the view logic for the action based on the model, and prepares it for execution.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="callback"></param>
        /// <param name="reloadActionCallback"></param>
        public bool Load(DataObject model, Action callback, Action<EditorAction> reloadActionCallback = null)
        {
            // The callback is stored before the subclass Load runs and stays stored whatever that
            // Load returns; a later Load replaces it.
            _callBack = callback;
            return Load(model, reloadActionCallback);
        }


        /// <summary>
        /// Unloads the view logic for the action.
        /// </summary>
        public abstract void Unload();
        /// <summary>
        /// Subclasses do the actual work here; the command path always passes false.
        /// </summary>
        public abstract void Execute(bool insideTransaction);

        private void Execute()
        {
            Execute(false);

            // If the public Load was never called, _callBack is null and only Execute(false) runs.
            if (_callBack != null)
            {
                _callBack();
            }
        }

        protected abstract bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null);
    }

    public abstract class EditorAction<T> : EditorAction where T : DataObject
    {
        private readonly IDesignManagerHelper _helper;

        protected EditorAction(IDesignManagerHelper helper)
        {
            _helper = helper;
        }

        protected IDesignManagerHelper Helper
        {
            get { return _helper; }
        }

        protected T Model { get; set; }

        /// <summary>
        /// Clears only the typed model; the helper and the stored callback are kept.
        /// </summary>
        public override void Unload()
        {
            Model = null;
        }
    }
}
