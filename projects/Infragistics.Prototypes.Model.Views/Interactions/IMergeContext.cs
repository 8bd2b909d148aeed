/*
 * Declares what an editor operation's merge step can ask of its context: transaction state,
 * whether an object is new or added here, adding, inserting or removing operations, plus view
 * mapping.
 */
using InfragisticsData = Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Interactions.Operations;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	internal interface IMergeContext : IViewSceneMapper
	{
		bool InTransaction { get; }
		bool WasAddedInCurrentContext(InfragisticsData.DataObject obj);
		bool IsNewObject(InfragisticsData.DataObject obj);
		bool AddEditorOperation(IEditorOperation operation);
		void InsertOperation(IEditorOperation operation, int index);
		void RemoveOperation(IEditorOperation operation);
	}
}
