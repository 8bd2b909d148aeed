using System;
using System.Windows;
using Infragistics.Designers.Features;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// Represents selected tool commands for <see cref="PartActionsAdorner"/>.
    /// </summary>
    public struct PartAction
    {
        /// <summary>
        /// Value type pairing a tool command with its handler and the element it acts on.
        /// </summary>
        private readonly EventHandler<ExecutedToolEventArgs> _handler;
        private readonly FrameworkElement _element;
        private readonly ToolCommand _command;
        private readonly bool _useTransaction;

        /// <summary>
        /// Creates new instance of <see cref="PartAction"/>, containing <see cref="ToolCommand"/>.
        /// </summary>
        /// <param name="command">Tool command.</param>
        /// <param name="handler">Delegate to handle on execute operation in tool.</param>
        /// <param name="element">FrameworkElement to activate.</param>
        public PartAction(ToolCommand command, EventHandler<ExecutedToolEventArgs> handler, FrameworkElement element)
            : this(command, handler, element, true)
        {
        }

        /// <summary>
        /// Creates new instance of <see cref="PartAction"/>, containing <see cref="ToolCommand"/>.
        /// </summary>
        /// <param name="command">Tool command.</param>
        /// <param name="handler">Delegate to handle on execute operation in tool.</param>
        /// <param name="element">FrameworkElement to activate.</param>
        public PartAction(ToolCommand command, EventHandler<ExecutedToolEventArgs> handler, FrameworkElement element, bool useTransaction)
        {
            _command = command;
            _handler = handler;
            _element = element;
            _useTransaction = useTransaction;
        }

        /// <summary>
        /// Gets the <see cref="ToolCommand"/> associated with action.
        /// </summary>
        public ToolCommand Command
        {
            get { return _command; }
        }

        /// <summary>
        /// Gets the <see cref="FrameworkElement"/> associated with action.
        /// </summary>
        public EventHandler<ExecutedToolEventArgs> Handler
        {
            get { return _handler; }
        }

        public FrameworkElement Element
        {
            get { return _element; }
        }

        /// <summary>
        /// Gets the name of part associated with action.
        /// </summary>
        public string PartName
        {
            get { return Command.Name; }
        }

        /// <summary>
        /// Determines, if command should be started within transaction.
        /// </summary>
        public bool UseTransaction
        {
            get { return _useTransaction; }
        }

        /// <summary>
        /// Compares two instances of <see cref="PartAction"/>.
        /// </summary>
        /// <param name="value1">Reference to compare with.</param>
        /// <param name="value2">Reference to compare.</param>
        /// <returns>
        /// True, if objects are equal.
        /// </returns>
        public static bool operator ==(PartAction value1, PartAction value2)
        {
            // Equality compares command and handler only. Element and UseTransaction are ignored,
            // so actions differing only in those are equal.
            return value1._command == value2._command && value1._handler == value2._handler;
        }

        /// <summary>
        /// Compares two instances of <see cref="PartAction"/>.
        /// </summary>
        /// <param name="value1">Reference to compare with.</param>
        /// <param name="value2">Reference to compare.</param>
        /// <returns>
        /// True, if objects are different.
        /// </returns>
        public static bool operator !=(PartAction value1, PartAction value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Check if obj is <see cref="PartAction"/> and equals this.
        /// </summary>
        /// <param name="obj">Object to compare with.</param>
        /// <returns>
        /// True, if objects are equal.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Boxed non-PartAction objects and null are never equal.
            return obj is PartAction && (PartAction)obj == this;
        }

        /// <summary>
        /// Gets hash code for the current instance.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Hash uses the same two fields as equality, so equal actions hash alike. It assumes
            // command and handler are non-null.
            return _command.GetHashCode() + _handler.GetHashCode();
        }

        /// <summary>
        /// Implements <see cref="EventHandler"/> with parameters of current instances.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="args">Event arguments.</param>
        public void HandleAction(object sender, ExecutedToolEventArgs args)
        {
            // Calls the stored handler directly, so a default-constructed PartAction has no
            // handler to call.
            _handler(sender, args);
        }
    }
}
