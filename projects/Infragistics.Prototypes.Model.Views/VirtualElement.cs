using Infragistics;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views
{
	/// <summary>
	/// Methods for accessing virtualized elements
	/// </summary>
	public static class VirtualElement
	{
		/// <summary>
		/// Access the target of a virutalized element if it exists.
		/// If the element does not have a target, or if it is not virtualized, 
		/// then the the element itself is returned.
		/// This method will not cause a backing element to be created if the target 
		/// does not already exist.
		/// </summary>
		/// <typeparam name="T">The type of the element.</typeparam>
		/// <param name="element">An element to examine for virtualization.</param>
		/// <returns></returns>
		public static T GetVirtual<T>(T element) 
			where T : DataObject
		{
			// This returns null, not the element, when the element is virtualized but has no
			// target or a target of another type.
			var virtualizedElement = element as Infragistics.Models.Data.IVirtualized;
			return virtualizedElement != null
				? virtualizedElement.Target as T
				: element;
		}

		/// <summary>
		/// Get the virtual element if it exists, otherwise the element itself.
		/// </summary>
		public static T Get<T>(T element)
			where T : DataObject
		{
			// Get behaves like GetVirtual but uses IVirtualElement, and it also yields null when
			// the result is not a T.
			var virtualElement = element as IVirtualElement;
			return virtualElement != null
				? virtualElement.Get() as T
				: element;
		}

		/// <summary>
		/// Access or create the target of a virtualized element.
		/// If the target does not exist then it is created and attached to the element.
		/// </summary>
		/// <typeparam name="T">The type of the element.</typeparam>
		/// <param name="element">An element to examine for virtualization.</param>
		/// <returns></returns>
		public static T GetOrCreate<T>(T element)
			where T : DataObject
		{
			bool created;
			return GetOrCreate(element, out created);
		}

		/// <summary>
		/// Access or create the target of a virtualized element.
		/// If the target does not exist then it is created and attached to the element.
		/// </summary>
		/// <typeparam name="T">The type of the element.</typeparam>
		/// <param name="element">An element to examine for virtualization.</param>
		/// <param name="created">True if the target was newly created, otherwise false.</param>
		/// <returns></returns>
		public static T GetOrCreate<T>(T element, out bool created)
			where T : DataObject
		{
			// Non-virtual elements are returned unchanged and created is reported false.
			var virtualElement = element as IVirtualElement;
			if (virtualElement != null)
				return virtualElement.GetOrCreate(out created) as T;
			
			created = false;
			return element;
		}
	}
}
