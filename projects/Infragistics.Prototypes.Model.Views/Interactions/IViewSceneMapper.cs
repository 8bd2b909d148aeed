/*
 * Maps a scene object to its view counterpart under a namescope root, optionally throwing when
 * none is found.
 */
using InfragisticsData = Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	internal interface IViewSceneMapper
	{
		ViewElement NamescopeRoot { get; }

		T ToViewObject<T>(T sceneObject, bool throwIfNotFound = true) where T : InfragisticsData.DataObject;
	}
}
