/*
 * Gives task subclasses helpers that register a tool-command handler in the inherited
 * ToolCommandBindings, and add or remove input bindings in the inherited InputBindings collection.
 */
using Infragistics.Designers.Tools;
using System;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Documents.Tasks
{
	public class CommandBaseTask : Task
	{
		protected void Subscribe(ToolCommand command, EventHandler<ExecutedToolEventArgs> handler, bool handledCommandsToo = false)
		{
			base.ToolCommandBindings.Add(new ToolCommandBinding(command, handler, handledCommandsToo));
		}

		protected void Activate(InputBinding binding)
		{
			base.InputBindings.Add(binding);
		}

		protected void Deactivate(InputBinding binding)
		{
			base.InputBindings.Remove(binding);
		}
	}
}
