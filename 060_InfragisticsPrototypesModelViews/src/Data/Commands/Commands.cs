/*
 * Finds, removes, replaces, copies and creates the commands stored per event on a data object.
 * Most lookups first resolve the object with VirtualElement.Get and treat a null result as having
 * no commands. Condition lookups test each Command with MatchesCondition. GetCommand takes the
 * last match, while GetIndex takes the first. The IDataCollection overloads read the owner object
 * and the DataEventCommandProperty event from the collection, then delegate to the
 * object-and-event overloads, which own the rules. The factory methods set Created to the current
 * UTC time on each new command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Methods;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    public static class Commands
    {
        /// <summary>
        /// Visits every event of the object's type and scans each command list from the end, so
        /// RemoveAt never shifts an entry not yet visited. Entries that are not a Command are
        /// removed along with those the selector accepts. For example, with [a, x, b] where x is
        /// not a Command and the selector accepts b, i=2 removes b, i=1 removes x and i=0 keeps a.
        /// </summary>
        public static void RemoveCommands(DataObject obj, Func<Command, bool> selector)
        {
            int i;
            Command command;
            foreach (DataEvent dataEvent in obj.GetDataType().GetMembers<DataEvent>(true))
            {
                if (dataEvent.HasCommand(obj))
                {
                    var commands = dataEvent.GetCommands(obj);

                    for (i = commands.Count - 1; i >= 0; i--)
                    {
                        command = commands[i] as Command;
                        if (command == null || selector(command))
                            commands.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when the object resolves to null; otherwise returns true as soon as any
        /// Command on the event matches the condition.
        /// </summary>
        public static bool HasHandler(DataObject dataObject, DataEvent dataEvent, CommandCondition condition)
        {
            dataObject = VirtualElement.Get(dataObject);
            if (dataObject == null)
                return false;

            return dataEvent.EnumerateCommands(dataObject).OfType<Command>().Any(c => c.MatchesCondition(condition));
        }

        /// <summary>
        /// Only ConditionalCommand entries contribute, in list order. The Select is lazy, so the
        /// conditions are read when the caller enumerates. A null object yields the empty pool
        /// sequence.
        /// </summary>
        public static IEnumerable<CommandCondition> GetEventConditions(DataObject dataObject, DataEvent dataEvent)
        {
            dataObject = VirtualElement.Get(dataObject);
            if (dataObject == null)
                return DataPool.Empty<CommandCondition>();

            return dataEvent.EnumerateCommands(dataObject).OfType<ConditionalCommand>().Select(c => c.Condition);
        }

        /// <summary>
        /// The arguments are checked before VirtualElement resolution. LastOrDefault makes the
        /// latest matching command win over earlier ones. If the object resolves to null or nothing
        /// matches, the result stays null, which throws ArgumentException unless throwIfNotFound is
        /// false.
        /// </summary>
        public static Command GetCommand(DataObject dataObject, DataEvent dataEvent, CommandCondition condition, bool throwIfNotFound = true)
        {
            DataContract.NotNull(dataObject, "dataObject");
            DataContract.NotNull(dataEvent, "dataEvent");

            Command result = null;
            dataObject = VirtualElement.Get(dataObject);
            if (dataObject != null)
            {
                result = dataEvent.EnumerateCommands(dataObject).OfType<Command>().LastOrDefault(c => c.MatchesCondition(condition));
            }

            if (result == null)
            {
                if (throwIfNotFound)
                    throw new ArgumentException(SR.CommandNotFoundForEventAndCondition);
            }

            return result;
        }

        /// <summary>
        /// Returns the event only for a command implementing IWithAutoRevertCommand that has a
        /// non-null AutoRevertEvent; a null command gives null.
        /// </summary>
        public static DataEvent GetAutoRevertEvent(DataObject dataObject, Command command)
        {
            dataObject = VirtualElement.Get(dataObject);
            if (dataObject == null)
                return null;

            var cmd = command as IWithAutoRevertCommand;
            if (cmd != null && cmd.AutoRevertEvent != null)
                return cmd.AutoRevertEvent.Event;

            return null;
        }

        /// <summary>
        /// Returns -1 for commands without auto-revert support, so callers can tell that apart from
        /// a real duration.
        /// </summary>
        public static int GetAutoRevertDuration(Command command)
        {
            var cmd = command as IWithAutoRevertCommand;
            if (cmd == null)
                return -1;

            return cmd.AutoRevertDuration;
        }

        /// <summary>
        /// Uses the non-throwing lookup, so a missing command yields false instead of an exception.
        /// </summary>
        public static bool IsRevert(DataObject dataObject, DataEvent dataEvent, CommandCondition condition)
        {
            return GetCommand(dataObject, dataEvent, condition, false) is CommandRevert;
        }

        /// <summary>
        /// Checks CommandNext, CommandSwitchTo and CommandRevert in that order. CommandRevert
        /// supplies Duration rather than AutoRevertDuration, and any other type gives -1.
        /// </summary>
        public static int GetRevertDuration(Command command)
        {
            CommandNext next;
            CommandSwitchTo switchTo;
            CommandRevert revert;
            if ((next = command as CommandNext) != null)
                return next.AutoRevertDuration;
            if ((switchTo = command as CommandSwitchTo) != null)
                return switchTo.AutoRevertDuration;
            if ((revert = command as CommandRevert) != null)
                return revert.Duration;

            return -1;
        }

        public static CommandCondition GetCondition(Command command)
        {
            var cmd = command as ConditionalCommand;
            if (cmd == null)
                return null;

            return cmd.Condition;
        }

        /// <summary>
        /// Works in two steps. GetCommand finds the last command matching the condition, then a
        /// backward scan removes the first entry from the end for which that command's Matches
        /// returns true. The instance actually removed is returned; null means nothing was removed.
        /// </summary>
        public static Command RemoveCommand(DataObject dataObject, DataEvent dataEvent, CommandCondition condition)
        {
            DataContract.NotNull(dataObject, "dataObject");
            DataContract.NotNull(dataEvent, "dataEvent");

            dataObject = VirtualElement.Get(dataObject);
            if (dataObject == null)
                return null;

            var result = GetCommand(dataObject, dataEvent, condition, false);
            if (result == null)
                return null;

            bool found = false;
            // Without stored commands nothing can be removed, so found stays false and null is
            // returned.
            if (dataEvent.HasCommand(dataObject))
            {
                var commands = dataEvent.GetCommands(dataObject);
                for (int i = commands.Count - 1; i >= 0; i--)
                {
                    Command c = commands[i] as Command;
                    if (c != null && result.Matches(c))
                    {
                        commands.RemoveAt(i);
                        result = c;
                        found = true;
                        break;
                    }
                }
            }

            if (!found)
                result = null;

            return result;
        }

        /// <summary>
        /// GetOrCreate makes sure an object exists to hold the list. Any command with the same
        /// condition is removed first; a non-conditional command uses a null condition. The new
        /// command is appended last, so a later GetCommand for that condition returns it. The
        /// return value is the removed command or null.
        /// </summary>
        public static Command ReplaceCommand(DataObject dataObject, DataEvent dataEvent, Command command)
        {
            dataObject = VirtualElement.GetOrCreate(dataObject);

            CommandCondition condition = null;

            var cmd = command as ConditionalCommand;
            if (cmd != null)
                condition = cmd.Condition;

            var result = RemoveCommand(dataObject, dataEvent, condition);

            dataEvent.GetCommands(dataObject).Add(command);

            return result;
        }

        /// <summary>
        /// Casts OwnerProperty to DataEventCommandProperty, which throws InvalidCastException for a
        /// collection that is not an event command list; the same holds for the overloads below.
        /// </summary>
        public static Command RemoveCommand(IDataCollection collection, Command command)
        {
            CommandCondition condition = null;

            var cmd = command as ConditionalCommand;
            if (cmd != null)
                condition = cmd.Condition;

            DataObject dataObject = collection.OwnerObject;
            DataEvent dataEvent = ((DataEventCommandProperty)collection.OwnerProperty).Event;

            return RemoveCommand(dataObject, dataEvent, condition);
        }

        public static Command ReplaceCommand(IDataCollection collection, Command command)
        {
            DataObject dataObject = collection.OwnerObject;
            DataEvent dataEvent = ((DataEventCommandProperty)collection.OwnerProperty).Event;

            return ReplaceCommand(dataObject, dataEvent, command);
        }

        /// <summary>
        /// Uses the throwing form of GetCommand, so a missing match raises ArgumentException.
        /// </summary>
        public static Command GetMatchingCommand(IDataCollection collection, Command command)
        {
            DataObject dataObject = collection.OwnerObject;
            DataEvent dataEvent = ((DataEventCommandProperty)collection.OwnerProperty).Event;
            var cmd = command as ConditionalCommand;
            return GetCommand(dataObject, dataEvent, cmd != null ? cmd.Condition : null);
        }

        public static int GetIndex(IDataCollection collection, Command command)
        {
            DataObject dataObject = collection.OwnerObject;
            DataEvent dataEvent = ((DataEventCommandProperty)collection.OwnerProperty).Event;
            var cmd = command as ConditionalCommand;
            return GetIndex(dataObject, dataEvent, cmd != null ? cmd.Condition : null);
        }

        /// <summary>
        /// As an iterator, the NotNull check runs only when enumeration begins, not at the call.
        /// Entries that are not a Command are skipped.
        /// </summary>
        public static IEnumerable<Command> GetCommands(DataObject obj)
        {
            DataContract.NotNull(obj, "obj");

            DataType type = obj.GetDataType();
            foreach (DataEvent dataEvent in type.GetMembers<DataEvent>(true))
            {
                foreach (var eventCommand in dataEvent.EnumerateCommands(obj))
                {
                    Command command = eventCommand as Command;
                    if (command != null)
                        yield return command;
                }
            }
        }

        /// <summary>
        /// Clones are appended, so commands already on the target stay. One clone writer is passed
        /// to every Clone call. Events without commands are skipped, so GetCommands is never called
        /// on the target for them.
        /// </summary>
        public static void CopyCommands(DataObject source, DataObject target, MappingCloneWriter cloneWriter = null)
        {
            // create safe instance
            cloneWriter = cloneWriter ?? new MappingCloneWriter();

            DataType sourceType = source.GetDataType();
            foreach (DataEvent dataEvent in sourceType.GetMembers<DataEvent>(true))
            {
                List<Command> commands = dataEvent.EnumerateCommands(source).OfType<Command>().ToList();
                if (commands.Count > 0)
                {
                    dataEvent.GetCommands(target).AddRange(commands.Select(c => c.Clone(cloneWriter)));
                }
            }
        }

        /// <summary>
        /// Yields a pair for every event, including ones with no commands. Each list is copied with
        /// ToArray when its pair is produced.
        /// </summary>
        public static IEnumerable<KeyValuePair<DataEvent, IEnumerable<Command>>> GetEventCommands(DataObject obj)
        {
            DataContract.NotNull(obj, "obj");

            DataType type = obj.GetDataType();
            foreach (DataEvent dataEvent in type.GetMembers<DataEvent>(true))
            {
                yield return new KeyValuePair<DataEvent, IEnumerable<Command>>(dataEvent, dataEvent.EnumerateCommands(obj).OfType<Command>().ToArray());
            }
        }

        /// <summary>
        /// Like the factories below, this returns a fresh command whose Created time is
        /// DateTime.UtcNow.
        /// </summary>
        public static CommandSwitchTo SwitchTo(string sceneId, DataEvent autoRevert, int autoRevertDuration)
        {
            return new CommandSwitchTo(sceneId, autoRevert, autoRevertDuration) { Created = DateTime.UtcNow };
        }

        public static CommandClose Close()
        {
            return new CommandClose() { Created = DateTime.UtcNow };
        }

        public static CommandBack Back()
        {
            return new CommandBack() { Created = DateTime.UtcNow };
        }

        public static CommandApply Apply(string sceneId)
        {
            return new CommandApply(sceneId) { Created = DateTime.UtcNow };
        }

        public static ConditionalCommand Conditional(CommandCondition condition, Command command)
        {
            return new ConditionalCommand(condition, command) { Created = DateTime.UtcNow };
        }

        public static CommandRevert Revert(string sceneId, int revertDuration)
        {
            return new CommandRevert(sceneId, revertDuration) { Created = DateTime.UtcNow };
        }

        public static CommandGoTo GoTo(string sceneId)
        {
            return new CommandGoTo(sceneId) { Created = DateTime.UtcNow };
        }

        public static CommandOpenUrl OpenUrl(string url)
        {
            return new CommandOpenUrl(url) { Created = DateTime.UtcNow };
        }

        /// <summary>
        /// The transition is always created, defaulting to no transition type, zero duration and
        /// Left direction.
        /// </summary>
        public static CommandNavigate Navigate(DocRef screen, string state, NavigateTransitionType transitionType = NavigateTransitionType.None,  double duration = 0, Direction direction = Direction.Left)
        {
            return new CommandNavigate(screen, state) { Created = DateTime.UtcNow, Transition = new NavigateTransition() { Type = transitionType, Direction = direction, Duration =duration} };
        }

        /// <summary>
        /// The index counts every entry, including non-Command ones, so it is a position in the raw
        /// event list. The first match is returned, or -1 when the object resolves to null or
        /// nothing matches.
        /// </summary>
        internal static int GetIndex(DataObject dataObject, DataEvent dataEvent, CommandCondition condition)
        {
            dataObject = VirtualElement.Get(dataObject);
            if (dataObject != null)
            {
                int i = 0;
                foreach (var eventCommand in dataEvent.EnumerateCommands(dataObject))
                {
                    var c = eventCommand as Command;
                    if (c != null && c.MatchesCondition(condition))
                        return i;
                    i++;
                }
            }
            return -1;
        }
    }
}
