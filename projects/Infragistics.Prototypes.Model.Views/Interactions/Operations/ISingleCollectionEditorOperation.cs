/*
 * Adds a collection, a settable index, a shift and a settable scene element to a collection
 * operation.
 */
using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
	internal interface ISingleCollectionEditorOperation : ICollectionEditorOperation
	{
		IDataCollection Collection { get; }
		int Index { get; set; }
		int Shift { get; }

		ViewElement BeforeSceneElement { get; set; }
	}
}
