/*
 * Walks a tree of data-processing schemes alongside an underlying report data source cursor,
 * turning group navigation at the scheme level into the cursor's group levels. A scheme whose
 * group has N group expressions takes up N levels in the underlying cursor, so PushGroup goes down
 * N levels and PopGroup goes up N. A stack of entered schemes tracks the current scheme, which
 * falls back to the root when the stack empties. A group with no expressions produces exactly one
 * pseudo-group for its records, signalled through _nextGroupForRecords.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Reports.Engine
{
    internal class ProcessingCursor : IDataSourceCursor
    {
        #region Members
        private readonly IReportDataSourceCursor reportDataSourceCursor;
        private readonly Stack<IDataProcessingScheme> _processingDataProcessingSchemes = new Stack<IDataProcessingScheme>( );
        private IDataProcessingScheme _currentDataProcessingScheme;
        private readonly IDataProcessingScheme _rootDataProcessingScheme;
        /// <summary>
        /// Set on entering a group with no expressions and cleared by the next MoveNextGroup, which
        /// returns true once for it.
        /// </summary>
        private bool _nextGroupForRecords;

        #endregion Members

        #region Construction

        public ProcessingCursor( IReportDataSourceCursor reportDataSourceCursor, IDataProcessingScheme rootDataProcessingScheme )
        {
            if ( rootDataProcessingScheme == null )
                throw new ArgumentNullException( "rootDataProcessingScheme" );

            this.reportDataSourceCursor = reportDataSourceCursor;
            this._currentDataProcessingScheme = rootDataProcessingScheme;
            this._rootDataProcessingScheme = rootDataProcessingScheme;
        }
        #endregion Construction
				
        #region Public Methods

        /// <summary>
        /// Returns false with nothing changed when the current scheme has no children, its group is
        /// a detail group, or no child has a group. Otherwise it enters the first child that has a
        /// group.
        /// </summary>
        public bool PushGroup( )
        {
            if ( _currentDataProcessingScheme == null || _currentDataProcessingScheme.ChildDataProcessingItems.Count( ) == 0 )
                return false;

            if ( _currentDataProcessingScheme.Group != null
                 && _currentDataProcessingScheme.Group.IsDetail )
                return false;

            var childDataProcessingScheme = _currentDataProcessingScheme.ChildDataProcessingItems.FirstOrDefault( x => x.Group != null );

            if ( childDataProcessingScheme == null )
                return false;

            _currentDataProcessingScheme = childDataProcessingScheme;

            var group = _currentDataProcessingScheme.Group;
            var expressions = group.GroupExpressions;

            if ( expressions.Count == 0 )
                _nextGroupForRecords = true;

            // Calls NextGroup after each push except the last. With N = 3 the sequence is Push,
            // Next, Push, Next, Push, and the innermost level is left for MoveNextGroup to
            // advance.
            for ( int i = 0; i < expressions.Count; i++ )
            {
                reportDataSourceCursor.PushGroup( );

                if ( i < ( expressions.Count - 1 ) && expressions.Count > 1 )
                    reportDataSourceCursor.NextGroup( );
            }

            _processingDataProcessingSchemes.Push( _currentDataProcessingScheme );

            return true;
        }

        /// <summary>
        /// Leaves the N cursor levels of the current scheme's group. When the scheme stack is
        /// already empty, only the cursor levels are popped and the current scheme stays the same.
        /// </summary>
        public void PopGroup( )
        {
            if ( _currentDataProcessingScheme == null )
                return;

            var group = _currentDataProcessingScheme.Group;
            var expressions = group.GroupExpressions;

            for ( int i = 0; i < expressions.Count; i++ )
                reportDataSourceCursor.PopGroup( );

            if ( _processingDataProcessingSchemes.Count == 0 )
                return;

            _processingDataProcessingSchemes.Pop( );

            // The new current scheme is the scheme still on top of the stack, or the root once the
            // stack is empty.
            if ( _processingDataProcessingSchemes.Count > 0 )
                _currentDataProcessingScheme = _processingDataProcessingSchemes.Peek( );
            else
                _currentDataProcessingScheme = _rootDataProcessingScheme;
        }

        public void Reset( )
        {
            reportDataSourceCursor.Reset( );
        }

        /// <summary>
        /// Advances the innermost cursor level. When that level is used up and the group has more
        /// than one expression, it climbs outward one level at a time until some level advances,
        /// then goes back down while calling NextGroup at each level. For N = 3: if the innermost
        /// level fails, it pops and advances the middle level; if that also fails, it pops and
        /// advances the outer level; on success it does Push and Next twice. If every level fails,
        /// it pushes back the levels it popped, keeping the depth, and returns false.
        /// </summary>
        public bool MoveNextGroup( )
        {
            if ( _currentDataProcessingScheme == null )
                return false;

            if ( _currentDataProcessingScheme.Group.GroupExpressions.Count == 0 )
            {
                if ( _nextGroupForRecords )
                {
                    _nextGroupForRecords = false;
                    return true;
                }
                return false;
            }

            var group = _currentDataProcessingScheme.Group;
            var expressions = group.GroupExpressions;

            bool result = reportDataSourceCursor.NextGroup( );

            if ( !result && expressions.Count > 1 )
            {
                int i = 0;
                while ( i < expressions.Count - 1 )
                {
                    reportDataSourceCursor.PopGroup( );
                    i++;
                    if ( reportDataSourceCursor.NextGroup( ) )
                    {
                        result = true;
                        break;
                    }
                }
                if ( !result )
                {
                    while ( i > 0 )
                    {
                        reportDataSourceCursor.PushGroup( );
                        i--;
                    }
                    return false;
                }
                // The result is the value of the last NextGroup on the way down.
                while ( i > 0 )
                {
                    reportDataSourceCursor.PushGroup( );
                    result = reportDataSourceCursor.NextGroup( );
                    i--;
                }
            }

            return result;
        }

        public bool MoveNext( )
        {
            return reportDataSourceCursor.MoveNext( );
        }

        /// <summary>
        /// A group with no expressions reports no further groups here, whatever the state of
        /// _nextGroupForRecords.
        /// </summary>
        public bool HasMoreGroups( )
        {
            if ( _currentDataProcessingScheme.Group == null
                || _currentDataProcessingScheme.Group.GroupExpressions.Count == 0 )
                return false;

            return reportDataSourceCursor.HasMoreGroups( );
        }

        #endregion //Public Methods
    }
}
