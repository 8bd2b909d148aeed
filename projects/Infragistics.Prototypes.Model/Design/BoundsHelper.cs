using System;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Design
{
	/// <summary>
	/// A helper class with bounds utilities.
	/// </summary>
	public static class BoundsHelper
	{
		/// <summary>
		/// Gets the specified <see cref="DataObject"/>'s <see cref="Bounds"/>.
		/// </summary>
		/// <param name="obj">The object for which to get <see cref="Bounds"/>.</param>
		/// <returns>The <see cref="Bounds"/> associated with the specified object.</returns>
		/// <exception cref="ArgumentException">The specified object doesn't have <see cref="Bounds"/>.</exception>
		public static Bounds GetBounds(this DataObject obj)
		{
			// Throws when obj does not implement ICustomBounds.
			return GetBounds(obj, true);
		}

		/// <summary>
		/// Gets the specified <see cref="DataObject"/>'s <see cref="Bounds"/>.
		/// </summary>
		/// <param name="obj">The object for which to get <see cref="Bounds"/>.</param>
		/// <param name="throwIfNotSupported"><c>True</c> to throw an exception when an object has no bounds; otherwise <c>false</c> and simply returns null.</param>
		/// <returns>The <see cref="Bounds"/> associated with the specified object.</returns>
		/// <exception cref="ArgumentException">The specified object doesn't have <see cref="Bounds"/> and <paramref name="throwIfNotSupported"/> is true.</exception>
		public static Bounds GetBounds(this DataObject obj, bool throwIfNotSupported)
		{
			DataContract.NotNull(obj, "obj");

			// Bounds come only from the object implementing ICustomBounds; the DataObject itself
			// holds no bounds here.
			ICustomBounds cb = obj as ICustomBounds;
			if (cb != null)
				return cb.GetBounds();

			if (throwIfNotSupported)
				throw new ArgumentException(EX.BoundsNotSupportedOnObjectOfType(obj.GetDataType().Name));
			// null is returned only when throwIfNotSupported is false.
			return null;
		}

		/// <summary>
		/// Gets the specified <see cref="DataObject"/>'s content <see cref="Bounds"/>.
		/// </summary>
		/// <param name="obj">The object for which to get <see cref="Bounds"/>.</param>
		/// <returns>The <see cref="Bounds"/> associated with the specified object's content.</returns>
		/// <exception cref="ArgumentException">The specified object doesn't have <see cref="Bounds"/>.</exception>
		public static Bounds GetContentBounds(DataObject obj)
		{
			// There is no null check before calling GetBounds, which rejects null; containers can
			// report content bounds that differ from their outer bounds.
			IContainerCustomBounds cb = obj as IContainerCustomBounds;
			if (cb != null)
				return cb.GetContentBounds();

			return GetBounds(obj);
		}

		/// <summary>
		/// Sets the specified <see cref="DataObject"/>'s <see cref="Bounds"/>.
		/// </summary>
		/// <param name="obj">The object for which to set <see cref="Bounds"/>.</param>
		/// <param name="bounds">The <see cref="Bounds"/> with which to initialize the object.</param>
		/// <exception cref="ArgumentException">The specified object doesn't have <see cref="Bounds"/>.</exception>
		public static void SetBounds(this DataObject obj, Bounds bounds)
		{
			DataContract.NotNull(obj, "obj");

			ICustomBounds cb = obj as ICustomBounds;
			if (cb != null)
			{
				cb.SetBounds(bounds);
				return;
			}
			// The message names the object's data type to help track down which model element
			// lacks bounds.
			throw new ArgumentException(EX.BoundsNotSupportedOnObjectOfType(obj.GetDataType().Name));
		}

		/// <summary>
		/// Makes the specified <see cref="DataObject"/>'s height automatic (sized to its content) or fixed, keeping the rest of its <see cref="Bounds"/>.
		/// </summary>
		public static void SetAutoHeight(this DataObject obj, bool autoHeight)
		{
			var bounds = GetBounds(obj);
			SetBounds(obj, bounds.ResizeTo(bounds.Width, bounds.Height, bounds.AutoWidth, autoHeight));
		}

		/// <summary>
		/// Moves the specified <see cref="DataObject"/>'s <see cref="Bounds"/>.
		/// </summary>
		/// <param name="obj">The object for which to move <see cref="Bounds"/>.</param>
		/// <param name="dx">The amount to move the object's <see cref="Bounds"/> horizontally.</param>
		/// <param name="dy">The amount to move the object's <see cref="Bounds"/> vertically.</param>
		/// <exception cref="ArgumentException">The specified object doesn't have <see cref="Bounds"/>.</exception>
		public static void Move(DataObject obj, int dx, int dy)
		{
			DataContract.NotNull(obj, "obj");

			// Read-modify-write: the object's bounds are replaced with a moved copy, so any
			// ICustomBounds.SetBounds side effects run here as well.
			SetBounds(obj, GetBounds(obj).Move(dx, dy));
		}
	}
}
