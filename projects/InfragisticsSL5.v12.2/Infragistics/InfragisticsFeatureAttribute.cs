using System;
using System.Diagnostics;
using System.ComponentModel;

namespace Infragistics
{
	/// <summary>
	/// Indicates where, in what area(s), a piece of code is associated with an Infragistics feature.  
	/// This can be used to help determine connections between code, features, and message information.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate, Inherited = false)]
	[Conditional("DEBUG")]
	public class InfragisticsFeatureAttribute : Attribute
	{
		#region Member Variables
		
		/// <summary>
		/// Conditional("DEBUG") on the class means the compiler keeps usages of this attribute in
		/// metadata only when DEBUG is defined. Release builds carry none of these fields' values.
		/// </summary>
		private bool exclude;
		/// <summary>
		/// Null until set through a named argument; the constructor takes no arguments.
		/// </summary>
		private string featureName;
		/// <summary>
		/// Null until set; independent of featureName.
		/// </summary>
		private string subfeatureName;
		/// <summary>
		/// Null until set; kept as free text with no format check.
		/// </summary>
		private string version;

		#endregion Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new InfragisticsFeatureAttribute object
		/// </summary>
		public InfragisticsFeatureAttribute()
		{
		}
		#endregion Constructor

		#region Methods (Public)

		/// <summary>
		/// Indicates if the code should be excluded from Code Coverage evaluation
		/// </summary>
		public bool Exclude
		{
			// Defaults to false when the named argument is omitted.
			get
			{
				// Returns the stored flag unchanged.
				return this.exclude;
			}
			// Only reachable from named-argument syntax in attribute usages, or from code holding
			// an instance.
			set
			{
				// The value is stored with no validation.
				this.exclude = value;
			}
		}

		/// <summary>
		/// Indicates the name of the feature that the code is part of.
		/// </summary>
		public string FeatureName
		{
			// Returns null if never assigned.
			get
			{
				// Returns the stored name unchanged.
				return this.featureName;
			}
			// Set through a named argument in the attribute usage.
			set
			{
				// Stored without trimming or checks; empty and null are both accepted.
				this.featureName = value;
			}
		}

		/// <summary>
		/// Indicates the name of the subfeature that the code is part of.
		/// </summary>
		public string SubFeatureName
		{
			// Returns null if never assigned.
			get
			{
				// Returns the stored sub-feature name unchanged.
				return this.subfeatureName;
			}
			// Set through a named argument in the attribute usage.
			set
			{
				// Stored without checks.
				this.subfeatureName = value;
			}
		}

		/// <summary>
		/// Indicates the version of the feature that the code is part of.
		/// </summary>
		public string Version
		{
			// Returns null if never assigned.
			get
			{
				// Returns the stored version string unchanged.
				return this.version;
			}
			// Set through a named argument in the attribute usage.
			set
			{
				// The string is stored verbatim and never parsed.
				this.version = value;
			}
		}

		#endregion Methods (Public)
	}
}
