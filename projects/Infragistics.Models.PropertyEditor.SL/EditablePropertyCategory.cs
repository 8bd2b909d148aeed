using System;

namespace Infragistics.Models.PropertyEditor
{
	/// <summary>
	/// Used to describe the category of an <see cref="IEditableProperty"/>.
	/// </summary>
	public class EditablePropertyCategory
	{
		#region Members

		/// <summary>
		/// Uses to specify default category index. 
		/// It will be sorted by the built-in editor according the its own rules.
		/// </summary>
		public const int DefaultIndex = Int32.MinValue;

		/// <summary>
		/// Uses to specify that the category should be placed at the end of the list.
		/// </summary>
		public const int LastIndex = Int32.MaxValue - 1;

		#endregion // Members

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="EditablePropertyCategory"/> class.
		/// </summary>
		public EditablePropertyCategory( )
		{
			// Name starts empty, not null. Tips and StyleKey stay null until assigned.
			Name = string.Empty;
			// DefaultIndex (Int32.MinValue) leaves placement to the built-in editor. Assign a real
			// index, or LastIndex, to control the order.
			Index = DefaultIndex;
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// Gets or sets the category name.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the category sorting index.
		/// </summary>
		/// <remarks>
		/// See also: <see cref="DefaultIndex"/>, <see cref="LastIndex"/>.
		/// </remarks>
		public int Index { get; set; }

		/// <summary>
		/// Gets or sets the category tips.
		/// </summary>
		public string Tips { get; set; }

		/// <summary>
		/// Gets or sets the key that determines the control or template which visualizes the category header object.
		/// </summary>
		/// <example>
		/// <code>
		/// var category = new EditablePropertyCategory( );
		/// category.StyleKey = "AnotherCategoryHeaderKey";
		/// </code>
		/// </example>
		public string StyleKey { get; set; }

		#endregion // Properties
	}
}
