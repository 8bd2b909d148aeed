/*
 * Gives derived tasks helpers to bind a handler to a tool command and to add or remove input
 * bindings on the collections inherited from Task.
 */
namespace Infragistics.Prototypes.Documents.Tasks {
    using System;
    using Infragistics.Designers.Tools;
    using InputBinding = Infragistics.Designers.Tools.InputBinding;

    public class CommandBaseTask : Task {
        protected void Subscribe(ToolCommand command, EventHandler<ExecutedToolEventArgs> handler,
            bool handledCommandsToo = false) {
            this.ToolCommandBindings.Add(
                new ToolCommandBinding(command, handler, handledCommandsToo)
            );
        }

        protected void Activate(InputBinding binding) {
            this.InputBindings.Add(binding);
        }

        /// <summary>
        /// Removal goes through the collection's Remove, so callers keep the binding object they
        /// passed to Activate.
        /// </summary>
        protected void Deactivate(InputBinding binding) {
            this.InputBindings.Remove(binding);
        }
    }
}
