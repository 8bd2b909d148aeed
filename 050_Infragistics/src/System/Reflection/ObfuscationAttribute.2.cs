using System;

namespace System.Reflection {
    /// <summary>
    /// Marks an assembly, type or member as being excluded from or included in obfuscation.
    /// </summary>
    class ObfuscationAttribute : Attribute {

    	///<summary>
    	///Gets or sets a value indicating whether the annotated class should be obfuscated.
    	///</summary>
    	///<returns>
    	///true to have the class excluded from obfuscation; otherwise false.
    	///</returns>
    	///<remarks>
    	///Use this property to specify that an assembly, type, or member should be excluded from obfuscation.
    	///</remarks>
    	public Boolean Exclude { get; set; }

    	/// <summary>
    	/// Gets or sets a value indicating whether the members of the annotated class should be obfuscated.
    	/// </summary>
    	/// <returns>
    	/// true to have the members excluded from obfuscation; otherwise false.
    	/// </returns>
    	/// <remarks>
    	/// Use this property to specify that all the members defined for a particular type should be excluded from obfuscation. 
    	/// </remarks>
    	public Boolean ApplyToMembers { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObfuscationAttribute"/> class.
        /// </summary>
        public ObfuscationAttribute() { }
    }
}
