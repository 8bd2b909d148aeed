using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Represents a trigger that listens for an event and only responds if modifier keys are depressed.
    /// </summary>
    public class EventTriggerWithModifier : System.Windows.Interactivity.EventTrigger
    {
        /// <summary>
        /// Identifies the <see cref="Modifiers"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ModifiersProperty = DependencyProperty.Register("Modifiers", typeof(ModifierKeys), typeof(EventTriggerWithModifier), new PropertyMetadata(ModifierKeys.None));

        /// <summary>
        /// Gets or sets the modifiers needed for the action to be called.
        /// </summary>
        public ModifierKeys Modifiers
        {
            get { return (ModifierKeys) this.GetValue(ModifiersProperty); }
            set { this.SetValue(ModifiersProperty, value); }
        }

        /// <summary>
        /// Called when the event fires; invokes the actions only if the required modifier keys are pressed.
        /// </summary>
        protected override void OnEvent(System.EventArgs eventArgs)
        {
            //only fire if the specified modifier is currently active
            if (Keyboard.Modifiers == this.Modifiers)
            {
                base.OnEvent(eventArgs);
            }
        }
    }

}
