namespace Infragistics.Prototypes.Model.Files
{
	/// <summary>
	/// Utility class that defines the different file types in a project.
	/// </summary>
	public struct FileType
	{
		#region Properties

		/// <summary>
		/// Gets the full extension, e.g. '.d' or '.f'
		/// </summary>
		public string Extension { get { return this._extension; } }

		#endregion 

		#region Constructor

		/// <summary>
		/// Private so that only the static instances below exist as file types.
		/// </summary>
		private FileType(string extension)
		{
			this._extension = extension;
		}
		#endregion // Constructor
		
		#region Static

		/// <summary>
		/// Represents a file that defines an object data model.
		/// </summary>
		public static readonly FileType View = new FileType(".d");

		/// <summary>
		/// Represents a file that defines a custom control.
		/// </summary>
		public static readonly FileType CustomControl = new FileType(".cc");

		/// <summary>
		/// Represents a file that defines a flow. 
		/// </summary>
		public static readonly FileType Flow = new FileType(".f");
		
		/// <summary>
		/// Represents a file that defines shared references to content.
		/// </summary>
		public static readonly FileType Share = new FileType(".s");

		/// <summary>
		/// Represents a file that defines a doc template file.
		/// </summary>
		public static readonly FileType SharedDesign = new FileType(".x");
		#endregion // Static

		#region Operators
		/// <summary>
		/// Determines whether two file types are the same.
		/// </summary>
		/// <param name="value1">First value.</param>
		/// <param name="value2">Second value.</param>
		/// <returns>True if same.</returns>
		public static bool operator ==(FileType value1, FileType value2)
		{
			// Two types are equal when their extensions match by ordinal string comparison. The
			// default struct has a null extension and equals only another default.
			return value1._extension == value2._extension;
		}
		/// <summary>
		/// Determines whether two file types are different.
		/// </summary>
		/// <param name="value1">First value.</param>
		/// <param name="value2">Second value.</param>
		/// <returns>True if different.</returns>
		public static bool operator !=(FileType value1, FileType value2)
		{
			return !(value1 == value2);
		}
		#endregion // Operators

		#region Overrides
		/// <summary>
		/// Determines whether this instance is equal to another object.
		/// </summary>
		/// <param name="obj">The object to test.</param>
		/// <returns>True if the instances are equal</returns>
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			// The type check comes first, so a boxed value of another type gives false rather than
			// a cast exception.
			return obj is FileType && (FileType)obj == this;
		}
		#endregion // Overrides

		#region GetHashCode
		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		/// <returns>The hashcode for this instance.</returns>
		public override int GetHashCode()
		{
			int result = 0;

            // A default instance has a null extension and hashes to 0. This keeps the hash
            // consistent with the null-equals-null rule in the operator.
            if (this._extension != null)
                result = result + this._extension.GetHashCode();

			return result;
		}
		#endregion // GetHashCode

		#region Member variables

		private readonly string _extension;

		#endregion // Member variables
	}
}
