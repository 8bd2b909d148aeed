using System.Collections.Generic;


namespace Infragistics.Reports.Engine
{
    using NR = Infragistics.Reports;

    // Utility class used for traversing a possibly hierarchical set of object.
    // This class works in conjuction with a controller of the object to construct a hierarchy of rows in which
    // headers and footers are specified for rows.
    // This class allows traversing on a tabular representation of a hierarchical set of objects working in conjuction
    // with an IDataSourceCursor to allow it to navigate on some hierarchical set of data. It is used specificaly to traverse through the
    // Report data source transforming those objects into report sections for the instance model.
    internal class GroupTraversal<T>
    {
        /// ***** FIELDS *****
        readonly Stack<Group> _stackGroupMember;
        /// <summary>
        /// The cursor's group level has to move in step with _stackGroupMember, so every PushGroup
        /// here is paired with _cursor.PushGroup and every pop with both pops.
        /// </summary>
        readonly IDataSourceCursor _cursor;
        readonly Dictionary<Group, IPendingMember<T>> _pendingMembers;
        readonly IPendingMember<T> _rootMember;
        readonly bool _repeatDetail;
        /// <summary>
        /// This is reset on every push of a group without group expressions and on every pop. It
        /// limits a non-repeating detail group to one record per entry.
        /// </summary>
        bool _detailRepeatedOnce;
        /// ***** CONSTRUCTOR *****
        public GroupTraversal(IDataSourceCursor cursor, IPendingMember<T> rootMember, bool repeatDetail)
        {
            DataContract.NotNull(cursor, "cursor");
            DataContract.NotNull(cursor, "rootMember");
            DataContract.NotNull(cursor, "constructionHelper");

            _repeatDetail = repeatDetail;
            _cursor = cursor;
            _rootMember = rootMember;
            _stackGroupMember = new Stack<Group>();
            _pendingMembers = new Dictionary<Group, IPendingMember<T>>();
        }

        /// ***** PROPERTIES *****
        // Gets the current member representing a row.
        public T CurrentRowMember { get; private set; }

        /// ***** METHODS *****
        // Performs one traversal step.
        // This method should be called in a loop to traverse all hierarchical data and constructing a tabular
        // representation of it.
        // When this method returns true then there is a new row/section that can be accessed throught the ReportSection.
        // When this method returns false that there is nothing else to build and no rows were returned.
        public bool DoNextTraverseStep()
        {
            CurrentRowMember = default(T);

            // this resembles a recursion using a stack (non recursive version).
            while (_stackGroupMember.Count > 0)
            {
                Group currentRow = _stackGroupMember.Peek();
                // A member stays registered only while its group is on the stack, and PopGroup
                // removes it again.
                IPendingMember<T> member = _pendingMembers[currentRow];

                // check if we have to move to the next record pass some checks 
                if (member.AreMembersEmpty)
                {
                    // if cannot move this level is finished (popped below)
                    if (MoveNextRecord())
                    {
                        // The member is exhausted but another record exists, so its header, detail and
                        // footer queues are refilled for that record.
                        member.Refill();

                        // try advance advance
                        if (DoNextTraverseForward(member))
                            return true;
                    }
                }
                else
                {
                    // try advance  (this time without moving the cursor)
                    if (DoNextTraverseForward(member))
                        return true;
                }
                // Neither a new record nor a pending row is available, so this level is finished;
                // both stacks unwind and the loop resumes with the parent.
                PopGroup();
                _cursor.PopGroup();
            }

            // With the stack empty, rows come from the root member. Once its queues are drained
            // and its child has been visited, this returns false and the traversal ends.
            return DoNextTraverseForward(_rootMember);
        }

        //  Helper method for constructing the table. This method performs one step of deeping in on the recursive 
        //  data, traverses the layout and gets another row to span in the current table.
        bool DoNextTraverseForward(IPendingMember<T> toProcess)
        {
            // process group header
            while (toProcess.Headers.Count > 0)
            {
                // Only one row is produced per call, so headers are emitted one at a time, in
                // order, before anything else at this level.
                CurrentRowMember = toProcess.Headers[0];
                toProcess.Headers.RemoveAt(0);
                return true;
            }

            // should not happen but check anyway...if there is and the cursor is delivering we process it.
            if (toProcess.Child != null && _cursor.PushGroup())
            {
                PushGroup(toProcess.Child.Group);
                IPendingMember<T> currentMember = toProcess.Child;
                // The child is marked visited before its records are read, so the parent hands it
                // out again only after the next Refill.
                toProcess.MarkChildAsVisited();
                // move the cursor the strating position in order to get access to the recordset matching the group being traversed
                // in the column and row definition.
                if (MoveNextRecord())
                {
                    // The member is registered only when the group has at least one record.
                    // Otherwise the group is popped at once and produces no rows.
                    _pendingMembers.Add(currentMember.Group, currentMember);

                    // Entering the child produces its first header row, or a deeper row, within
                    // this same step.
                    if (DoNextTraverseForward(currentMember))       // processing the new detected group.
                        return true;
                }
                PopGroup();
                _cursor.PopGroup();
            }

            // process detail 
            while (toProcess.Details.Count > 0)
            {
                // Details are produced only after the child group has been fully walked, and
                // footers come last.
                CurrentRowMember = toProcess.Details[0];
                toProcess.Details.RemoveAt(0);
                return true;
            }


            // process group footer
            while (toProcess.Footers.Count > 0)
            {
                CurrentRowMember = toProcess.Footers[0];
                toProcess.Footers.RemoveAt(0);
                return true;
            }
            return false;
        }

        // Helper method to move the cursor to the next record depending on the current element of the group that is being traversed.
        // If the stack is empty then there is no group being navigated.
        bool MoveNextRecord()
        {
            // With no group on the stack, the cursor steps through plain records.
            if (_stackGroupMember.Count == 0)
                return _cursor.MoveNext();

            Group currentRow = _stackGroupMember.Peek();

            // we have some checks on detail because the rows of a detail element is not necesarily mandatory
            // and therefore we might want the tabular scheme to repeat it multiple times in case it's nested.
            // when _repeatDetail is false we want to to show the very first detail item in place of the parent detail 
            // (to be easirly understood with Excel) 
            if (!_repeatDetail && currentRow.IsDetail)
            {
                if (!_detailRepeatedOnce)
                {
                    // A non-repeating detail group advances the cursor once and then reports true
                    // exactly once. Every later call returns false until the group is pushed
                    // again.
                    if (currentRow.GroupExpressions.IsEmpty)
                        _cursor.MoveNext();     // group empty check next record
                    else
                        _cursor.MoveNextGroup();    // group expression not empty check for next group
                    _detailRepeatedOnce = true;
                    return true;
                }
                return false;
            }

            // for headers and general groups expression are not necesarily mandatory but if they are not null then we
            // traverse using a group
            if (!currentRow.GroupExpressions.IsEmpty)
                return _cursor.MoveNextGroup();
            return _cursor.MoveNext();
        }

        // helper method for pushing the stack and additional controlling variable (detail repeat)
        void PushGroup(Group memberToProcess)
        {
            if (memberToProcess.GroupExpressions.IsEmpty)
                _detailRepeatedOnce = false;
            _stackGroupMember.Push(memberToProcess);
        }

        // helper method for popping the stack and resetting the controling variables (detail repeat)
        void PopGroup()
        {
            Group group = _stackGroupMember.Pop();
            _pendingMembers.Remove(group);
            _detailRepeatedOnce = false;
        }
    }
}
