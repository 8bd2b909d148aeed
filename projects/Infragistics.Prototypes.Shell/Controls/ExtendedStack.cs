/*
 * Works as an observable stack: Push and Pop work at index 0, so the newest item is first and
 * bindings see each change. A separate CurrentIndex picks the item CurrentItem returns and raises
 * CurrentIndexChanged on every assignment.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Infragistics.Prototypes.Shell.Controls
{
    public class ExtendedStack<T> : ObservableCollection<T>
    {
        #region members
        
        /// <summary>
        /// Tracks the current index we are viewing in the stack
        /// </summary>
        int _currentIndex = 0;

        #endregion

        public ExtendedStack()
        {
            _currentIndex = 0;
        }

        #region properties
        
        public int CurrentIndex
        {
            get
            {
                return _currentIndex;
            }
            set
            {
                this._currentIndex = value;
                // Values at or past the end wrap to 0; for example, with 3 items, setting 3 gives
                // 0. The event fires even when the value is unchanged.
                if (_currentIndex >= this.Count)
                {
                    _currentIndex = 0;
                }

                if (CurrentIndexChanged != null)
                {
                    CurrentIndexChanged(this, new EventArgs());
                }
            }
        }

        public T CurrentItem
        {
            get
            {
                // The stack must not be empty, because this indexes the collection directly.
                return this[CurrentIndex];
            }
        }

        public event EventHandler<EventArgs> CurrentIndexChanged;
       
        #endregion

        #region methods

        public void Push(T item)
        {
            this.Insert(0, item);
        }

        public T Pop()
        {
            if (this.Count > 0)
            {
                T item = this[0];
                this.Remove(item);
                return item;
            }
            // An empty stack returns default(T) instead of throwing.
            return default(T);
        }
        #endregion

    }
}
