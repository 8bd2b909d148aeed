/*
 * Rewrites the element Ids referenced by an Operation through a caller-given mapping function,
 * using one shared stateless visitor so each operation type is matched to the Id properties it
 * holds. In this document MappingCloneWriter passes GetId with newIfNotFound false, so unmapped
 * Ids come back unchanged.
 */
using System;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views
{
    /// <summary>
    /// Helper class to help mapping used Ids in an <see cref="Operation"/>.
    /// </summary>
    public static class OperationMapper
    {
        /// <summary>
        /// Holds no state, so one instance is shared by all calls and threads.
        /// </summary>
        readonly static RemapIdOperationVisitor _OperationVisitor = new RemapIdOperationVisitor();


        /// <summary>
        /// The mapper is called once for each Id property of the given operation type, and its
        /// result replaces that property's value.
        /// </summary>
        public static void MapId( Operation operation, Func<string, string> mapper)
        {
            operation.Visit(_OperationVisitor, mapper);
        }

        class RemapIdOperationVisitor : IOperationVisitor<Func<string, string>>
        {
            /// <summary>
            /// Add remaps Target and Before; Move also remaps At, and the other operation types
            /// remap only Target.
            /// </summary>
            public void Visit( Operations.Add operation, Func<string, string> arg )
            {
                var target = operation.Target;
                var before = operation.Before;

                operation.Target = arg( target );
                operation.Before = arg( before );
            }
            public void Visit( Operations.Move operation, Func<string, string> arg )
            {
                operation.Target = arg( operation.Target );
                operation.Before = arg( operation.Before );
                operation.At = arg( operation.At );
            }
            public void Visit( Operations.Remove operation, Func<string, string> arg )
            {
                operation.Target = arg( operation.Target );
            }
            public void Visit( Operations.Resize operation, Func<string, string> arg )
            {
                operation.Target = arg( operation.Target );
            }
            public void Visit( Operations.Set operation, Func<string, string> arg )
            {
                operation.Target = arg( operation.Target );
            }

            public void Visit(Operations.Invoke operation, Func<string, string> arg)
            {
                operation.Target = arg(operation.Target);
            }
        }
    }
}
