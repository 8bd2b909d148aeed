/*
 * Attribute that gives a property a grid position and a custom-container flag. The shorter
 * constructors pass a new GridPosition and false to the full one.
 */
using System;

namespace Infragistics.Models.PropertyEditor.PropertyAttributes
{
    // <summary>
    // Position in grid attribute.
    // </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PositionAttribute : Attribute
    {
        public PositionAttribute()
            : this(new GridPosition(), false)
        {
        }

        public PositionAttribute(GridPosition position)
            : this(position, false)
        {
        }

        public PositionAttribute(GridPosition position, Boolean hasCustomContainer)
        {
            this.Position = position;
            this.HasCustomContainer = hasCustomContainer;
        }

        /// <summary>
        /// Both setters are private, so the values are fixed once the attribute is constructed.
        /// </summary>
        public GridPosition Position { get; private set; }

        public Boolean HasCustomContainer { get; private set; }
    }
}
