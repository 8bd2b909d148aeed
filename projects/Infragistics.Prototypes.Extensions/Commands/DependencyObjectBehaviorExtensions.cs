/*
 * Replaces the behavior stored in a dependency property when a command changes, detaching and
 * clearing the old one, then building, attaching and storing one for the new command.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Prototypes.Extensions.Commands
{
    public static class DependencyObjectBehaviorExtensions
    {
        public static void UpdateCommandBehavior(
            this DependencyObject dependencyObject,
            DependencyProperty commandBehaviorProperty,
            DependencyProperty commandParameterProperty,
            ICommand oldCommand,
            ICommand newCommand,
            Func<ICommand, DependencyProperty, IBehavior> newCommandBehaviorFunc)
        {
            if (dependencyObject != null)
            {
                if (oldCommand != null)
                {
                    var behavior = (IBehavior)dependencyObject.GetValue(commandBehaviorProperty);
                    behavior.Detach();

                    // Clearing first leaves the property empty when newCommand is null.
                    dependencyObject.ClearValue(commandBehaviorProperty);
                }

                if (newCommand != null)
                {
                    // The factory receives the parameter property itself, not its current value.
                    var behavior = newCommandBehaviorFunc(newCommand, commandParameterProperty);
                    behavior.Attach();

                    // Storing the behavior lets a later call that passes this command as
                    // oldCommand detach it.
                    dependencyObject.SetValue(commandBehaviorProperty, behavior);
                }
            }
        }
    }
}
