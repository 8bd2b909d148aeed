/*
 * Pairs a getter and a setter delegate for an owner type with a name and a display name. Equality
 * is by value over all four members, so separately built proxies with equal delegates and names
 * compare equal.
 */
using System;

namespace Infragistics
{
	internal class GetSetProxy<TOwner, TProperty> : 
		IEquatable<GetSetProxy<TOwner, TProperty>>
	{
		public readonly Func<TOwner, TProperty> Getter;
		public readonly Action<TOwner, TProperty> Setter;

		internal readonly string Name;
		internal readonly string DisplayName;

		public GetSetProxy(Func<TOwner, TProperty> getter, Action<TOwner, TProperty> setter,
			string name, string displayName)
		{
			this.Getter = getter;
			this.Setter = setter;
			this.Name = name;
			this.DisplayName = displayName;
		}

		#region IEquatable<GetSetProxy> Members

		public override bool Equals(object obj)
		{
			// Null or any other type becomes null through the as cast, which yields false.
			return this.Equals(obj as GetSetProxy<TOwner, TProperty>);
		}

		public bool Equals(GetSetProxy<TOwner, TProperty> other)
		{
			return other != null && other.Getter == this.Getter && other.Setter == this.Setter
				&& other.Name == this.Name && other.DisplayName == this.DisplayName;
		}

		/// <summary>
		/// XORs the hashes of the non-null members, with a null member adding nothing. Equal
		/// proxies have equal members and therefore equal hashes.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 0;

			if (this.Getter != null)
				hash ^= this.Getter.GetHashCode();

			if (this.Setter != null)
				hash ^= this.Setter.GetHashCode();

			if (this.Name != null)
				hash ^= this.Name.GetHashCode();

			if (this.DisplayName != null)
				hash ^= this.DisplayName.GetHashCode();

			return hash;
		}

		#endregion
	}
}
