using System.Linq;
using System.ComponentModel;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Model.Views
{
	/// <summary>
	/// Definition for settings used by the StyleConverter service.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class StyleConverterSettings
	{

		/// <summary>
		/// Helper method for adding to the PackPrefixes collection.
		/// </summary>
		/// <param name="settings">The settings passed to the services.</param>
		/// <param name="pNamespace">The pack namespace, used to uniquely identify different things in the pack file.</param>
		/// <param name="prefix">Value to be used as prefix.</param>
		public static void AddPackPrefix(DataObject settings, string pNamespace, string prefix)
		{
			DataCollection<PackStylePrefix> col = (DataCollection<PackStylePrefix>)PackPrefixesExtensionProperty.GetValue(settings);
			col.Add(new PackStylePrefix { Namespace = pNamespace, StylePrefix = prefix });
		}

		/// <summary>
		/// Helper method for getting the prefix for specific namespace from 
		/// settings instance.
		/// </summary>
		/// <param name="settings">The settings passed to the services.</param>
		/// <param name="pNamespace">The pack namespace, used to uniquely identify different things in the pack file.</param>
		/// <returns>The prefix for the namespace.</returns>
		public static string GetPackPrefix(DataObject settings, string pNamespace)
		{
			DataCollection<PackStylePrefix> col = (DataCollection<PackStylePrefix>)PackPrefixesExtensionProperty.GetValue(settings);
			PackStylePrefix stylePrefix = col.FirstOrDefault((p) => p.Namespace == pNamespace);
			if (stylePrefix == null)
			{
				return null;
			}
			else
			{
				return stylePrefix.StylePrefix;
			}
		}

		/// <summary>
		/// Helper method for adding to the PackSecondaryPrefixes collection.
		/// </summary>
		/// <param name="settings">The settings passed to the services.</param>
		/// <param name="pNamespace">The pack namespace, used to uniquely identify different things in the pack file.</param>
		/// <param name="prefix">Value to be used as prefix.</param>
		public static void AddPackSecondaryPrefix(DataObject settings, string pNamespace, string prefix)
		{
			DataCollection<PackStylePrefix> col = (DataCollection<PackStylePrefix>)PackSecondaryPrefixesExtensionProperty.GetValue(settings);
			col.Add(new PackStylePrefix { Namespace = pNamespace, StylePrefix = prefix });
		}

		/// <summary>
		/// Helper method for getting the prefix for specific namespace from 
		/// settings instance.
		/// </summary>
		/// <param name="settings">The settings passed to the services.</param>
		/// <param name="pNamespace">The pack namespace, used to uniquely identify different things in the pack file.</param>
		/// <returns>The prefix for the namespace.</returns>
		public static string GetPackSecondaryPrefix(DataObject settings, string pNamespace)
		{
			DataCollection<PackStylePrefix> col = (DataCollection<PackStylePrefix>)PackSecondaryPrefixesExtensionProperty.GetValue(settings);
			PackStylePrefix stylePrefix = col.FirstOrDefault((p) => p.Namespace == pNamespace);
			if (stylePrefix == null)
			{
				return null;
			}
			else
			{
				return stylePrefix.StylePrefix;
			}
		}

		#region Extension propertes getter/setter helper methods

		/// <summary>
		/// Helper value getter for IsDesignMode.
		/// </summary>
		/// <param name="obj">The DataObject on which to get the value of the IsDesignMode property.</param>
		/// <returns>The value of IsDesignMode.</returns>
		public static bool GetIsDesignMode(DataObject obj)
		{
			return (bool)IsDesignModeExtensionProperty.GetValue(obj);
		}

		/// <summary>
		/// Helper value setter for IsDesignMode.
		/// </summary>
		/// <param name="obj">The DataObject on which to set the value of the IsDesignMode property.</param>
		/// <param name="value">The bool value to set as the value of the property.</param>
		public static void SetIsDesignMode(DataObject obj, bool value)
		{
			IsDesignModeExtensionProperty.SetValue(obj, value);
		}

		/// <summary>
		/// Helper value getter for DefaultStylePrefix.
		/// </summary>
		/// <param name="obj">The DataObject on which to get the value of the DefaultStylePrefix property.</param>
		/// <returns>The value of DefaultStylePrefix.</returns>
		public static string GetDefaultStylePrefix(DataObject obj)
		{
			return (string)DefaultStylePrefixExtensionProperty.GetValue(obj);
		}

		/// <summary>
		/// Helper value setter for DefaultStylePrefix.
		/// </summary>
		/// <param name="obj">The DataObject on which to set the value of the DefaultStylePrefix property.</param>
		/// <param name="value">The string value to set as the value of the property.</param>
		public static void SetDefaultStylePrefix(DataObject obj, string value)
		{
			DefaultStylePrefixExtensionProperty.SetValue(obj, value);
		}

		/// <summary>
		/// Helper value getter for SecondaryDefaultStylePrefix.
		/// </summary>
		/// <param name="obj">The DataObject on which to get the value of the SecondaryDefaultStylePrefix property.</param>
		/// <returns>The value of SecondaryDefaultStylePrefix.</returns>
		public static string GetSecondaryDefaultStylePrefix(DataObject obj)
		{
			return (string)SecondaryDefaultStylePrefixExtensionProperty.GetValue(obj);
		}

		/// <summary>
		/// Helper value setter for SecondaryDefaultStylePrefix.
		/// </summary>
		/// <param name="obj">The DataObject on which to set the value of the SecondaryDefaultStylePrefix property.</param>
		/// <param name="value">The string value to set as the value of the property.</param>
		public static void SetSecondaryDefaultStylePrefix(DataObject obj, string value)
		{
			SecondaryDefaultStylePrefixExtensionProperty.SetValue(obj, value);
		}

		/// <summary>
		/// Helper value getter for PackPrefixes.
		/// </summary>
		/// <param name="obj">The DataObject on which to get the value of the PackPrefixes property.</param>
		/// <returns>The value of PackPrefixes.</returns>
		public static DataCollection<PackStylePrefix> GetPackPrefixes(DataObject obj)
		{
			return GetPackPrefixes(obj, false);
		}

		/// <summary>
		/// Helper value getter for PackPrefixes.
		/// </summary>
		/// <param name="obj">The DataObject on which to get the value of the PackPrefixes property.</param>
		/// <param name="createCollectionIfNotDefined">True if we should create a default instance of the collection if it wasn't defined.</param>
		/// <returns>The value of PackPrefixes.</returns>
		public static DataCollection<PackStylePrefix> GetPackPrefixes(DataObject obj, bool createCollectionIfNotDefined)
		{
			return (DataCollection<PackStylePrefix>)PackPrefixesExtensionProperty.GetValue(obj, createCollectionIfNotDefined);
		}

		/// <summary>
		/// Helper value getter for PackSecondaryPrefixes.
		/// </summary>
		/// <param name="obj">The DataObject on which to get the value of the PackSecondaryPrefixes property.</param>
		/// <returns>The value of PackSecondaryPrefixes.</returns>
		public static DataCollection<PackStylePrefix> GetPackSecondaryPrefixes(DataObject obj)
		{
			return GetPackSecondaryPrefixes(obj, false);
		}

		/// <summary>
		/// Helper value getter for PackSecondaryPrefixes.
		/// </summary>
		/// <param name="obj">The DataObject on which to get the value of the PackSecondaryPrefixes property.</param>
		/// <param name="createCollectionIfNotDefined">True if we should create a default instance of the collection if it wasn't defined.</param>
		/// <returns>The value of PackSecondaryPrefixes.</returns>
		public static DataCollection<PackStylePrefix> GetPackSecondaryPrefixes(DataObject obj, bool createCollectionIfNotDefined)
		{
			return (DataCollection<PackStylePrefix>)PackSecondaryPrefixesExtensionProperty.GetValue(obj, createCollectionIfNotDefined);
		}

		#endregion // Extension properties getter/setter helper methods

		#region DataType Definition
		/// <summary>
		/// DataType definition for Infragistics.Prototypes.Model.Views.StyleConverterSettings class.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views", 
			"StyleConverterSettings", 
			DataTypeKind.Class, 
			typeof(StyleConverterSettings), 
			typeof(Infragistics.Models.Data.DataObject), 
			null, 
			DataObjectImpl.ThrowCreateInstanceNotSupported, 
			LoadTypeMembers,
			null);

		/// <summary>
		/// DataProperty for IsDesignMode.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty IsDesignModeExtensionProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, 
			"IsDesignMode", 
			typeof(bool), 
			false, 
			DataPropertyFlags.IsExtension);

		/// <summary>
		/// DataProperty for DefaultStylePrefix.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty DefaultStylePrefixExtensionProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, 
			"DefaultStylePrefix", 
			typeof(string), 
			string.Empty, 
			DataPropertyFlags.IsExtension);

		/// <summary>
		/// DataProperty for SecondaryDefaultStylePrefix.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty SecondaryDefaultStylePrefixExtensionProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, 
			"SecondaryDefaultStylePrefix", 
			typeof(string), 
			string.Empty, 
			DataPropertyFlags.IsExtension);

		/// <summary>
		/// DataProperty for PackPrefixes.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty PackPrefixesExtensionProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, 
			"PackPrefixes", 
			typeof(DataCollection<PackStylePrefix>), 
			null, 
			DataPropertyFlags.IsExtension);

		/// <summary>
		/// DataProperty for PackSecondaryPrefixes.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty PackSecondaryPrefixesExtensionProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, 
			"PackSecondaryPrefixes", 
			typeof(DataCollection<PackStylePrefix>), 
			null, 
			DataPropertyFlags.IsExtension);

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 5;
			collection.Add(IsDesignModeExtensionProperty);
			collection.Add(DefaultStylePrefixExtensionProperty);
			collection.Add(SecondaryDefaultStylePrefixExtensionProperty);
			collection.Add(PackPrefixesExtensionProperty);
			collection.Add(PackSecondaryPrefixesExtensionProperty);
		}
		#endregion // DataType Definition
	}
}
