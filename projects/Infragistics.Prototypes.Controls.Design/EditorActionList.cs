/*
 * Composite action that loads each child with the same model and callback and counts as loaded
 * when any child loads. On each pass it sets ShowSeparator on the loaded children, false on the
 * first loaded one and true on every later one.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Controls.Design
{
    public class EditorActionList : ViewModelBase, IEditorAction
    {
        private string _secondaryText;

        public EditorActionList()
        {
            Actions = new List<IEditorAction>();
        }

        public List<IEditorAction> Actions { get; set; }

        public bool Loaded { get; private set; }

        public bool ShowSeparator { get; set; }

        public string SecondaryText
        {
            get { return _secondaryText; }
            set
            {
                SetValue(ref _secondaryText, value, "SecondaryText");
            }
        }

        public bool Load(DataObject model, Action callback, Action<IEditorAction> reloadActionCallback = null)
        {
            // Reset first so a repeated Load reflects only the current model.
            Loaded = false;

            // Despite its name, this flag means "a loaded child has already been seen". For
            // example, if A fails and B and C load, B gets false and C gets true.
            var first = false;
            // Children get this wrapper instead of the caller's reload callback, so a child's
            // reload request reloads the whole list and then forwards the child to the caller.
            Action<IEditorAction> reloadAll = editor => 
            {
                //We force a re-load of everything
                Load(model, callback, reloadActionCallback);

                //We reload the previous action, in case its condition still applies
                if (reloadActionCallback != null)
                    reloadActionCallback(editor);
            };

            foreach (var action in Actions)
            {
                // Every child is loaded, even after one succeeds, so each one's state and
                // separator are refreshed.
                if (action.Load(model
                    , callback
                    ,  reloadAll)
                    )
                {
                    Loaded = true;

                    action.ShowSeparator = first;

                    first = true;
                }
            }

            return Loaded;
        }

        public void Unload()
        {
            Actions.ForEach(a => a.Unload());
        }
    }
}
