/*
 * Sets Name, Version and MajorVersion to empty strings whenever a SharedProject is constructed.
 */
using System;
using Infragistics.Models.Data;


namespace Infragistics.Prototypes.Model.Shares
{
	public partial class SharedProject
	{
		private void Initialize()
		{
			this.Name = string.Empty;
			this.Version = string.Empty;
			this.MajorVersion = string.Empty;
		}
	}
}
