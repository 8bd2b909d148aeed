using System;
using System.CodeDom.Compiler;
using System.Windows;
using Infragistics.Prototypes.Model;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Views;
namespace Infragistics.Prototypes.Model.Views.Controls
{
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class FontStyleDataType
	{
		#region DataEnumTypeInstance

		public static readonly DataEnumType Instance;

		#endregion //DataEnumTypeInstance

		#region ScriptFunctions

		private static Func<DataType, Object> scriptFunction;

		#endregion //ScriptFunctions

		static FontStyleDataType()
		{
			#region DataTypeInitialization

			Instance = new DataEnumType("Infragistics.Prototypes.Model.Views.Controls", "FontStyle", typeof(FontStyle), new Func<DataType, Object>((DataType t) =>
			{
				return FontStyle.None;
			}), true);
			Instance.Values.Capacity = 4;
			Instance.Values.Add(new DataEnumValue("Normal", (int)FontStyle.Normal));
			Instance.Values.Add(new DataEnumValue("Italic", (int)FontStyle.Italic));
			Instance.Values.Add(new DataEnumValue("Underline", (int)FontStyle.Underline));
			Instance.Values.Add(new DataEnumValue("Bold", (int)FontStyle.Bold));
			Instance.Values.Add(new DataEnumValue("Strike", (int)FontStyle.Strike));

			#endregion //DataTypeInitialization
		}
	}
}
