using System;

namespace Infragistics.Models.Data.Bindings.Evaluation
{
	internal struct DataDependency
	{
		public static DataDependency Empty = new DataDependency(null, null);

		public string MemberName;
		public object Source;

		public DataDependency(string memberName, object source)
		{
			MemberName = memberName;
			Source = source;
		}

		public static bool HasDependencies(DataDependencyList dependencies)
		{
			return dependencies != null && dependencies.Count > 0;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.</returns>
		public override string ToString()
		{
			// Any dependency without a Source prints "Empty", even when MemberName is set.
			return Source != null ? MemberName + ", " + Source : "Empty";
		}

		/// <summary>
		/// Being a struct, this resets only the value it is called on, such as an array element
		/// accessed in place.
		/// </summary>
		public void Clear()
		{
			MemberName = null;
			Source = null;
		}
	}
}
