/*
 * Holds a category's name and integer index; a new category starts with an empty name and
 * DefaultIndex.
 */
using System;

namespace Infragistics.Models.PropertyEditor
{
    public class EditablePropertyCategory
    {
 	    /// <summary>
 	    /// DefaultIndex and LastIndex are the lowest and highest Int32 values, so every other index
 	    /// lies between them.
 	    /// </summary>
 	    public const Int32 DefaultIndex = Int32.MinValue;
        public const Int32 LastIndex = Int32.MaxValue;

        public EditablePropertyCategory()
        {
            Name = string.Empty;
            Index = EditablePropertyCategory.DefaultIndex;
        }

        public string Name { get; set; }

        public Int32 Index { get; set; }
    }
}
