using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    /// <summary>
    /// Static holding getters for performing various operations with commands.
    /// </summary>
    public static class Commands
    {
        #region Public API

        /// <summary>
        /// Removes the commands of every event of the object that the selector picks; entries that
        /// are not a Command are always removed.
        /// </summary>
        public static void RemoveCommands(DataObject obj, Func<Command, bool> selector)
        {
            foreach (DataEvent dataEvent in obj.GetDataType().GetMembers<DataEvent>(true))
            {
                if (dataEvent.HasCommand(obj))
                {
                    var commands = dataEvent.GetCommands(obj);
                    for (int i = commands.Count - 1; i >= 0; i--)
                    {
                        var command = commands[i] as Command;
                        if (command == null || selector(command))
                            commands.RemoveAt(i);
                    }
                }
            }
        }

        #region HasHandler

        /// <summary>
        /// Defines whether a command handler has been registered for a particular event with the specified condition.
        /// </summary>
        /// <param name="dataObject">The owner object to check down. Use null for design time data objects</param>
        /// <param name="dataEvent">The data event in which the commands are defined.</param>
        /// <param name="condition">The condition for which the command is supposed to handle.</param>
        /// <returns><status>True</status> if a handler is defined, otherwise <status>False</status></returns>
        public static bool HasHandler(DataObject dataObject, DataEvent dataEvent, CommandCondition condition)
        {
            // The element is mapped to its virtual element; when none exists yet there can be no
            // commands, so the answer is false rather than an error.
            dataObject = VirtualElement.Get(dataObject);
            if (dataObject == null)
                return false;
            // Every command on the event is asked to match the condition, so a plain command
            // answers through its own MatchesCondition.
            return dataEvent.EnumerateCommands(dataObject).OfType<Command>().Any(c => c.MatchesCondition(condition));
        }
        #endregion //HasHandler

        #region GetEventConditions

        /// <summary>
        /// Returns the conditions associated with a data object and event.
        /// </summary>
        /// <param name="dataObject">The owner object to check down. Use null for design time data objects</param>
        /// <param name="dataEvent">The data event in which the commands are defined.</param>
        public static IEnumerable<CommandCondition> GetEventConditions(DataObject dataObject, DataEvent dataEvent)
        {
            // Without a virtual element the event holds no commands, so an empty sequence is
            // returned instead of null.
            dataObject = VirtualElement.Get(dataObject);
            if (dataObject == null)
                return DataPool.Empty<CommandCondition>();
            // Only conditional commands carry a condition; plain commands on the same event
            // contribute nothing to the result.
            return dataEvent.EnumerateCommands(dataObject).OfType<ConditionalCommand>().Select(c => c.Condition);
        }
        #endregion //GetEventConditions

        #region GetCommand

        /// <summary>
        /// Returns the first command that matches a specified condition if that exists.
        /// </summary>
        /// <param name="dataObject">The owner object to check down. Use null for design time data objects</param>
        /// <param name="dataEvent">The data event in which the commands are defined.</param>
        /// <param name="condition">The condition for which the command is supposed to handle.</param>
        /// <param name="throwIfNotFound">If true this method will raise an exception if condition with the specified condition can't be found.</param>
        public static Command GetCommand(DataObject dataObject, DataEvent dataEvent, CommandCondition condition, bool throwIfNotFound = true)
        {
            // Stays null when the element has no virtual element, so that case is handled by the
            // same not-found check below.
            Command command = null;
            dataObject = VirtualElement.Get(dataObject);
            if (dataObject != null)
                command = dataEvent.EnumerateCommands(dataObject).OfType<Command>().FirstOrDefault(c => c.MatchesCondition(condition));
            if (command == null)
            {
                // Callers that only probe pass false here and must handle a null result.
                if (throwIfNotFound)
                {
                    throw new ArgumentException(SR.CommandNotFoundForEventAndCondition);
                }
            }
            return command;
        }
        
        /// <summary>
        /// Return the event to which the command should register for auto-revert. If the command doesn't support this - returns null
        /// </summary>
        public static DataEvent GetAutoRevertEvent(DataObject dataObject, Command command)
        {
            // Without a virtual element no auto-revert is reported, even when the command itself
            // defines one.
            dataObject = VirtualElement.Get(dataObject);
            if (dataObject == null)
                return null;

            IWithAutoRevertCommand hasAutoRevert = command as IWithAutoRevertCommand;
            // Both the interface and a set event are needed; a command that supports auto-revert
            // but has none configured yields null.
            if (hasAutoRevert != null && hasAutoRevert.AutoRevertEvent != null)
                return hasAutoRevert.AutoRevertEvent.Event;
            return null;
        }

        /// <summary>
        /// Returns -1, the same default the duration properties use, for commands that do not
        /// support auto-revert.
        /// </summary>
        public static int GetAutoRevertDuration(Command command)
        {
            IWithAutoRevertCommand hasAutoRevert = command as IWithAutoRevertCommand;
            if (hasAutoRevert == null)
                return -1;
            return hasAutoRevert.AutoRevertDuration;
        }

        public static bool IsRevert(DataObject dataObject, DataEvent dataEvent, CommandCondition condition)
        {
            // Lookup does not throw, so a missing command simply makes this false.
            // RevertNextCommand also counts as a revert because it derives from CommandRevert.
            Command command = GetCommand(dataObject, dataEvent, condition, false);
            return command is CommandRevert;
        }
        public static int GetRevertDuration(this Command command)
        {
            // Checked before CommandRevert because the two types keep their duration in
            // differently named properties; anything else gives -1.
            CommandNext next = command as CommandNext;
            if (next != null)
            {
                return next.AutoRevertDuration;
            }
            CommandRevert revert = command as CommandRevert;
            if (revert != null)
            {
                return revert.Duration;
            }

            return -1;
        }
        #endregion //GetCommand

        #region RemoveCommand
        /// <summary>
        /// Removes the first command that matches a specified condition if that exists.
        /// </summary>
        /// <param name="dataObject">The owner object to check down. Use null for design time data objects</param>
        /// <param name="dataEvent">The data event in which the commands are defined.</param>
        /// <param name="condition">The condition for which the command is supposed to handle.</param>
        /// <returns>The command that has been removed or null if no command, matching the condition, was found</returns>
        public static Command RemoveCommand(this DataObject dataObject, DataEvent dataEvent, CommandCondition condition)
        {
            dataObject = VirtualElement.Get(dataObject);
            if (dataObject == null)
                return null;
            // The match is found first so the removed instance can be returned to the caller.
            Command command = GetCommand(dataObject, dataEvent, condition, false);
            if (command == null)
                return null;
            // The search runs from the end, and the break stops it after one removal. Removing by
            // index while going backwards keeps the remaining indices valid. If several entries
            // match, the last one is removed, not necessarily the one returned above.
            DataCollection<IDataEventCommand> commands = dataEvent.GetCommands(dataObject);
            for (int i = commands.Count - 1; i >= 0; i--)
            {
                Command innerCommand = commands[i] as Command;
                if (innerCommand != null && command.Matches(innerCommand))
                {
                    commands.RemoveAt(i);
                    break;
                }
            }
            return command;
        }
        #endregion //RemoveCommand	

        #region ReplaceCommand
        /// <summary>
        /// Replace a command that matches a specified condition if that exists or adds a new one if not.
        /// </summary>
        /// <param name="dataObject">The owner object to check down. Use null for design time data objects</param>
        /// <param name="dataEvent">The data event in which the commands are defined.</param>
        /// <param name="command">The command for replace.</param>
        /// <returns>The command that has been replaced or null if no command, matching the command, was found</returns>
        public static Command ReplaceCommand(DataObject dataObject, DataEvent dataEvent, Command command)
        {
            // GetOrCreate is used instead of Get because a command is always added; the
            // remove-only paths use Get and stop on null.
            dataObject = VirtualElement.GetOrCreate(dataObject);
            CommandCondition condition = null;
            ConditionalCommand conditional = command as ConditionalCommand;
            // A non-conditional command gives a null condition, so it replaces whatever matches a
            // null condition.
            if (conditional != null) condition = conditional.Condition;

            // Removal comes before the add, so the new command cannot be found and removed by its
            // own condition; the new command always ends up last in the list.
            Command currentCommand = RemoveCommand(dataObject, dataEvent, condition);
            dataEvent.GetCommands(dataObject).Add(command);
            return currentCommand;
        }
        #endregion //ReplaceCommand

        #region RemoveCommand - IDataCollection

        /// <summary>
        /// Removes the first command that matches a specified condition in a given data collection.
        /// </summary>
        /// <param name="collection">Usually a value of events property should be passed. </param>
        /// <param name="command">The command whose condition is to be matched.</param>
        /// <returns>The command that has been removed or null if no command, matching the condition, was found</returns>
        public static Command RemoveCommand(IDataCollection collection, Command command)
        {
            CommandCondition condition = null;
            ConditionalCommand conditional = command as ConditionalCommand;
            if (conditional != null) condition = conditional.Condition;
            var ownerObject = collection.OwnerObject;
            // The cast assumes the collection is the value of an event command property; any other
            // owner property throws InvalidCastException.
            var dataEvent = ((DataEventCommandProperty) collection.OwnerProperty).Event;

            return RemoveCommand(ownerObject, dataEvent, condition);
        }
        #endregion //RemoveCommand - IDataCollection	

        #region ReplaceCommand - IDataCollection
        /// <summary>
        /// Replace a command that matches a specified condition if that exists or adds a new one if not.
        /// </summary>
        /// <param name="collection">Usually a value of events property should be passed.</param>
        /// <param name="command">The command for replace.</param>
        /// <returns>The command that has been replaced or null if no command, matching the command, was found</returns>
        public static Command ReplaceCommand(IDataCollection collection, Command command)
        {
            var ownerObject = collection.OwnerObject;
            var dataEvent = ((DataEventCommandProperty) collection.OwnerProperty).Event;
            return ReplaceCommand(ownerObject, dataEvent, command);
        }
        #endregion //ReplaceCommand

        #region GetMatchingCommand
        /// <summary>
        /// Fetches the first command from an event passed as first param that matches the condition of the second parameter.
        /// </summary>
        /// <param name="collection">Usually a value of events property should be passed.</param>
        /// <param name="command">The command for match.</param>
        /// <returns>The fetched command or null.</returns>
        public static Command GetMatchingCommand(IDataCollection collection, Command command)
        {
            var ownerObject = collection.OwnerObject;
            var dataEvent = ((DataEventCommandProperty) collection.OwnerProperty).Event;
            var conditional = command as ConditionalCommand;
            // This overload returns null when nothing matches, like RemoveCommand.
            return Commands.GetCommand(ownerObject, dataEvent,
                conditional != null ? conditional.Condition : null, false);
        }
        #endregion //GetMatchingCommand

        #region GetIndex
        public static int GetIndex(IDataCollection collection, Command command)
        {
            var ownerObject = collection.OwnerObject;
            var dataEvent = ((DataEventCommandProperty) collection.OwnerProperty).Event;
            var conditional = command as ConditionalCommand;
            // Position is counted over all entries of the event, including ones that are not
            // commands, so it lines up with indices in the event's command collection.
            return Commands.GetIndex(ownerObject, dataEvent, conditional != null ? conditional.Condition : null);
        }
        #endregion //GetIndex

        #region Creators

        public static CommandCondition GetCondition(this Command command)
        {
            var cmd = command as ConditionalCommand;
            return cmd != null ? cmd.Condition : null;
        }

        public static IEnumerable<Command> GetCommands(this DataObject obj)
        {
            DataContract.NotNull(obj, "obj");
            foreach (DataEvent dataEvent in obj.GetDataType().GetMembers<DataEvent>(true))
                foreach (var command in dataEvent.EnumerateCommands(obj).OfType<Command>())
                    yield return command;
        }

        public static IEnumerable<KeyValuePair<DataEvent, IEnumerable<Command>>> GetEventCommands(this DataObject obj)
        {
            DataContract.NotNull(obj, "obj");
            foreach (DataEvent dataEvent in obj.GetDataType().GetMembers<DataEvent>(true))
                yield return new KeyValuePair<DataEvent, IEnumerable<Command>>(dataEvent, dataEvent.EnumerateCommands(obj).OfType<Command>().ToArray());
        }

        #region Next
        public static CommandNext Next(string sceneId, DataEvent autoRevert, int autoRevertDuration)
        {
            // Each creator stamps its command with the current UTC time at creation; commands
            // built with a constructor directly do not get this stamp.
            return new CommandNext(sceneId, autoRevert, autoRevertDuration)
            {
                Created = DateTime.UtcNow
            };
        }
        #endregion //Next

        #region SwitchTo

        public static CommandSwitchTo SwitchTo(string sceneId, DataEvent autoRevert, int autoRevertDuration)
        {
            return new CommandSwitchTo(sceneId, autoRevert, autoRevertDuration)
            {
                Created = DateTime.UtcNow
            };
        }

        public static CommandSwitchTo SwitchTo(string sceneId,
            DataEventCommandProperty autoRevert, int autoRevertDuration)
        {
            // A null property becomes a null event, which leaves the command with no auto-revert.
            return new CommandSwitchTo(sceneId, autoRevert != null ? autoRevert.Event : null, autoRevertDuration)
            {
                Created = DateTime.UtcNow
            };
        }
        #endregion //SwitchTo

        #region Close
        public static CommandClose Close()
        {
            return new CommandClose
            {
                Created = DateTime.UtcNow
            };
        }
        #endregion //Close
        
        #region GoBack
        public static CommandBack Back()
        {
            return new CommandBack
            {
                Created = DateTime.UtcNow
            };
        }
        #endregion //GoBack

        #region Apply
        public static CommandApply Apply(string sceneId)
        {
            return new CommandApply(sceneId)
            {
                Created = DateTime.UtcNow
            };
        }
        #endregion //Apply

        #region Conditional
        public static ConditionalCommand Conditional(CommandCondition condition, Command command)
        {
            return new ConditionalCommand(condition, command)
            {
                Created = DateTime.UtcNow
            };
        }
        #endregion //Conditional	

        #region Revert
        public static CommandRevert Revert(string sceneId, int revertDuration)
        {
            return new CommandRevert(sceneId, revertDuration)
            {
                Created = DateTime.UtcNow
            };
        }
        #endregion //Revert

        #region GoTo
        public static CommandGoTo GoTo(string sceneId)
        {
            return new CommandGoTo(sceneId)
            {
                Created = DateTime.UtcNow
            };
        }
        #endregion //GoTo

        #region OpenUrl
        public static CommandOpenUrl OpenUrl(string url)
        {
            return new CommandOpenUrl(url)
            {
                Created = DateTime.UtcNow
            };
        }
        #endregion //OpenUrl

        #region Navigate
        /// <summary>
        /// With the defaults, the transition is None with zero duration and direction Left.
        /// </summary>
        public static CommandNavigate Navigate(DocRef screen, string state, NavigateTransitionType transitionType = NavigateTransitionType.None, double duration = 0, Direction direction = Direction.Left)
        {
            return new CommandNavigate(screen, state)
            {
                Created = DateTime.UtcNow,
                Transition = new NavigateTransition {Type = transitionType, Direction = direction, Duration = duration}
            };
        }
        #endregion //Navigate
        #endregion //Creators

        #endregion //Public API

        #region Internal

        #region GetIndex
        internal static int GetIndex(DataObject dataObject, DataEvent dataEvent, CommandCondition condition)
        {
            // Returns -1 both when the element has no virtual element and when no command matches.
            dataObject = VirtualElement.Get(dataObject);
            if (dataObject != null)
            {
                int index = 0;
                foreach (var innerCommand in dataEvent.EnumerateCommands(dataObject))
                {
                    Command command = innerCommand as Command;
                    if (command != null && command.MatchesCondition(condition))
                        return index;
                    index++;
                }
            }
            return -1;
        }
        #endregion //GetIndex
        #endregion //Internal
    }
}
