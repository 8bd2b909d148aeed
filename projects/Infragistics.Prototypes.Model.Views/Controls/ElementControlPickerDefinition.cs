using System.Windows;
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Pairs a display Description with a resource Name used for lookups.
	/// </summary>
	public class ElementControlPickerDefinition
	{
		public string Description { get; set; }
		public string Name { get; set; }
		public virtual Dictionary<DataProperty, object> ValueAssignments { get; set; }

		#region ResourceData
		/// <summary>
		/// Gets/Sets the logical Silverlight resource to use for the Data shown in the
		/// picker control (defaults to "Name" + "Data").
		/// </summary>
		public object ResourceData
		{
			// A null _resourceData makes the key Name + "Data", so Name "PieChartMockControl"
			// looks up "PieChartMockControlData"; otherwise the stored value itself is the key.
			get
			{
				if (_resourceData == null)
				{
					return Application.Current.Resources[Name + "Data"];
				}
				else
				{
					return Application.Current.Resources[_resourceData];
				}
			}
			set { _resourceData = value; }
		}

		object _resourceData;

		#endregion ResourceData
	}
}
