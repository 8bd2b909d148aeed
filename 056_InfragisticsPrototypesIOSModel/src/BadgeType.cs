using System.CodeDom.Compiler;
using Infragistics.Models;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Text;
using Infragistics.Prototypes.Model.Text;
namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// Badge type enumeration for IOS.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public enum BadgeType
	{
		/// <summary>
		/// Represents the BigNumber member of the BadgeType enumeration.
		/// </summary>
		BigNumber = 0,
		/// <summary>
		/// Represents the BigExclamationMark member of the BadgeType enumeration.
		/// </summary>
		BigExclamationMark = 1,
		/// <summary>
		/// Represents the SmallNumber member of the BadgeType enumeration.
		/// </summary>
		SmallNumber = 2,
		/// <summary>
		/// Represents the SmallExclamationMark member of the BadgeType enumeration.
		/// </summary>
		SmallExclamationMark = 3,
		/// <summary>
		/// Represents the TableView member of the BadgeType enumeration.
		/// </summary>
		TableView = 4,
	}
	/// <summary>
	/// Provides access to <see cref="DataType"/> instances describing <see cref="BadgeType"/>.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class BadgeTypeDataType
	{
		/// <summary>
		/// The <see cref="DataEnumType"/> describing <see cref="BadgeType"/>.
		/// </summary>
		public static readonly DataEnumType Instance;
		static BadgeTypeDataType()
		{
			Instance = new DataEnumType("Infragistics.Prototypes.IOS.Model", "BadgeType", typeof(BadgeType),
				(DataType t) => BadgeType.BigNumber,
				false);
			Instance.Values.Capacity = 5;
			Instance.Values.Add(new DataEnumValue("BigNumber", 0));
			Instance.Values.Add(new DataEnumValue("BigExclamationMark", 1));
			Instance.Values.Add(new DataEnumValue("SmallNumber", 2));
			Instance.Values.Add(new DataEnumValue("SmallExclamationMark", 3));
			Instance.Values.Add(new DataEnumValue("TableView", 4));
		}
	}
}
