using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Designers.Features
{
    /// <summary>
    /// Represents a group in a context menu.
    /// </summary>
    public class MenuGroup : MenuItem
    {
        /// <summary>
        /// Constructs a new instance of <see cref="MenuGroup"/>
        /// </summary>
        /// <param name="groupName">The name of the group.</param>
        public MenuGroup( string groupName ) : this( groupName, groupName )
        {
            this.Items = new List<MenuItem>();
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="MenuGroup"/>
        /// </summary>
        /// <param name="groupName">The name of the group. Cannot be null or empty.</param>
        /// <param name="displayName">The text to display on the UI. Can be null or empty.</param>
        /// <exception cref="ArgumentNullException">groupName</exception>
        public MenuGroup(string groupName, string displayName )
        {
            // An empty name is also rejected with ArgumentNullException. DisplayName has no such
            // check and may stay null or empty.
            if (string.IsNullOrEmpty(groupName))
                throw new ArgumentNullException("groupName");

            this.Name = groupName;
            this.DisplayName = displayName;
            this.Items = new List<MenuItem>( );
        }

        /// <summary>
        /// Adds the specified item to the group and returns the group.
        /// </summary>
        /// <param name="items">The items to add to the group.</param>
        /// <returns>Returns the group</returns>
        public MenuGroup Add(params MenuItem[] items)
        {
            // Items are appended in the given order with no null or duplicate check. Calling Add
            // with no arguments leaves the group unchanged and still returns it for chaining.
            foreach ( var item in items )
            {
                this.Items.Add( item );
            }

            return this;
        }

        /// <summary>
        /// Adds the items from the enumerable collection to the group and returns the group.
        /// </summary>
        /// <typeparam name="T">The object that dervies from <see cref="MenuItem"/>.</typeparam>
        /// <param name="enumerable">The collection of menu items to add.</param>
        /// <returns>Returns the group.</returns>
        public MenuGroup Add<T>( IEnumerable<T> enumerable ) where T : MenuItem
        {
            // A null enumerable throws when enumerated, and an empty one adds nothing.
            foreach ( var item in enumerable )
            {
                this.Items.Add( item );
            }

            return this;
        }

        /// <summary>
        /// Gets the items in the group.
        /// </summary>
        public IList<MenuItem> Items { get; private set; }

        /// <summary>
        /// Gets or sets whether the group will be flattened.
        /// </summary>
        public bool FlatGroup { get; set; }

        /// <summary>
        /// Gets or sets whether the group is highlighted.
        /// </summary>
        public bool IsHighlighted { get; set; }
    }
}
