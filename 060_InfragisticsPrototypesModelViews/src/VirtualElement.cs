namespace Infragistics.Prototypes.Model.Views {
	using Infragistics.Models.Data;
	
	public static class VirtualElement {
		
		/// <summary>
		/// Gets the non virtualized object, if the virtual one was not created no object will be available.
		/// </summary>
		public static T GetVirtual<T>(T element) where T : DataObject
		{
			// Returns null when the target is missing or is not a T. Elements that are not
			// virtualized are returned as they are.
			if (element is IVirtualized)
			{
				return ((IVirtualized)element).Target as T;
			}

			return element;
		}

		public static T Get<T>(T element) where T : DataObject
		{
			if (element is IVirtualElement)
			{
				return ((IVirtualElement)element).Get() as T;
			}
			else
			{
				return element;
			}
		}

		public static T GetOrCreate<T>(T element) where T : DataObject
		{
			bool created;
			return GetOrCreate<T>(element, out created);
		}

		/// <summary>
		/// created is always false for elements that are not virtual.
		/// </summary>
		public static T GetOrCreate<T>(T element, out bool created) where T : DataObject
		{
			if (element is IVirtualElement)
			{
				return ((IVirtualElement)element).GetOrCreate(out created) as T;
			}
			else
			{
				created = false;
				return element;
			}
		}
	}
}
