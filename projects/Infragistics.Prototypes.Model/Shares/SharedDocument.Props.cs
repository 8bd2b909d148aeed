/*
 * Backs Title and Path; each setter skips unchanged values and passes changes through
 * DataObjectImpl.SetValue with its DataProperty and backing field.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Shares
{
	public partial class SharedDocument
	{
		#region Member Variables
		private string _title;
		private DocRef _path;
		#endregion //Member Variables

		#region Properties
		/// <summary>
		/// Gets/sets the document's title.
		/// </summary>
		/// <seealso cref="TitleProperty"/>
		public string Title
		{
			get { return _title; }
			set
			{
				if (_title != value)
				{
					// Only Title goes through ValidateStringValue before it is stored; Path is
					// stored without that step.
					DataObjectImpl.ValidateStringValue(value, "Title");
					DataObjectImpl.SetValue(this, SharedDocument.TitleProperty, value, (o, n) => { }, ref _title);
				}
			}
		}

		/// <summary>
		/// Gets/sets the document's path.
		/// </summary>
		/// <seealso cref="PathProperty"/>
		public DocRef Path
		{
			get { return _path; }
			set
			{
				if (_path != value)
				{
					DataObjectImpl.SetValue(this, SharedDocument.PathProperty, value, (o, n) => { }, ref _path);
				}
			}
		}
		#endregion //Properties
	}
}
