/*
 * Carries the scene instance that RuntimeServices reports through its SceneApplied event, which
 * HistoryServices records in its back stacks.
 */
using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	internal class SceneInstanceAppliedEventArgs : EventArgs
	{
		private readonly ISceneInstance _sceneInstance;

		public SceneInstanceAppliedEventArgs(ISceneInstance sceneInstance)
		{
			_sceneInstance = sceneInstance;
		}

		public ISceneInstance SceneInstance
		{
			get { return _sceneInstance; }
		}
	}
}
