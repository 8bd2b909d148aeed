/*
 * Internal edit access to a template instance: applied customizations are inserted, removed and
 * moved by index, and objects taken from a scene or key frame instance can be turned into template
 * objects.
 */
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Models;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Templates
{
	internal interface IEditableTemplateInstance
	{
		void InsertAppliedCustomization( int index, IAppliedOperation result );

		void RemoveAppliedCustomization( int index );

		/// <summary>
		/// The scene form of the overload below; the object is taken from sourceScene.
		/// </summary>
		T CreateTemplateObjectFromInstance<T>( ISceneInstance sourceScene, T sceneObject ) where T : DataObject;

		/// <summary>
		/// The key-frame form: the created objects are mapped through the key frame instance.
		/// </summary>
		T CreateTemplateObjectFromInstance<T>( IKeyFrameInstance sourceKeyFrame, T sceneObject ) where T : DataObject;

		/// <summary>
		/// Unlike the insert and remove methods, the move returns an int.
		/// </summary>
		int MoveAppliedCustomization( int fromIndex, int toIndex );
	}
}
