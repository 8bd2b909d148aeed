/*
 * Base view model for a designer action bound to a DataObject. The public Load stores a completion
 * callback, delegates to the protected Load overload and records the result in Loaded.
 * ExecuteCommand runs Execute(false) and then that callback, unless HandleExecution is set.
 * Description, Tooltip and DisabledTooltip also raise notifications for the computed
 * ShortDescription and CurrentTooltip. EditorAction<T> keeps the model typed as T, and it counts
 * as loaded only when the model is a T.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using System;

namespace Infragistics.Prototypes.Controls.Design
{
    public abstract class EditorAction: ViewModelBase, IEditorAction
    {
        private string _description;
        private string _shortDescription;
        private string _secondaryText;
		private string _tooltip;
		private string _disabledTooltip;
        private bool _loaded;
        private bool _noticeIsOpen;
        private bool _handleExecution;
        /// <summary>
        /// Set by the public Load and invoked after each command-driven execution. It keeps the
        /// value from the most recent Load call.
        /// </summary>
        private Action _callBack;
        private string _noticeDescription;
        private string _noticeOkText;
        private string _noticeCancelText;
        private string _iconTemplateName;
        private bool _showSeparator;

        protected EditorAction()
        {
            Description = string.Empty;
            ShortDescription = string.Empty;
			// The chained assignment writes Description a second time. The ShortDescription field
			// stays unset, so its getter falls back to Description.
			SecondaryText = Description = Tooltip = string.Empty;
            // Each command wraps a parameterless method, so XAML bindings reach the private
            // Execute and the overridable notice hooks.
            ExecuteCommand = new DelegateCommand(Execute);
            NoticeOkCommand = new DelegateCommand(NoticeOk);
            NoticeCancelCommand = new DelegateCommand(NoticeCancel);
        }

        public DelegateCommand ExecuteCommand { get; set; }

        public DelegateCommand NoticeOkCommand { get; set; }

        public DelegateCommand NoticeCancelCommand { get; set; }

        private bool _isEnabled = true;
        public bool IsEnabled
        {
            get { return this._isEnabled; }
            set
            {
                SetValue(ref this._isEnabled, value, "IsEnabled");
            }
        }

        public bool ShowSeparator
        {
            get { return this._showSeparator; }
            set
            {
                SetValue(ref this._showSeparator, value, "ShowSeparator");
            }
        }

        public bool Loaded
        {
            get { return _loaded; }
            set
            {
                SetValue(ref _loaded, value, "Loaded");
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                // ShortDescription is notified as well because its getter reads Description
                // whenever its own field is null or empty.
                SetValue(ref _description, value, "Description", "ShortDescription");
            }
        }

        public string ShortDescription
        {
            get
            {
                // For example, with no short text set and Description "Delete", this returns
                // "Delete".
                return string.IsNullOrEmpty(_shortDescription)
                    ? Description
                    : _shortDescription;
            }
            set
            {
                SetValue(ref _shortDescription, value, "ShortDescription");
            }
        }

        public string SecondaryText
        {
            get { return _secondaryText; }
            set
            {
                SetValue(ref _secondaryText, value, "SecondaryText");
            }
        }

        public string DisabledTooltip
        {
            get { return _disabledTooltip; }
            set
            {
                // CurrentTooltip is notified because it returns this value while the action is
                // disabled.
                SetValue(ref _disabledTooltip, value, "DisabledTooltip", "CurrentTooltip");
            }
        }

        public string Tooltip
        {
            get { return _tooltip; }
            set
            {
                SetValue(ref _tooltip, value, "Tooltip", "CurrentTooltip");
            }
        }

        public string CurrentTooltip
        {
            // Picks the tooltip from the enabled state at read time. For example, a disabled
            // action shows DisabledTooltip.
            get { return this.IsEnabled ? this.Tooltip : this.DisabledTooltip; }
        }

        public bool NoticeIsOpen
        {
            get { return _noticeIsOpen; }
            set
            {
                SetValue(ref _noticeIsOpen, value, "NoticeIsOpen");
            }
        }

        public string NoticeDescription
        {
            get { return _noticeDescription; }
            set
            {
                SetValue(ref _noticeDescription, value, "NoticeDescription");
            }
        }

        public string NoticeOkText
        {
            get { return _noticeOkText; }
            set
            {
                SetValue(ref _noticeOkText, value, "NoticeOkText");
            }
        }

        public string NoticeCancelText
        {
            get { return _noticeCancelText; }
            set
            {
                SetValue(ref _noticeCancelText, value, "NoticeCancelText");
            }
        }

        public bool HandleExecution
        {
            get { return _handleExecution; }
            set
            {
                SetValue(ref _handleExecution, value, "HandleExecution");
            }
        }

        public string IconTemplateName
        {
            get { return _iconTemplateName; }
            set
            {
                SetValue(ref _iconTemplateName, value, "IconTemplateName");
            }
        }


        /// <summary>
        /// The callback is stored before loading so a later command execution can use it. Only the
        /// protected overload fits these two arguments, and Action&lt;IEditorAction&gt; converts to
        /// Action&lt;EditorAction&gt; by delegate contravariance.
        /// </summary>
        public bool Load(DataObject model, Action callback, Action<IEditorAction> reloadActionCallback = null)
        {
            _callBack = callback;
            Loaded = Load(model, reloadActionCallback);
            return Loaded;
        }

        /// <summary>
        /// Default no-op hook bound to NoticeOkCommand. Subclasses override it to react to the
        /// notice's OK button.
        /// </summary>
        public virtual void NoticeOk() { }

        public virtual void NoticeCancel() { }


        /// <summary>
        /// Target of ExecuteCommand. It always runs outside a transaction, then notifies the
        /// loader.
        /// </summary>
        private void Execute()
        {
            Execute(false);

            // When HandleExecution is true, the subclass takes over completion and the stored
            // callback is skipped.
            if (_callBack != null && !_handleExecution) _callBack();
        }

        public abstract void Unload();

        public abstract void Execute(bool insideTransaction);

        protected abstract bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null);

    }

    public abstract class EditorAction<T> : EditorAction where T : DataObject
    {
        private readonly IDesignManagerHelper _helper;

        protected EditorAction(IDesignManagerHelper helper)
        {
            _helper = helper;
        }
        protected IDesignManagerHelper Helper { get { return _helper; } }

        protected T Model { get; set; }

        /// <summary>
        /// Drops the model reference. A later Load must bind a new one.
        /// </summary>
        public override void Unload()
        {
            Model = null;
        }


        protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
        {
            // The `as` cast yields null for a null model or one of another type, so Load reports
            // false and the action stays unloaded.
            Model = model as T;
            return Model != null;
        }

    }
}
