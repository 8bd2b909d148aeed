using System;

namespace Infragistics.Models.PropertyEditor.PropertyAttributes
{
    /// <summary>
    /// Attribute used to set the position a property will take on the <see cref="PropertyEditor" />.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PositionAttribute : Attribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PositionAttribute()
            : this(new GridPosition(), false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PositionAttribute" /> class.
        /// </summary>
        /// <param name="position">The position.</param>
        public PositionAttribute(GridPosition position)
            : this(position, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PositionAttribute" /> class.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="hasCustomContainer">Set this to true if you will defined the container in which to show in the resource editor</param>
        public PositionAttribute(GridPosition position, bool hasCustomContainer)
        {
            // The parameterless form uses a default GridPosition with no custom container.
            Position = position;
            // When true, the editor is not placed automatically. The caller must find a container
            // using the position.
            HasCustomContainer = hasCustomContainer;
        }

        #region Position

        /// <summary>
        /// Gets the position.
        /// </summary>
        public GridPosition Position { get; private set; }

        #endregion

        #region HasCustomContainer

        /// <summary>
        /// Gets the has custom container.
        /// </summary>
        public bool HasCustomContainer { get; private set; }

        #endregion
    }
}
